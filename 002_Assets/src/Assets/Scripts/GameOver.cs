/*
 * Runs the end-of-round results dialog: it compares the board's final numbers with the player's
 * stored scores and rank, then rolls each figure onto the screen in turn. Refresh stores the
 * baseline scores and opens the dialog, and OnDialogShow starts the ShowResults coroutine.
 * ShowResults computes the bonuses, updates the high score, compares ranks and picks which buttons
 * to show. Those flags are passed to the ranking-up and level-up dialogs when End or Ok is
 * pressed, so those dialogs can chain into each other or return to the main menu. Retry closes the
 * dialog and restarts the board, guarded so it only starts once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DalleRix;
using UnityEngine;

public class GameOver : ScriptBase
{
    public Numbers score;

    public Numbers scoreSb;

    public Numbers levelbonus;

    public Numbers stagebonus;

    public Numbers highscorepre;

    public Numbers coin;

    public GameObject boastDlg;

    public GameObject levelUpDlg;

    public GameObject rankingUpDlg;

    public GameObject keyAccept;

    private GameObject btnOk;

    private GameObject btnBoast;

    private GameObject btnRetry;

    private GameObject btnEnd;

    private GameObject highscoreImg;

    /// <summary>
    /// Set when a retry starts and cleared only in OnDialogShow, so Retry and End presses are
    /// ignored while the dialog is closing for a restart.
    /// </summary>
    private bool retrying;

    /// <summary>
    /// True only when the new total beats both this week's score and the stored total score; it
    /// chooses the Boast and End buttons over Retry and Ok.
    /// </summary>
    private bool highscore;

    /// <summary>
    /// Public and never assigned here, so it must be set before the dialog shows; ShowResults reads
    /// it when choosing buttons.
    /// </summary>
    public bool levelUp;

    private bool rankUp;

    /// <summary>
    /// Ranks come from GameManager.GetRank, and a smaller number counts as better: a rank-up is
    /// detected when newrank &lt; oldrank.
    /// </summary>
    private int oldrank;

    private int newrank;

    public int prehighscore;

    public int prethisweekscore;

    public int thisweekscore;

    /// <summary>
    /// Only read by KeyAcceptOpen, on the DALNOTIA platform, to decide whether keyAccept is shown.
    /// </summary>
    public int couponCount;

    public float petexpplus;

    /// <summary>
    /// Coupon progress out of 25: nam = 5 fills the coupon gauge to 0.2 and shows "20".
    /// </summary>
    public int nam;

    private Link<Transform> flower = new Link<Transform>("Flower");

    private Link<UITextMesh> couponPercent = new Link<UITextMesh>("Coupon/CouponGauge/Percent");

    private Link<tk2dFillUpSprite> couponRate = new Link<tk2dFillUpSprite>("Coupon/CouponGauge/couponGuage");

    private Link<Transform> couponChinaremove = new Link<Transform>("Coupon");

    private Link<tk2dFillUpSprite> petexpRate = new Link<tk2dFillUpSprite>("PetGauge/couponGuage");

    private Link<UITextMesh> petexpPercent = new Link<UITextMesh>("PetGauge/Percent");

    private Link<UITextMesh> petexpplusPercent = new Link<UITextMesh>("PetGauge/plusPercent");

    private Link<PetGauge> petexp = new Link<PetGauge>("PetGauge");

    private Link<UITextMesh> petNopet = new Link<UITextMesh>("Nopet");

    private void Awake()
    {
        highscoreImg = base.transform.FindChild("HighScore").gameObject;
        btnBoast = base.transform.FindChild("BtnGameoverBoast").gameObject;
        btnEnd = base.transform.FindChild("BtnGameoverEnd").gameObject;
        btnOk = base.transform.FindChild("BtnGameoverOk").gameObject;
        btnRetry = base.transform.FindChild("BtnGameoverRetry").gameObject;
    }

    private void Start()
    {
        // On every platform except DALNOTIA the whole Coupon node is hidden, so the coupon gauge
        // filled in ShowResults is only visible there.
        if (PlatformSetting.currentPlatform != PlatformSetting.PLATFORM.DALNOTIA)
        {
            this.Show(couponChinaremove, false);
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Must be called before the dialog shows, because ShowResults compares the new total with
    /// these baselines. Both week fields start from the same myInfo.score, and highscore is reset
    /// so no earlier round's result carries over.
    /// </summary>
    public void Refresh()
    {
        UserInfo myInfo = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo;
        prehighscore = myInfo.totalscore;
        prethisweekscore = myInfo.score;
        thisweekscore = myInfo.score;
        highscore = false;
        Dialog.DoModal(base.gameObject);
    }

    /// <summary>
    /// Clearing retrying here lets Retry and End work again each time the dialog is reopened.
    /// </summary>
    private void OnDialogShow()
    {
        retrying = false;
        KeyAcceptOpen();
        StartCoroutine(ShowResults());
    }

    /// <summary>
    /// On DALNOTIA keyAccept is only ever switched on, when couponCount &gt; 0, and is left as it
    /// was otherwise; on other platforms it is always hidden.
    /// </summary>
    private void KeyAcceptOpen()
    {
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
        {
            if (couponCount > 0)
            {
                keyAccept.SetActive(true);
            }
        }
        else
        {
            keyAccept.SetActive(false);
        }
    }

    private IEnumerator ShowResults()
    {
        int coinMultiplier = 1;
        // PeriodItem_01 holds a date string. If it is non-empty and not earlier than the current
        // UTC time, coins are doubled. A non-empty value must be a format DateTime.Parse accepts,
        // or the call throws.
        if (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_01 != null && SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_01.Length != 0 && DateTime.Parse(SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.PeriodItem_01) >= DateTime.UtcNow)
        {
            coinMultiplier = 2;
        }
        rankUp = false;
        PetInfo petInfo = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.PetInfo;
        UserInfo myInfo = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo;
        int coinval = Board.instance.coin * coinMultiplier;
        // Level bonus grows with the square of the level: level 10 gives 50 * 100 + 2000 = 7000.
        int levelbonusval = (int)(50f * Mathf.Pow(myInfo.level, 2f) + 2000f);
        // Stage bonus grows with stage^2.5: stage 4 gives 4^2.5 = 32, so 100 * 32 + 1000 = 4200.
        int stagebonusval = (int)(100f * Mathf.Pow(Board.instance.stage, 2.5f) + 1000f);
        // Both bonuses are added to the board score, so with board score 10000 at level 10, stage
        // 4, newscore is 10000 + 7000 + 4200 = 21200. onlyscore keeps the raw board score for the
        // first counter.
        int newscore = Board.instance.score + levelbonusval + stagebonusval;
        int onlyscore = Board.instance.score;
        // Integer division is avoided by dividing by 25f; the percent is truncated by the int
        // cast, so nam = 7 gives 28.
        int percentCoupon = (int)(nam / 25f * 100f);
        this.Get(couponRate).Rate = nam / 25f;
        this.Get(couponPercent).text = percentCoupon.ToString();
        this.Get(couponPercent).Commit();
        highscoreImg.SetActive(value: false);
        this.Show(flower, false);
        if (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.selectedPet != 0L)
        {
            // A selectedPet of 0 means no pet: the gauge is hidden and the no-pet label is shown
            // instead. With a pet, the percent text truncates expRate * 100, while the gauge is
            // set from expRate * 99 without animation.
            int petextpercent = (int)(petInfo.expRate * 100f);
            this.Get(petexpPercent).text = petextpercent.ToString();
            this.Get(petexpPercent).Commit();
            Set(this.Get(petexp), petInfo.expRate * 99f, ani: false);
            petexpplus = Board.instance.petexpcal;
            // The "#.####" format drops a leading zero and trailing zeros: 0.5 shows as "+.5", and
            // 0 gives an empty number, so the text is just "+".
            this.Get(petexpplusPercent).text = "+" + petexpplus.ToString("#.####");
            this.Get(petexpplusPercent).Commit();
            this.Show(petNopet, false);
        }
        else
        {
            this.Show(petexp, false);
            this.Show(petNopet, true);
        }
        // The stored high score is only updated when the new total beats this week's score. The
        // high-score flag and image also need it to beat the stored total score.
        if (newscore > thisweekscore)
        {
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.UpdateHighScore(newscore);
            if (newscore > prehighscore)
            {
                highscore = true;
                highscoreImg.SetActive(value: true);
            }
        }
        // Both ranks are looked up for the same user, once with the old weekly score and once with
        // the new total, so they can be compared directly.
        oldrank = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetRank(thisweekscore, myInfo.userid);
        newrank = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetRank(newscore, myInfo.userid);
        if (newrank < oldrank)
        {
            rankUp = true;
        }
        // A level-up or rank-up leaves only Ok, which leads on to those dialogs. Otherwise a high
        // score shows Boast and End, and a plain result shows Retry and Ok.
        if (levelUp || rankUp)
        {
            btnOk.SetActive(value: true);
            btnBoast.SetActive(value: false);
            btnRetry.SetActive(value: false);
            btnEnd.SetActive(value: false);
        }
        else
        {
            btnRetry.SetActive(!highscore);
            btnBoast.SetActive(highscore);
            btnBoast.SetActive(highscore);
            if (highscore)
            {
                btnEnd.SetActive(value: true);
                btnOk.SetActive(value: false);
            }
            else
            {
                btnEnd.SetActive(value: false);
                btnOk.SetActive(value: true);
            }
        }
        // Every counter is zeroed at once before any starts rolling, so counters not yet reached
        // show 0 rather than values from an earlier round.
        scoreSb.SetNumberImmediately(0);
        stagebonus.SetNumberImmediately(0);
        levelbonus.SetNumberImmediately(0);
        highscorepre.SetNumberImmediately(0);
        coin.SetNumberImmediately(0);
        score.SetNumberImmediately(0);
        // Counters roll one after another. Each waits its own rollingTime while the numbering
        // sound plays, and the sound stops before the next one starts. The order is board score,
        // stage bonus, level bonus, previous total, coins, final total.
        scoreSb.SetNumber(onlyscore);
        Singleton<Sounds>.instance.Play("Eff_Numbering");
        yield return new WaitForSeconds(scoreSb.rollingTime);
        Singleton<Sounds>.instance.Stop("Eff_Numbering");
        stagebonus.SetNumber(stagebonusval);
        Singleton<Sounds>.instance.Play("Eff_Numbering");
        yield return new WaitForSeconds(stagebonus.rollingTime);
        Singleton<Sounds>.instance.Stop("Eff_Numbering");
        levelbonus.SetNumber(levelbonusval);
        Singleton<Sounds>.instance.Play("Eff_Numbering");
        yield return new WaitForSeconds(levelbonus.rollingTime);
        Singleton<Sounds>.instance.Stop("Eff_Numbering");
        highscorepre.SetNumber(prehighscore);
        Singleton<Sounds>.instance.Play("Eff_Numbering");
        yield return new WaitForSeconds(highscorepre.rollingTime);
        Singleton<Sounds>.instance.Stop("Eff_Numbering");
        coin.SetNumber(coinval);
        Singleton<Sounds>.instance.Play("Eff_Numbering");
        yield return new WaitForSeconds(coin.rollingTime);
        Singleton<Sounds>.instance.Stop("Eff_Numbering");
        score.SetNumber(newscore);
        Singleton<Sounds>.instance.Play("Eff_Numbering");
        yield return new WaitForSeconds(score.rollingTime);
        Singleton<Sounds>.instance.Stop("Eff_Numbering");
        // The flower is hidden at the start of ShowResults and only appears after the last counter
        // has finished rolling.
        this.Show(flower, true);
    }

    private void Set(PetGauge petGauge, float val, bool ani)
    {
        petGauge.Set(val, ani);
    }

    private Dictionary<int, int> GetCollectedItem()
    {
        // Draws one item per board flower by weighted random choice. Each item's OccurRateInGame
        // is its weight, and the sum of all weights scales the random pick.
        List<ItemDB.ItemData> itemDatas = ItemTable.GetItemDatas();
        Dictionary<int, int> collected = new Dictionary<int, int>();
        float totalRate = 0f;
        foreach (ItemDB.ItemData item in itemDatas)
        {
            totalRate += item.OccurRateInGame;
        }
        for (int i = 0; i < Board.instance.flower; i++)
        {
            int itemId = 0;
            // The pick walks the list, subtracting weights until it falls inside one. With weights
            // 1 and 3 (total 4), a pick of 2.5 skips the first (2.5 - 1 = 1.5) and lands in the
            // second.
            float pick = UnityEngine.Random.value * totalRate;
            foreach (ItemDB.ItemData candidate in itemDatas)
            {
                if (pick < candidate.OccurRateInGame)
                {
                    itemId = candidate.ItemId;
                    break;
                }
                pick -= candidate.OccurRateInGame;
            }
            // An id of 0 means no item was chosen, for example when float rounding leaves the pick
            // past the last weight, so that draw adds nothing. Repeated ids are counted, not added
            // twice.
            if (itemId != 0)
            {
                if (collected.ContainsKey(itemId))
                {
                    collected[itemId] = collected[itemId] + 1;
                }
                else
                {
                    collected.Add(itemId, 1);
                }
            }
        }
        return collected;
    }

    private void BtnGameoverRetry_Pressed()
    {
        if (!retrying)
        {
            StartCoroutine(Retry());
        }
    }

    private void BtnGameoverEnd_Pressed()
    {
        if (!retrying)
        {
            // Both follow-up dialogs get the current flags. The ranking-up dialog also gets the
            // level-up dialog, so it can open it next when both happened; rank-up takes priority
            // over level-up.
            GameOverLevelUp gameOverLevelUp = levelUpDlg.GetComponent<GameOverLevelUp>();
            gameOverLevelUp.rankUp = rankUp;
            GameOverRankingUp gameOverRankingUp = rankingUpDlg.GetComponent<GameOverRankingUp>();
            gameOverRankingUp.oldrank = oldrank;
            gameOverRankingUp.newrank = newrank;
            gameOverRankingUp.levelUp = levelUp;
            gameOverRankingUp.levelUpDlg = levelUpDlg;
            if (rankUp)
            {
                Dialog.DoModal(rankingUpDlg);
            }
            else if (levelUp)
            {
                Dialog.DoModal(levelUpDlg);
            }
            else
            {
                LoadingGUI.StartLoad("MainMenu");
            }
        }
    }

    private void BtnGameoverBoast_Pressed()
    {
        GameOverBoast gameOverBoast = boastDlg.GetComponent<GameOverBoast>();
        gameOverBoast.SetType(MsgType.BoastHighScore);
        SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.setkakaosms = "highscore";
        Dialog.DoModal(boastDlg);
    }

    /// <summary>
    /// Same hand-off as End, but not guarded by retrying. It also records in setkakaosms which
    /// event led on to the next dialog.
    /// </summary>
    private void BtnGameoverOk_Pressed()
    {
        GameOverLevelUp gameOverLevelUp = levelUpDlg.GetComponent<GameOverLevelUp>();
        gameOverLevelUp.rankUp = rankUp;
        GameOverRankingUp gameOverRankingUp = rankingUpDlg.GetComponent<GameOverRankingUp>();
        gameOverRankingUp.oldrank = oldrank;
        gameOverRankingUp.newrank = newrank;
        gameOverRankingUp.levelUp = levelUp;
        gameOverRankingUp.levelUpDlg = levelUpDlg;
        if (rankUp)
        {
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.setkakaosms = "rankingup";
            Dialog.DoModal(rankingUpDlg);
        }
        else if (levelUp)
        {
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.setkakaosms = "levelup";
            Dialog.DoModal(levelUpDlg);
        }
        else
        {
            LoadingGUI.StartLoad("MainMenu");
        }
    }

    private IEnumerator Retry()
    {
        retrying = true;
        // A non-zero sound setting delays the restart by 1.5 seconds before the dialog closes;
        // with sound off the restart happens at once.
        if (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.sound != 0)
        {
            yield return new WaitForSeconds(1.5f);
        }
        Dialog.Close(base.gameObject);
        Board.instance.Retry();
    }
}
