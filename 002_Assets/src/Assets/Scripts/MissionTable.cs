/*
 * Loads mission data from a text resource on first use and returns entries by index; only CH
 * selects a separate file, and every other language uses the default.
 */
using UnityEngine;
using DalleRix;

public static class MissionTable
{
    public static MissionData getMissionData(int nIndex)
    {
        LoadIfNeeded();
        return Mission.getMissionData(nIndex);
    }

    public static void LoadIfNeeded()
    {
        if (false == Mission.IsLoaded())
        {
            TextAsset itemtxt = null;
            if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
            {
                itemtxt = Resources.Load("txt/mission_ch") as TextAsset;
            }
            else
            {
                itemtxt = Resources.Load("txt/mission") as TextAsset;
            }
            Mission.Load(itemtxt.text);
        }
    }

}
