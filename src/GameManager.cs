/*
 * Drives a run of the game: loading level prefabs, counting bullets and positive obstacles,
 * tracking boss HP, score and coins, and choosing between a reward revive and game over. PlayGame
 * resets the run and loads level 0. ReduceBullet, ReduceObstacleCount, AddScore and ReduceBossHp
 * are called during play. Once the last bullet is spent, CheckNoBullet judges the run a second
 * later. Coins and best score persist in PlayerPrefs under Const keys and are read back by
 * DataInit during Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Advertisements;

public class GameManager : Singleton<GameManager>
{
    public GameObject[] Levels;
    [HideInInspector]
    public int ObstacleCount;
    [HideInInspector]
    public int levelBulletCount;
    [HideInInspector]
    public int currentBulletCount;
    [HideInInspector]
    public int coin;
    [HideInInspector]
    public int currentScore;
    [HideInInspector]
    public int maxScore;
    [HideInInspector]
    public int levelIndex;
    [HideInInspector]
    public Level currentLevel;
    [HideInInspector]
    public int bossAllHp;
    [HideInInspector]
    public int bossCurrentHp;
    [HideInInspector]
    public AudioSource audioSource;
    [HideInInspector]
    public bool hadGetReward;
    public GameState gameState;

    protected override void Awake()
    {
        
        base.Awake();

        // 锁定帧率
        Application.targetFrameRate = 60;

        // 设置游戏状态
        gameState = GameState.Start;

        DataInit();
    }

    void Start()
    {
        // Starts high; the real count is set by SetLevelBulletCount each time a level loads.
        currentBulletCount = 9999;
        audioSource = this.transform.GetComponent<AudioSource>();      
    }

    // 加载关卡
    public void LoadLevel(int index)
    {
        // index must lie within Levels, and the spawned prefab must carry a Level component.
        currentLevel = Instantiate(Levels[index]).GetComponent<Level>();
        audioSource.Play();
        // Level 0 only animates its paths; later levels start the background colour change and
        // slide the background in.
        if(index != 0)
        {
            StartCoroutine(GraphicsManager.Instance.ChangeBgColor());       
            currentLevel.DoBgInTween();
        }
        else
        {
            currentLevel.DoPathTween();
        }

        // 根据当前关武器的弹药数量设置关子弹数
        SetLevelBulletCount(PlayerController.Instance.gun.GetComponent<Gun>().bulletCount);
        

        // Only paths whose child Obstacle has type Positive are counted. Every path needs an
        // Obstacle child, or GetComponentInChildren gives null here.
        ObstacleCount = 0;
        foreach (var path in currentLevel.paths)
        {
            if (path.GetComponentInChildren<Obstacle>().type == ObstacleType.Positive)
            {
                ObstacleCount++;
            }
        }

        UIManager.Instance.StageUpdate(index);

        // True when index % 5 is 4, so indices 4, 9, 14 are boss levels: for index 9, 9 % 5 + 1 =
        // 5.
        if (index % 5 + 1 == 5)
        {
            UIManager.Instance.ShowBossBox();

            // Boss HP comes from the Obstacle under the first path, and current and total HP both
            // start at it.
            bossAllHp = bossCurrentHp = currentLevel.paths[0].GetComponentInChildren<Obstacle>().HP;
            UIManager.Instance.BossHpUpdate(bossCurrentHp, bossAllHp);
        }
        else
        {
            UIManager.Instance.ShowStageBox();
        }
    }

    // 减少Boss血量
    public void ReduceBossHp()
    {
        // Has no lower bound, unlike ReduceObstacleCount, which stops at zero.
        bossCurrentHp--;
        UIManager.Instance.BossHpUpdate(bossCurrentHp, bossAllHp);
    }

    // 减少当前关口的障碍物数量
    public void ReduceObstacleCount()
    {
        if (ObstacleCount > 0)
        {
            ObstacleCount--;
        }
    }

    // 设置准备前往关子弹数
    public void SetLevelBulletCount(int count)
    {
        levelBulletCount = count;
        currentBulletCount = count;
        UIManager.Instance.BulletUpdate(currentBulletCount, levelBulletCount);
    }

    // 减少子弹
    public void ReduceBullet()
    {
        currentBulletCount--;

        // The check waits one second so the final shot's hits can lower ObstacleCount before the
        // run is judged. Only the shot that empties the magazine starts it, so the run is judged once.
        if (currentBulletCount == 0)
        {
            StartCoroutine(CheckNoBullet());
        }

        UIManager.Instance.BulletUpdate(currentBulletCount, levelBulletCount);
    }

    // 延迟1秒后，没有子弹时且当前关口障碍物还有时显示复活面板或游戏结束
    IEnumerator CheckNoBullet()
    {
        yield return new WaitForSeconds(1f);
        if (currentBulletCount == 0 && ObstacleCount > 0)
        {

            // A revive is offered once per run at most: hadGetReward is cleared in PlayGame and
            // set in GetReward.
            if (Advertisement.IsReady("rewardedVideo") && hadGetReward == false)
            {
                UIManager.Instance.ShowRewardPanel();
            }
            else
            {
                GameOver();
            }
        }
    }

    // 游戏结束
    public void GameOver()
    {
        // The level is removed and the gun hidden before the best score is compared.
        RemoveLevel();
        gameState = GameState.Start;
        PlayerController.Instance.ClearShootCount();

        // 如果当前分数大于最高分则更新最高分
        if (currentScore > maxScore)
        {
            maxScore = currentScore;
            PlayerPrefs.SetInt(Const.MaxScore, maxScore);
            UIManager.Instance.TextUpdate(UIManager.Instance.maxScoreText, maxScore);
        }
        // Shown after the best is updated, so a new best appears on the game-over box.
        UIManager.Instance.ShowGameOver();
    }

    // 移除当前关口
    private void RemoveLevel()
    {
        if (currentLevel != null)
        {
            currentLevel.DestroySelf();
        }

        PlayerController.Instance.gun.SetActive(false);
    }

    // 开始游戏
    public void PlayGame()
    {
        if (!PlayerController.Instance.gun.activeSelf)
        {
            PlayerController.Instance.gun.SetActive(true);
            PlayerController.Instance.InitRotate();
        }

        // 回到第一关
        levelIndex = 0;

        // 分数归零
        currentScore = 0;

        // 射击数归零
        PlayerController.Instance.ClearShootCount();
        // 设置游戏模式
        PlayerController.Instance.SetGameModel();

        // 显示当前分数
        UIManager.Instance.TextUpdate(UIManager.Instance.currentScoreText, currentScore);

        // The level loads while gameState is still Start; it changes to Game only afterwards.
        LoadLevel(levelIndex);

        // 切换游戏状态
        gameState = GameState.Game;

        UIManager.Instance.PlayGame();

        hadGetReward = false;
    }

    // 获得分数
    public void AddScore()
    {
        // Each hit is worth the current streak plus one: with continuousShoot at 2, the score
        // grows by 3.
        currentScore += PlayerController.Instance.continuousShoot + 1;
        UIManager.Instance.TextUpdate(UIManager.Instance.currentScoreText, currentScore);
    }

    // 重新记录分数
    public void SaveScore(int score)
    {
        // Writes only PlayerPrefs; the maxScore field and its text keep their old values.
        PlayerPrefs.SetInt(Const.MaxScore, score);
    }

    public void ChangeCoin(int num)
    {
        // A negative num spends coins; the new total is saved to PlayerPrefs at once.
        coin += num;
        PlayerPrefs.SetInt(Const.Coin, coin);

        UIManager.Instance.TextUpdate(UIManager.Instance.coinText, coin);
    }

    // 数据初始化
    public void DataInit()
    {
        // A missing key is created with 0, so later reads find a stored value.
        if (!PlayerPrefs.HasKey(Const.Coin))
        {
            PlayerPrefs.SetInt(Const.Coin, 0);
            coin = 0;
        }
        else
        {
            coin = PlayerPrefs.GetInt(Const.Coin);
        }

        if (!PlayerPrefs.HasKey(Const.MaxScore))
        {
            PlayerPrefs.SetInt(Const.MaxScore, 0);
            maxScore = 0;
        }
        else
        {
            maxScore = PlayerPrefs.GetInt(Const.MaxScore);
        }
    }

    public void OnGetRewardClick()
    {
        // The reward panel's countdown is stopped before the rewarded ad is shown.
        UIManager.Instance.StopCountDown();
        ADS.Instance.ShowRewardedAd();
    }

    public void GetReward()
    {
        // Refills bullets to the gun's full count, as at level start, and resumes play on the
        // level still loaded.
        PlayerController.Instance.ShowGun();
        // 根据当前关武器的弹药数量设置关子弹数
        SetLevelBulletCount(PlayerController.Instance.gun.GetComponent<Gun>().bulletCount);
        UIManager.Instance.PlayGame();

        hadGetReward = true;
    }
}
