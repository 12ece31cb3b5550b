/*
 * Holds one mission record: its index, the next mission's index, type, content value, reward
 * amount and kind, and a first-mission value. A record is filled by the constructor, by Set
 * reading seven CSV columns, or by Parse reading named keys from a JSON hashtable. The two readers
 * decode the mission type differently: the CSV column goes through Mission.ConvertMissionType,
 * while the JSON value is cast from an integer.
 */
using System.Collections;

namespace DalleRix
{
	public class MissionData : CSVTableData, IJsonObject
	{
		private int missionIndex;

		private int missionNextIndex;

		private eMissionType missionType;

		private int missionContent;

		private int rewardPoint;

		private eRewardType rewardType;

		private int firstMission;

		public int MissionIndex
		{
			get
			{
				return missionIndex;
			}
			set
			{
				missionIndex = value;
			}
		}

		public int MissionNextIndex
		{
			get
			{
				return missionNextIndex;
			}
			set
			{
				missionNextIndex = value;
			}
		}

		public eMissionType MissionType
		{
			get
			{
				return missionType;
			}
			set
			{
				missionType = value;
			}
		}

		public int MissionContent
		{
			get
			{
				return missionContent;
			}
			set
			{
				missionContent = value;
			}
		}

		public int RewardPoint
		{
			get
			{
				return rewardPoint;
			}
			set
			{
				rewardPoint = value;
			}
		}

		public eRewardType RewardType
		{
			get
			{
				return rewardType;
			}
			set
			{
				rewardType = value;
			}
		}

		public int FirstMission
		{
			get
			{
				return firstMission;
			}
			set
			{
				firstMission = value;
			}
		}

		public MissionData()
		{
		}

		public MissionData(int missionIndex, int missionNextIndex, eMissionType missionType, int missionContent, int rewardPoint, eRewardType rewardType, int firstMission)
		{
			this.missionIndex = missionIndex;
			this.missionNextIndex = missionNextIndex;
			this.missionType = missionType;
			this.missionContent = missionContent;
			this.rewardPoint = rewardPoint;
			this.rewardType = rewardType;
			this.firstMission = firstMission;
		}

		/// <summary>
		/// Each reader.Next() call takes the following column, so the order of these statements is
		/// the column order; moving one line shifts every later field.
		/// </summary>
		public override void Set(CSVLineReader reader)
		{
			missionIndex = ParseInt(reader.Next());
			missionNextIndex = ParseInt(reader.Next());
			missionType = Mission.ConvertMissionType(reader.Next());
			missionContent = ParseInt(reader.Next());
			rewardPoint = ParseInt(reader.Next());
			// The cast does no range check, so a number outside eRewardType's declared members is
			// stored unchanged.
			rewardType = (eRewardType)ParseInt(reader.Next());
			firstMission = ParseInt(reader.Next());
		}

		public virtual void Parse(Hashtable table)
		{
			missionIndex = JsonHelper.ReadInt(table, "missionIndex");
			missionNextIndex = JsonHelper.ReadInt(table, "missionNextIndex");
			// Unlike Set, this never calls Mission.ConvertMissionType; the stored integer is cast
			// straight to eMissionType.
			missionType = (eMissionType)JsonHelper.ReadInt(table, "missionType");
			missionContent = JsonHelper.ReadInt(table, "missionContent");
			rewardPoint = JsonHelper.ReadInt(table, "rewardPoint");
			rewardType = (eRewardType)JsonHelper.ReadInt(table, "rewardType");
			firstMission = JsonHelper.ReadInt(table, "firstMission");
		}
	}
}
