using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the start's scene, with its own PlayerPrefs file, and reads what it prints.
public class GameTests : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly string prefs = Path.GetTempFileName();

    public GameTests()
    {
        Console.SetOut(output);
    }

    public void Dispose()
    {
        File.Delete(prefs);
        Application.platform = RuntimePlatform.LinuxPlayer;
    }

    static GameManager Game => Singleton<GameManager>.Instance;
    static PlayerController Player => Singleton<PlayerController>.Instance;
    static UIManager UI => Singleton<UIManager>.Instance;
    static float GunAngle => Player.transform.eulerAngles.z;

    void Launch(params string[] savedPrefs)
    {
        File.WriteAllLines(prefs, savedPrefs);
        Scene.Build(prefs);
    }

    void Play()
    {
        Launch();
        Run("GameManager.PlayGame", "wait 1.5");
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Scene.Command(command);
        }
    }

    // Aims the gun and taps; a miss is judged after 0.5 s.
    static void Shoot(float angle, int times = 1, string wait = "wait 0.1")
    {
        for (int i = 0; i < times; i++)
        {
            Player.transform.rotation = Quaternion.Euler(0, 0, angle);
            Run("tap", wait);
        }
    }

    static void ClearLevel()
    {
        int index = Game.levelIndex;
        foreach (Transform path in Game.currentLevel.paths)
        {
            Obstacle obstacle = path.GetComponentInChildren<Obstacle>();
            while (obstacle != null && obstacle.type == ObstacleType.Positive && Game.levelIndex == index)
            {
                Shoot(path.eulerAngles.z);
            }
        }
        Run("wait 0.6");
    }

    static bool Shown(Transform panel) => panel.gameObject.activeInHierarchy;

    [Fact]
    public void LaunchShowsSavedCoinsAndBestInMenuPose()
    {
        Launch("Coin=7", "MaxScore=12");
        Assert.Contains("coinText=7 currentScoreText=0 maxScoreText=12 | shown: menuPanel playBox", Scene.Status());
        Assert.Equal(45, GunAngle, 1);
    }

    [Fact]
    public void PlayLoadsLevelOneWithTheGunsBullets()
    {
        Play();
        Assert.Contains("stageCountText=1", Scene.Status());
        Assert.Contains("bullets 8/8 stages 1/5 boss 10/10 | gun 0°", Scene.Status());
    }

    [Fact]
    public void TapFiresAlongTheBarrel()
    {
        Play();
        Player.transform.rotation = Quaternion.Euler(0, 0, 45);
        Run("tap");
        Vector3 position = Engine.Components.OfType<Bullet>().Single(b => b.isActiveAndEnabled).transform.position;
        Assert.Equal(position.x, position.y, 3);
        Assert.True(position.x > 0.7f);
        Assert.Contains("bullets 7/8", Scene.Status());
        Assert.Contains(Engine.Components, c => c.name == "Smoke");
        Assert.True(Player.gun.GetComponent<AudioSource>().isPlaying);
        Run("wait 0.5");
        Assert.True(GunAngle > 45 + 60);
    }

    [Fact]
    public void HitsScoreAndBuildAStreak()
    {
        Play();
        Shoot(0);
        Assert.Contains("coinText=0 currentScoreText=1 maxScoreText=0 addScoreText=+1", Scene.Status());
        Shoot(90);
        Assert.Contains("coinText=2 currentScoreText=3", Scene.Status());
        Shoot(180);
        Assert.True(Player.gun.GetComponent<Gun>().FireEffect.activeSelf);
        Assert.NotEqual(0, Camera.main.transform.position.x);
        Shoot(270, 1, "wait 0.6");
        Assert.True(Singleton<LightningManager>.Instance.downLightning.activeSelf);
        Shoot(0, 2);
        Shoot(90);
        Assert.Equal(1.15f, Singleton<LightningManager>.Instance.upLightning.transform.localScale.x, 3);
        Assert.Equal(25 / 255f, Singleton<GraphicsManager>.Instance.blackImage.color.a, 3);
        Assert.Equal("28", UI.currentScoreText.text);
    }

    [Fact]
    public void AMissOrANegativeObstacleBreaksTheStreak()
    {
        Play();
        Shoot(0);
        Shoot(90);
        Shoot(180);
        Shoot(45, 1, "wait 0.6");
        Assert.Equal(0, Player.continuousShoot);
        Assert.False(Player.gun.GetComponent<Gun>().FireEffect.activeSelf);
        Assert.Equal(0, Camera.main.transform.position.x);
        Shoot(270, 1, "wait 0.6");
        Shoot(270);
        Assert.Equal(0, Player.continuousShoot);
        Assert.NotNull(Game.currentLevel.paths[3].GetComponentInChildren<Obstacle>());
    }

    [Fact]
    public void AClearedLevelLoadsTheNext()
    {
        Play();
        ClearLevel();
        Assert.Contains("stageCountText=2", Scene.Status());
        Assert.Contains("bullets 8/8 stages 2/5", Scene.Status());
        Run("wait 0.5");
        Assert.Equal(Singleton<GraphicsManager>.Instance.bgColors[1], Camera.main.backgroundColor);
    }

    [Fact]
    public void TheFifthStageIsABossAndTheLastLevelEndsTheRun()
    {
        Play();
        for (int i = 0; i < 4; i++)
        {
            ClearLevel();
        }
        Assert.True(Shown(UI.BossBox) && !Shown(UI.StageBox));
        Assert.Equal("5", UI.stageCountText.text);
        Assert.Contains("boss 6/6", Scene.Status());
        Shoot(0);
        Assert.Contains("boss 5/6", Scene.Status());
        ClearLevel();
        ClearLevel();
        Assert.True(Shown(UI.gameOverBox));
    }

    // Out of bullets with obstacles left: the reward panel counts down to game over.
    [Fact]
    public void GameOverShowsTheScoreAndSavesANewBest()
    {
        Play();
        Shoot(0);
        Shoot(45, 7);
        // Judged once, a second after the last shot; the earlier shots' checks judge nothing.
        Run("wait 0.5");
        Assert.False(Shown(UI.GetRewardPanel));
        Run("wait 0.5");
        Assert.Contains("timeText=5 | shown: playBox gamePanel StageCount StageBox GetRewardPanel", Scene.Status());
        Run("wait 6");
        Assert.Contains("gameOverScoreText=1 gameOverBestScoreText=1 | shown: menuPanel gameOverBox", Scene.Status());
        Scene.Build(prefs);
        Assert.Equal("1", UI.maxScoreText.text);
    }

    [Fact]
    public void TheRewardedContinueRefillsOnceAndOutlastsTheCountdown()
    {
        Play();
        Shoot(45, 8);
        Run("wait 1", "GameManager.OnGetRewardClick");
        Assert.Contains("Advertisement: rewardedVideo shown", output.ToString());
        Assert.Contains("bullets 8/8", Scene.Status());
        Run("wait 10");
        Assert.False(Shown(UI.gameOverBox));
        Shoot(45, 8);
        Run("wait 1");
        Assert.False(Shown(UI.GetRewardPanel));
        Assert.True(Shown(UI.gameOverBox));
    }

    [Fact]
    public void TheGunBoxMasksLockedGunsAndEquipsOnlyUnlockedOnes()
    {
        Launch();
        Run("UIManager.ShowGunBox", "GunManager.SetGun 1");
        Assert.False(UI.GunContent.GetChild(0).Find("Mask").gameObject.activeSelf);
        Assert.True(UI.GunContent.GetChild(1).Find("Mask").gameObject.activeSelf);
        Assert.Equal("Gun0", Player.gun.name);
        Assert.Equal("8", UI.ammoText.text);
    }

    [Fact]
    public void ARandomGunIsBoughtOnlyWithEnoughCoins()
    {
        Launch("Coin=9");
        Run("UIManager.ShowRandomGunBox", "wait 3");
        Assert.False(Shown(UI.GunRandomBox));
        Game.ChangeCoin(6);
        Run("UIManager.ShowRandomGunBox", "wait 3");
        Assert.Equal("5", UI.coinText.text);
        Assert.True(UI.GunRandomBox.Find("BtnUse").gameObject.activeSelf);
        int bought = int.Parse(Player.gun.name.Substring(3));
        Assert.NotEqual(0, bought);
        Scene.Build(prefs);
        Run("GunManager.SetGun " + bought, "GameManager.PlayGame");
        Assert.Equal(Scene.GunBullets[bought], Game.currentBulletCount);
    }

    [Fact]
    public void ShareTextFollowsTheSystemLanguage()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        foreach (var (name, text) in new[] { ("en-US", "Come and play"), ("ja-JP", "このシューティング"), ("zh-CN", "来玩这个") })
        {
            CultureInfo.CurrentUICulture = new CultureInfo(name);
            Launch();
            Run("UIManager.OnShareButtonClick");
            Assert.Contains("OpenURL https://share.example.com/post?text=" + Uri.EscapeDataString(text), output.ToString());
        }
        CultureInfo.CurrentUICulture = culture;
    }

    [Fact]
    public void RateAndLeaderboardReachTheirHosts()
    {
        Launch("MaxScore=12");
        Run("UIManager.OnRateButtonClick", "UIManager.ShowLeaderBoard");
        Assert.Contains("OpenURL https://store.example.com/app/rate", output.ToString());
        Assert.Contains("Leaderboard: best score 12", output.ToString());
    }

    [Fact]
    public void OnAndroidGdtAdsRegisterAndLoadTwice()
    {
        Application.platform = RuntimePlatform.Android;
        Launch();
        Assert.Contains("currentActivity.SetGDTAdsArg(YOUR_GDT_APP_ID, YOUR_BANNER_AD_ID, YOUR_CUBE_AD_ID, YOUR_INTERSTITIAL_AD_ID, 320, 120000)", output.ToString());
        Run("wait 10");
        Assert.Equal(2, output.ToString().Split("loadInterteristalAd").Length - 1);
    }

    [Fact]
    public void FacebookPayIsUnpaidAndTheAppEventIsLogged()
    {
        Launch();
        Run("type sword", "click Call Pay", "click Log FB App Event");
        Assert.Contains("Unpaid: no payment was made for product \"sword\"", output.ToString());
        Assert.Contains("FB.LogAppEvent fb_mobile_achievement_unlocked fb_description=Clicked 'Log AppEvent' button", output.ToString());
    }

    [Fact]
    public void DecorativeTweensSpinAndPulse()
    {
        Launch();
        Run("wait 1");
        Assert.InRange(UI.menuPanel.Find("Sun").eulerAngles.z, 70, 75);
        Assert.Equal(1.25f, UI.playBox.Find("PlayButton").localScale.x, 2);
        Run("wait 2");
        Assert.Equal(1.25f, UI.playBox.Find("PlayButton").localScale.x, 2);
    }
}
