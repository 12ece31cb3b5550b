/*
 * Parses CSV text into a static mission table and indexes its rows by MissionIndex. Call Load
 * before GetMissionData, which throws KeyNotFoundException for an index that was never loaded.
 */
using System.Collections.Generic;

namespace DalleRix
{
	public class DailyMission {
		
		static CSVTable<MissionData> missionTable;
		
		static Dictionary<int, MissionData>	missionDic = new Dictionary<int, MissionData>();
		
		public static void Load(string csvText)
		{
			missionTable = new CSVTable<MissionData>(csvText);

			foreach (MissionData tempMissionData in missionTable.Datas)
			{
				// Rows with index 0 stay in the table but are never put in the dictionary.
				if (0 == tempMissionData.MissionIndex)
					continue;

				missionDic[tempMissionData.MissionIndex] = tempMissionData;
			}
		}
		
		public static bool IsLoaded()
		{
			return (missionTable != null);
		}
		
		public static MissionData	GetMissionData(int nIndex)
		{
			return missionDic[nIndex];
		}
	}
}
