/*
 * One day cell of the daily reward grid. Start fills the reward count and shows the cash, coin or
 * coupon icon from the public flags. resetItem switches the background between today and other
 * days and shows the check mark; DailyRewardDlg sets isToday and isCheck before calling it.
 */
using System.Security;
using System.Xml.Serialization;
using UnityEngine;
using DalleRix;

public class DailyItem : MonoBehaviour
{
    public bool isToday
    {
        get;
        set;
    }
	
    public bool isCheck
    {
        get;
        set;
    }

    public string todayString
    {
        get;
        set;
    }

    public bool showCash;
    public bool showCoin;
    public bool showCoupon;

    public int rewardPoint
    {
        get;
        set;
    }

    public int rewardCount;

    public int rewardType
    {
        get;
        set;
    }

	// Use this for initialization
	void Start () {

        UITextMesh rewardCountText = transform.FindChild("RewardCount").GetComponent<UITextMesh>();
        rewardCountText.text = rewardCount.ToString();

        transform.FindChild("Icons/Cash").gameObject.SetActive(showCash);
        transform.FindChild("Icons/Coin").gameObject.SetActive(showCoin);
        transform.FindChild("Icons/Coupon").gameObject.SetActive(showCoupon);
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Only one of Bg_No and Bg_Today is active after each call. The reward count and icons are not
    /// touched here, because Start sets them once.
    /// </summary>
    public void resetItem()
    {
        if (isToday == true)
        {
            transform.FindChild("Bg_No").gameObject.SetActive(false);
            transform.FindChild("Bg_Today").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("Bg_No").gameObject.SetActive(true);
            transform.FindChild("Bg_Today").gameObject.SetActive(false);
        }

        transform.FindChild("Check").gameObject.SetActive(isCheck);
    }
}
