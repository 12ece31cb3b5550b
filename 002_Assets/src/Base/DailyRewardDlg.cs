/*
 * Marks ten daily reward cells from dayCount. Earlier days are checked, the day equal to dayCount
 * is checked and shown as today, and later days are left blank; each cell is then redrawn by
 * DailyItem.resetItem.
 */
using System.Collections.Generic;
using System.Security;
using System.Xml.Serialization;
using UnityEngine;
using DalleRix;

public class DailyRewardDlg : MonoBehaviour
{
    List<DailyReward.RewardData> dailyList
    {
        get;
        set;
    }

    public int dayCount
    {
        get;
        set;
    }

    public GameObject[] dailyListObj;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void resetDailyList()
    {
        // Always covers ten cells, so dailyListObj needs at least ten entries. Example: a dayCount
        // of 3 checks days 1 and 2, marks day 3 as today and leaves days 4 to 10 blank. A dayCount
        // of 0 checks none, and a value above 10 checks all with no today.
        for (int i = 0; i < 10; ++i)
        {
            DailyItem item = dailyListObj[i].GetComponent<DailyItem>();

            if (dayCount == i + 1)
            {
                item.isToday = true;
                item.isCheck = true;
            }
            else if (dayCount > i + 1)
            {
                item.isToday = false;
                item.isCheck = true;
            }
            else
            {
                item.isToday = false;
                item.isCheck = false;
            }
			
            item.resetItem();
        }
    }

    void BtnClose_Pressed()
    {
        Dialog.Close(gameObject);
    }
}
