/*
 * Loads the daily mission table from the txt/dailymission resource on first use, then returns
 * mission data by index.
 */
using DalleRix;
using UnityEngine;

public static class DailyMissionTable
{
	public static MissionData getMissionData(int nIndex)
	{
		LoadIfNeeded();
		return DailyMission.GetMissionData(nIndex);
	}

	public static void LoadIfNeeded()
	{
		if (!DailyMission.IsLoaded())
		{
			TextAsset textAsset = Resources.Load("txt/dailymission") as TextAsset;
			DailyMission.Load(textAsset.text);
		}
	}
}
