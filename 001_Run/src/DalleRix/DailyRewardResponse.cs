/*
 * Holds a daily reward reply: a list of DailyReward.RewardData entries and today's count, both
 * filled by DoParse from the parsed table.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalleRix
{
	public class DailyRewardResponse : Response 
	{
		private List<DailyReward.RewardData> _dailyList;
		public List<DailyReward.RewardData> dailyList	
		{
			get { return _dailyList;	}
			set { _dailyList = value; }
		}

		/// <summary>
		/// Starts at 0, so the count reads zero until DoParse runs.
		/// </summary>
		private int _todayCount = 0;
		public int todayCount	
		{
			get { return _todayCount;	}
			set { _todayCount = value; }
		}
		
		public override void DoParse(Hashtable table)
		{
			dailyList = JsonHelper.ReadList<DailyReward.RewardData>(table, "dailyList");
			todayCount = JsonHelper.ReadInt(table, "todayCount");
		}
	}
}
