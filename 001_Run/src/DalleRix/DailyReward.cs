/*
 * Nests RewardData, which reads a reward type and a point count from a parsed JSON table.
 */
using System.Collections;

namespace DalleRix
{
	public class DailyReward
	{
		public class RewardData : IJsonObject
		{
			public int rewardType;
			public int rewardPoint;

			public virtual void Parse(Hashtable table)
			{
				rewardType = JsonHelper.ReadInt(table, "rewardType");
				rewardPoint = JsonHelper.ReadInt(table, "rewardPoint");
			}
		}
	}
}
