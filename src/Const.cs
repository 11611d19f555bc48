// PlayerPrefs keys.
public class Const
{
    /// <summary>
    /// Changing a key's text leaves values saved under the old name unread.
    /// </summary>
    public const string MaxScore = "MaxScore";
    public const string Coin = "Coin";
}
