/*
 * Keeps a static mission catalogue loaded from CSV and tracks one player's per-mission progress.
 * Load fills missionDic from a CSVTable of MissionData, and the static lookups read that
 * dictionary. MissionAnalyzer builds a state map either from saved JSON or, when there is none,
 * from the catalogue's first missions, so Load must run before it is constructed. toJSonString
 * writes the map back in the form the constructor reads.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Unibill.Impl;

namespace DalleRix
{
	public class Mission : IJsonObject {
		
		#region CSV 데이터 구조
		
		static CSVTable<MissionData> missionTable;
		
		
		/// <summary>
		/// Rows with MissionIndex 0 are skipped. missionDic is static and never cleared, so a
		/// repeated index, whether within one file or across a second Load, makes Dictionary.Add
		/// throw.
		/// </summary>
		public static void Load(string csvText)
		{

			missionTable = new CSVTable<MissionData>(csvText);

			foreach (MissionData tempMissionData in missionTable.Datas)
			{
				if (0 == tempMissionData.MissionIndex)
					continue;

				missionDic.Add(tempMissionData.MissionIndex, tempMissionData);
			}
			
		}
		
		#endregion
		
		#region CSV 파일 로드
		
		static Dictionary<int, MissionData>	missionDic = new Dictionary<int, MissionData>();
		
		/// <summary>
		/// True once Load has created the table, even if no rows made it into missionDic.
		/// </summary>
		public static bool IsLoaded()
		{
			return (missionTable != null);
		}
		
		#endregion
		
		#region Mission 검색
		
		public static MissionData	getMissionData(int nIndex)
		{
			// Throws KeyNotFoundException for an index that wasn't loaded.
			return missionDic[nIndex];
		}
		
		public virtual void	Parse(Hashtable table){
		
		}
		
		
	 	/// <summary>
	 	/// Only eCash and eCoin map to a message type; any other reward type gives MsgType.None.
	 	/// </summary>
	 	public static MsgType ConvertRewardType(eRewardType nType)	
	 	{
 			if (nType == eRewardType.eCash)		
	 		{
 				return MsgType.Cash;
 			}
 			else if (nType == eRewardType.eCoin)
 			{
 			return MsgType.Coin;
 			}
	 		return MsgType.None;
	 	}
	 	
	 	public static List<MissionData> getFirstMissions()
	 	{
	 		List<MissionData> missions = new List<MissionData>();

			foreach(MissionData mData in missionDic.Values)
			{
  				// Missions with FirstMission equal to 1 seed a new player's progress in
  				// MissionAnalyzer.
  				if (1 == mData.FirstMission)
  				{
					missions.Add(mData);
  				}
			}
 				
			return missions;
	 	}

		public static List<MissionData> getMissionDatas()
	 	{
			List<MissionData> missions = new List<MissionData>(missionDic.Values);
 				
			return missions;
	 	}
 
	 	
	 	/// <summary>
	 	/// Matches exact, case-sensitive names; null, empty or unknown text gives
	 	/// eMissionType.none.
	 	/// </summary>
	 	public static eMissionType ConvertMissionType(string temp)
	 	{
			if(string.IsNullOrEmpty(temp))
				return eMissionType.none;
			
	 		if (0 == temp.CompareTo("gameScore"))
	 		{
	 			return eMissionType.gameScore;
	 		}
	 		else if (0 == temp.CompareTo("friendsCount"))
	 		{
	 			return eMissionType.friendsCount;
	 		}
	 		else if (0 == temp.CompareTo("hasPet"))
	 		{
	 			return eMissionType.hasPet;
	 		}
	 		else if (0 == temp.CompareTo("hasAllPet"))
	 		{
	 			return eMissionType.hasAllPet;
	 		}
	 		else if (0 == temp.CompareTo("playCount"))
	 		{
	 			return eMissionType.playCount;
	 		}
	 		else if (0 == temp.CompareTo("playCountWithPet"))
	 		{
	 			return eMissionType.playCountWithPet;
	 		}
	 		else if (0 == temp.CompareTo("stageCount"))
	 		{
	 			return eMissionType.stageCount;
	 		}
	 		else if (0 == temp.CompareTo("coinCount"))
	 		{
	 			return eMissionType.coinCount;
	 		}
	 		else if (0 == temp.CompareTo("itemUse_Pet"))
	 		{
	 			return eMissionType.itemUse_Pet;
	 		}

			return eMissionType.none;

	 	}
		#endregion
	}
	
	
	public class MissionAnalyzer
	{
		Dictionary<int, eMissionState> missionStates = new Dictionary<int, eMissionState>();
		
		public MissionAnalyzer(string data)
		{
			missionStates.Clear();
			
			if (string.IsNullOrEmpty(data))
			{
				// json 정보(진행 상태)가 없다면. 1번 미션 정보를 만들어 준다.
				List<MissionData> firstMissions = Mission.getFirstMissions();
				foreach(MissionData mData in firstMissions)
				{
					missionStates.Add( mData.MissionIndex, eMissionState.proceed);
				}
			}
			else
			{
				// Saved progress is a JSON object whose keys and values are both numeric strings,
				// such as {"3":"1"} for mission 3 in state 1. A value that isn't a string makes
				// the cast throw.
				Hashtable table = (Hashtable)MiniJSON.jsonDecode(data);
				foreach(DictionaryEntry entry in table)
				{
					int		index = int.Parse((string)entry.Key);
					int 	state = int.Parse((string)entry.Value);
					missionStates.Add( index, (eMissionState)state);
				}
			}
		}
		
		public eMissionState getMissionState(int missionIndex)
		{
			if (missionStates.ContainsKey( missionIndex) )
			{
				return missionStates[missionIndex];
			}
			
			return eMissionState.none;
		}
		
		public List<int> getProceedMissionList()
		{
			List<int> proceedMissions = new List<int>();
			foreach(KeyValuePair<int, eMissionState> element in missionStates)
			{
				if (eMissionState.proceed == element.Value)
				{
					proceedMissions.Add(element.Key);
				}	
			}
			return proceedMissions;
		}

		public List<int> getMissionList()
		{
			List<int> missions = new List<int>();
			foreach(KeyValuePair<int, eMissionState> element in missionStates)
			{
				missions.Add(element.Key);
			}
			return missions;
		}
		
		/// <summary>
		/// Unknown indexes are ignored rather than added.
		/// </summary>
		public void changeState(int index, eMissionState newState)
		{
			if(missionStates.ContainsKey(index))
			{
				missionStates[index] = newState;
			}
		}
		
		public bool hasRewardMission()
		{
			foreach(KeyValuePair<int, eMissionState> element in missionStates)
			{
				if (eMissionState.rewardWait == element.Value)
				{
					return true;
				}	
			}
			return false; 
		}
		
		/// <summary>
		/// Throws if the mission already has a state, because Dictionary.Add rejects duplicate
		/// keys.
		/// </summary>
		public void addNextMission(int missionIndex)
		{
			missionStates.Add(missionIndex, eMissionState.proceed);	
		}
		
		
		public string toJSonString()
		{
			Hashtable table = new Hashtable();
			foreach(KeyValuePair<int, eMissionState> element in missionStates)
			{
				// States are written as decimal strings so that the constructor's string casts and
				// int.Parse can read them back.
				table.Add(element.Key, string.Format("{0}",(int)element.Value) );
			}
			return MiniJSON.jsonEncode(table);
		}
		
		
	}

	
}
