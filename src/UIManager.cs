/*
 * Drives the menu, gameplay, game-over, gun-selection and reward UI by toggling panels and filling
 * icon rows from counts. It reads state from GameManager, GunManager and PlayerController. It runs
 * the gun-lottery and reward-countdown coroutines on this component, so StopAllCoroutines in
 * StopCountDown ends any of them that are still running.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager>
{
    public Transform bulletBox;
    public Transform menuPanel;
    public Transform gameOverBox;
    public Transform playBox;
    public Transform gamePanel;
    public Transform StageCount;
    public Transform BossHpCount;


    public Transform StageBox;
    public Transform BossBox;
    public Transform GunBox;
    public Transform GunContent;
    public Transform GunRandomBox;
    public Transform GunRandomImgs;
    public Transform GetRewardPanel;

    public Text stageCountText;
    public Text coinText;
    public Text currentScoreText;
    public Text maxScoreText;
    public Text gameOverScoreText;
    public Text gameOverBestScoreText;
    public Text addScoreText;
    public Text ammoText;
    public Text timeText;

    public bool StartRandomGun;

    /// <summary>
    /// Number of stage pips; StageCount needs at least this many children, each with a fill at
    /// child 0.
    /// </summary>
    int ViewAllStage = 5;
    // Start is called before the first frame update
    void Start()
    {
        InitUI();
    }

    /// <summary>
    /// Returns to the menu layout, refreshes coin and score texts, and puts the player back in the
    /// start pose.
    /// </summary>
    public void InitUI()
    {
        menuPanel.gameObject.SetActive(true);
        playBox.gameObject.SetActive(true);
        gameOverBox.gameObject.SetActive(false);
        GunBox.gameObject.SetActive(false);
        TextUpdate(coinText, Singleton<GameManager>.Instance.coin);
        TextUpdate(maxScoreText, Singleton<GameManager>.Instance.maxScore);
        TextUpdate(currentScoreText, Singleton<GameManager>.Instance.currentScore);
        Singleton<PlayerController>.Instance.SetStartModel();
    }

    /// <summary>
    /// The first `all` slots are shown and the first `current` of those have their child-0 fill
    /// enabled. For example, current 2, all 4 and six children gives slots 0–1 filled, 2–3 empty
    /// and 4–5 hidden.
    /// </summary>
    public void BulletUpdate(int current, int all)
    {
        int childCount = bulletBox.childCount;
        for (int i = 0; i < childCount; i++)
        {
            GameObject currentBullet = bulletBox.GetChild(i).gameObject;
            if (i < all)
            {
                currentBullet.SetActive(true);
                if (i < current)
                {
                    currentBullet.transform.GetChild(0).gameObject.SetActive(true);
                    continue;
                }
                else
                {
                    currentBullet.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            else
            {
                currentBullet.SetActive(false);
            }
        }
    }

    public void StageUpdate(int index)
    {
        // Pips wrap every five stages. For example, index 7 gives 7 % 5 + 1 = 3 filled pips and
        // the label 8; index 4 fills all five.
        int current = index % ViewAllStage + 1;
        for (int i = 0; i < ViewAllStage; i++)
        {
            GameObject currentStage = StageCount.GetChild(i).gameObject;
            currentStage.SetActive(true);
            if (i < current)
            {
                currentStage.transform.GetChild(0).gameObject.SetActive(true);
                continue;
            }
            else
            {
                currentStage.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        stageCountText.text = (index + 1).ToString();
    }

    public void PlayGame()
    {
        menuPanel.gameObject.SetActive(false);
        gamePanel.gameObject.SetActive(true);
        bulletBox.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts the Countdown coroutine, which ends the run unless StopCountDown runs first.
    /// </summary>
    public void ShowRewardPanel()
    {
        GetRewardPanel.gameObject.SetActive(true);
        Singleton<PlayerController>.Instance.HideGun();
        bulletBox.gameObject.SetActive(false);
        StartCoroutine(Countdown());
    }


    public void ShowGameOver()
    {
        menuPanel.gameObject.SetActive(true);
        playBox.gameObject.SetActive(false);
        GetRewardPanel.gameObject.SetActive(false);
        gameOverBox.gameObject.SetActive(true);
        gamePanel.gameObject.SetActive(false);
        TextUpdate(gameOverScoreText, Singleton<GameManager>.Instance.currentScore);
        TextUpdate(gameOverBestScoreText, Singleton<GameManager>.Instance.maxScore);

    }

    public void TextUpdate(Text text, int num)
    {
        text.text = num.ToString();
    }

    public void ShowBossBox()
    {
        StageBox.gameObject.SetActive(false);
        BossBox.gameObject.SetActive(true);
    }

    public void ShowStageBox()
    {
        StageBox.gameObject.SetActive(true);
        BossBox.gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the same shown, filled and hidden scheme as BulletUpdate, applied to the boss HP icons.
    /// </summary>
    public void BossHpUpdate(int current, int all)
    {
        int childCount = BossHpCount.childCount;
        for (int i = 0; i < childCount; i++)
        {
            GameObject currentHp = BossHpCount.GetChild(i).gameObject;
            if (i < all)
            {
                currentHp.SetActive(true);
                if (i < current)
                {
                    currentHp.transform.GetChild(0).gameObject.SetActive(true);
                    continue;
                }
                else
                {
                    currentHp.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            else
            {
                currentHp.SetActive(false);
            }
        }
    }

    public void ShowGunBox()
    {
        Singleton<PlayerController>.Instance.HideGun();
        playBox.gameObject.SetActive(false);
        GunBox.gameObject.SetActive(true);
        UpdateGunIcon();
    }

    public void HidelGunBox()
    {
        playBox.gameObject.SetActive(true);
        GunBox.gameObject.SetActive(false);
        Singleton<PlayerController>.Instance.ShowGun();
    }

    /// <summary>
    /// GunContent child i stands for guns[i]; its "Mask" child is shown for locked guns. There must
    /// be at least as many children as guns.
    /// </summary>
    public void UpdateGunIcon()
    {
        for (int i = 0; i < Singleton<GunManager>.Instance.guns.Length; i++)
        {
            if (Singleton<GunManager>.Instance.guns[i].GetComponent<Gun>().isUnlock)
            {
                GunContent.GetChild(i).transform.Find("Mask").gameObject.SetActive(false);
            }
            else
            {
                GunContent.GetChild(i).transform.Find("Mask").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Opens only when coins cover gunPrice; no coins are deducted here.
    /// </summary>
    public void ShowRandomGunBox()
    {
        if (Singleton<GameManager>.Instance.coin >= Singleton<GunManager>.Instance.gunPrice)
        {
            GunRandomBox.gameObject.SetActive(true);
            StartRandomGun = true;
            StartCoroutine(RandomGunImg());
            StartCoroutine(StopRandom());
        }
    }

    /// <summary>
    /// Every 0.1 s, shows the child at index, hides the rest, and advances index by one until
    /// StopRandom clears the flag.
    /// </summary>
    IEnumerator RandomGunImg()
    {
        int index = 0;
        while (StartRandomGun)
        {
            yield return new WaitForSeconds(0.1f);
            for (int i = 0; i < GunRandomImgs.childCount; i++)
            {
                if (i == index)
                {
                    GunRandomImgs.GetChild(i).gameObject.SetActive(true);
                    continue;
                }
                else
                {
                    GunRandomImgs.GetChild(i).gameObject.SetActive(false);
                }
            }
            index++;
        }
    }

    /// <summary>
    /// Clears the flag after 2 s, then waits 0.1 s so RandomGunImg's pending tick finishes before
    /// the final image is set.
    /// </summary>
    IEnumerator StopRandom()
    {
        yield return new WaitForSeconds(2);
        StartRandomGun = false;
        yield return new WaitForSeconds(0.1f);
        // The same index selects both the image and the gun, so GunRandomImgs children must follow
        // the order of guns.
        int index = Singleton<GunManager>.Instance.GetNewGun();
        for (int i = 0; i < GunRandomImgs.childCount; i++)
        {
            if (i == index)
            {
                GunRandomImgs.GetChild(i).gameObject.SetActive(true);
                continue;
            }
            else
            {
                GunRandomImgs.GetChild(i).gameObject.SetActive(false);
            }
        }
        GunRandomBox.Find("BtnUse").gameObject.SetActive(true);
        GunRandomBox.Find("Fireworks").gameObject.SetActive(true);
        // Icons are refreshed after GetNewGun so the masks match its result.
        UpdateGunIcon();
        Singleton<GunManager>.Instance.SetGun(index);
        // Fireworks hide after one second; BtnUse stays visible until HideRandomBox.
        yield return new WaitForSeconds(1);
        GunRandomBox.Find("Fireworks").gameObject.SetActive(false);
    }

    public void HideRandomBox()
    {
        GunRandomBox.Find("BtnUse").gameObject.SetActive(false);
        GunRandomBox.Find("Fireworks").gameObject.SetActive(false);
        GunRandomBox.gameObject.SetActive(false);
    }

    public void UpdateAmmoText(int index)
    {
        TextUpdate(ammoText, Singleton<GunManager>.Instance.guns[index].GetComponent<Gun>().bulletCount);
        Singleton<GameManager>.Instance.audioSource.Play();
    }

    /// <summary>
    /// Keeps this object's z coordinate, so the popup moves only in x and y, then resets the colour
    /// to opaque white before the fade restarts.
    /// </summary>
    public void UpdateAddScore(Vector3 pos, int score)
    {
        addScoreText.gameObject.SetActive(true);
        pos.z = transform.position.z;
        addScoreText.transform.position = pos;
        addScoreText.color = Color.white;
        addScoreText.text = "+" + score.ToString();
        // The previous popup's fade is killed so its completion cannot hide this one.
        addScoreText.DOKill();
        addScoreText.DOColor(new Color(1, 1, 1, 0), 1).SetEase(Ease.InExpo).OnComplete(() =>
        {
            addScoreText.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Shows 5 down to 0, six values one second apart, then calls GameOver about six seconds after
    /// the start.
    /// </summary>
    IEnumerator Countdown()
    {
        int time = 5;
        while (time >= 0)
        {
            timeText.text = time.ToString();
            yield return new WaitForSeconds(1);
            time--;
        }
        Singleton<GameManager>.Instance.GameOver();
    }

    /// <summary>
    /// Hides the panel and stops UIManager's coroutines, so the Countdown cannot end the run.
    /// </summary>
    public void StopCountDown()
    {
        GetRewardPanel.gameObject.SetActive(false);
        // This also halts RandomGunImg and StopRandom if a lottery is in progress.
        StopAllCoroutines();
    }

    public void ShowLeaderBoard()
    {
        // Reports maxScore and ignores the result in the callback; the leaderboard UI opens
        // without waiting for the report.
        Social.ReportScore(Singleton<GameManager>.Instance.maxScore, "YOUR_LEADERBOARD_ID", success => { });
        Social.ShowLeaderboardUI();
    }

    public void OnRateButtonClick()
    {
        Application.OpenURL(Singleton<ShareAndRate>.Instance.RateUrl);
    }

    public void OnShareButtonClick()
    {
        // The text is percent-escaped before being appended to ShareUrl, so spaces and symbols
        // survive in the URL.
        Application.OpenURL(Singleton<ShareAndRate>.Instance.ShareUrl + System.Uri.EscapeDataString(Singleton<ShareAndRate>.Instance.defultTxt));
    }
}
