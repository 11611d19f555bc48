using UnityEngine;
using UnityEngine.Advertisements;

public class ADS : Singleton<ADS>
{
    void Start()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }

    public void ShowRewardedAd()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
    }

    // Watched to the end: the reward; skipped or failed: the run ends.
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Singleton<GameManager>.Instance.GetReward();
        }
        else
        {
            Singleton<GameManager>.Instance.GameOver();
        }
    }
}
