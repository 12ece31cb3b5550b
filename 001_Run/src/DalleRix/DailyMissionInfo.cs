/*
 * Holds one player's daily mission progress. Parse fills it from a parsed JSON table, and the
 * other methods then update it in place as play goes on. The Add methods increase their counts,
 * while SetStage and SetCoin keep the larger of the old and new values, so they never lower a
 * value.
 */
using System;
using System.Collections;

namespace DalleRix
{
	public class DailyMissionInfo : IJsonObject
	{
		public int nDailyMissionID;
		public DateTime datetime;
		public int nDailyPoint;
		public int nDailyPlayCount;
		public int nDailyPlayWithPetCount;
		public int nDailyStageCount;
		public int nDailyCoin;

		public virtual void Parse(Hashtable table)
		{
			nDailyMissionID = JsonHelper.ReadInt(table, "nDailyMissionID");
			datetime = JsonHelper.ReadDateTime(table, "datetime");
			nDailyPoint = JsonHelper.ReadInt(table, "nDailyPoint");
			nDailyPlayCount = JsonHelper.ReadInt(table, "nDailyPlayCount");
			nDailyPlayWithPetCount = JsonHelper.ReadInt(table, "nDailyPlayWithPetCount");
			nDailyStageCount = JsonHelper.ReadInt(table, "nDailyStageCount");
			nDailyCoin = JsonHelper.ReadInt(table, "nDailyCoin");
		}

		public void AddPoint(int point)
		{
			nDailyPoint += point;
		}

		public void AddPlayCount(bool played)
		{
			if (played)
				nDailyPlayCount++;
		}

		public void AddPlayWithPetCount(bool withPet)
		{
			if (withPet)
				nDailyPlayWithPetCount++;
		}

		public void SetStage(int stage)
		{
			// Keeps the best stage reached: setting 3 after 5 leaves 5.
			nDailyStageCount = Math.Max(nDailyStageCount, stage);
		}

		public void SetCoin(int coin)
		{
			nDailyCoin = Math.Max(nDailyCoin, coin);
		}
	}
}
