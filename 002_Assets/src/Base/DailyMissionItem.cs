/*
 * Shows the current daily mission. InitList looks up the mission in DailyMissionTable by
 * GameManager's dailymissionInfo.nDailyMissionID. A per-type method then writes a "progress /
 * target" title and passes target and progress to SetActiveGauge, which sets the check mark and
 * the fill gauge. The reward amount and its icon are filled last, and nothing is shown until
 * InitList is called.
 */
using UnityEngine;
using DalleRix;

public class DailyMissionItem : ScriptBase
{
    public UITextMesh titleText;
    public UITextMesh rewardPoint;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitList()
    {
        MissionData missionData = DailyMissionTable.getMissionData(SingletonWithCreate<GameManager>.instance.dailymissionInfo.nDailyMissionID);

        // A mission type outside these five leaves the title, check mark and gauge as they were,
        // but the reward is still filled.
        switch (missionData.MissionType)
        {
            case eMissionType.gameScore: TypePoint(missionData.MissionContent); break;
            case eMissionType.playCount: TypePlay(missionData.MissionContent); break;
            case eMissionType.playCountWithPet: TypePet(missionData.MissionContent); break;
            case eMissionType.stageCount: TypeStage(missionData.MissionContent); break;
            case eMissionType.coinCount: TypeCoin(missionData.MissionContent); break;
        }

        rewardPoint.text = string.Format("{0}", missionData.RewardPoint);
        resetRewardIcon(missionData.RewardType);
    }

    private void TypeCoin(int coinValue)
    {
        int val = SingletonWithCreate<GameManager>.instance.dailymissionInfo.nDailyCoin;
        // Example: nDailyCoin 120 with a target of 300 gives "120 / " followed by the
        // @dailymissioncoin string formatted with 300.
        titleText.text = val + " / " + string.Format(STable.GetString("@dailymissioncoin"), coinValue);

        int nScore = coinValue;
        SetActiveGauge(nScore, val);
    }

    private void TypeStage(int stageCount)
    {
        int val = SingletonWithCreate<GameManager>.instance.dailymissionInfo.nDailyStageCount;
        titleText.text = val + " / " + string.Format(STable.GetString("@dailymissionstage"), stageCount);

        int nScore = stageCount;
        SetActiveGauge(nScore, val);
    }

    private void TypePet(int playWithPet)
    {
        int nScore = playWithPet;
        int score = SingletonWithCreate<GameManager>.instance.dailymissionInfo.nDailyPlayWithPetCount;
        titleText.text = score + " / " + string.Format(STable.GetString("@dailymissionpet"), playWithPet);

        SetActiveGauge(nScore, score);
    }

    private void TypePlay(int playCount)
    {
        int val = SingletonWithCreate<GameManager>.instance.dailymissionInfo.nDailyPlayCount;
        titleText.text = val + " / " + string.Format(STable.GetString("@dailymissionplay"), playCount);

        int nScore = playCount;
        SetActiveGauge(nScore, val);
    }

    private void TypePoint(int point)
    {
        int val = SingletonWithCreate<GameManager>.instance.dailymissionInfo.nDailyPoint;
        titleText.text = val + " / " + string.Format(STable.GetString("@dailymissionpoint"), point);

        int nScore = point;
        SetActiveGauge(nScore, val);
    }

    /// <summary>
    /// Takes the target first and the progress second. The check shows once progress reaches the
    /// target, so 300 of 300 counts as done.
    /// </summary>
    void SetActiveGauge(int nScore, int score)
    {
        if (score >= nScore)
        {
            transform.FindChild("Check").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("Check").gameObject.SetActive(false);
        }

        setgauge(nScore, score);
    }

    void setgauge(int nScore, int score)
    {
        GameObject Gauge = transform.FindChild("Gauge").gameObject;

        tk2dFillUpSprite tempFillUp = Gauge.transform.FindChild("Gauge").GetComponent<tk2dFillUpSprite>();

        if (tempFillUp != null)
        {
            // The rate is progress over target, for example 120 / 300 = 0.4. Progress past the
            // target gives a rate above 1, and float division by a zero target yields infinity or
            // NaN rather than an exception.
            float rate = (float)score / (float)nScore;

            tempFillUp.Rate = rate;
        }
    }

    /// <summary>
    /// All three icons are hidden first, so exactly one shows for cash, coin or coupon, and none
    /// shows for any other reward type.
    /// </summary>
    void resetRewardIcon(eRewardType rewardType)
    {
        GameObject RewardIcon = transform.FindChild("RewardIcon").gameObject;

        tk2dSprite icon_cash = RewardIcon.transform.FindChild("Cash").GetComponent<tk2dSprite>();
        icon_cash.gameObject.SetActive(false);

        tk2dSprite icon_coin = RewardIcon.transform.FindChild("Coin").GetComponent<tk2dSprite>();
        icon_coin.gameObject.SetActive(false);

        tk2dSprite icon_coupon = RewardIcon.transform.FindChild("Coupon").GetComponent<tk2dSprite>();
        icon_coupon.gameObject.SetActive(false);

        if (eRewardType.eCash == rewardType)
        {
            icon_cash.gameObject.SetActive(true);
        }
        else if (eRewardType.eCoin == rewardType)
        {
            icon_coin.gameObject.SetActive(true);
        }
        else if (eRewardType.eCoupon == rewardType)
        {
            icon_coupon.gameObject.SetActive(true);
        }
    }
}
