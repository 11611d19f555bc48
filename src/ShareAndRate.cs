/*
 * Chooses the share message by device language at Start. ShareUrl and RateUrl are read by
 * UIManager's share and rate buttons.
 */
using UnityEngine;


public class ShareAndRate : Singleton<ShareAndRate>
{
    public string defultTxtChinese;
    public string defultTxtEnglish;
    public string defultTxtJapanese;
    public string ShareUrl;
    public string RateUrl;

    [HideInInspector]
    public string defultTxt;
    // Start is called before the first frame update
    void Start()
    {
        // Matches the SystemLanguage enum name as a string; ChineseTraditional and every other
        // unlisted language fall back to the English text.
        switch (Application.systemLanguage.ToString())
        {
            case "ChineseSimplified":
                defultTxt = defultTxtChinese;
                break;
            case "Japanese":
                defultTxt = defultTxtJapanese;
                break;
            default:
                defultTxt = defultTxtEnglish;
                break;
        }
    }
}
