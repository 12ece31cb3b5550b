/*
 * Builds the mission list dialog from the player's mission data in GameManager. InitList reads the
 * mission indices, sorts them by state, then creates one MissionItem row per mission and commits
 * the listbox.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionDlg : ScriptBase
{
	public GameObject		missonItemPrefab;
	public Listbox			listbox;

	void Update () {
	}

	private void BtnClose_Pressed() {
		Dialog.Close(gameObject);	
	}

	/// <summary>
	/// Clears the listbox before adding rows, so calling this again rebuilds the list instead of
	/// appending to it; Commit runs only after every row is added.
	/// </summary>
	public void InitList() {
		listbox.Clear();

		DalleRix.MissionAnalyzer analyzer = new DalleRix.MissionAnalyzer(SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.mission);
		List<int> mission_list = analyzer.getMissionList();
		//정렬하는 부분.		
		mission_list.Sort(delegate(int first, int second)
		{
			// The reward-waiting checks come before the complete checks. Example: 3 complete, 1 in
			// progress and 5 waiting for a reward sort to 5, 1, 3. Two missions in the same group
			// keep ascending index order.
			if(DalleRix.eMissionState.rewardWait == analyzer.getMissionState(first) &&
				DalleRix.eMissionState.rewardWait != analyzer.getMissionState(second))
			{
				//보상받을 수 있는 상태는 맨 위로
				return -1;
			}
			else if(DalleRix.eMissionState.rewardWait != analyzer.getMissionState(first) &&
				DalleRix.eMissionState.rewardWait == analyzer.getMissionState(second))
			{
				//보상받을 수 있는 상태는 맨 위로
				return 1;
			}
			else if(DalleRix.eMissionState.complete == analyzer.getMissionState(first) &&
				DalleRix.eMissionState.complete != analyzer.getMissionState(second))
			{
				//완료 된 미션은 맨 아래로
				return 1;
			}
			else if(DalleRix.eMissionState.complete != analyzer.getMissionState(first) &&
				DalleRix.eMissionState.complete == analyzer.getMissionState(second))
			{
				//완료 된 미션은 맨 아래로
				return -1;
			}
			else
			{
				return first - second;
			}
		}
		);
		foreach(int index in mission_list) {
			DalleRix.eMissionState state = analyzer.getMissionState(index);
			GameObject obj = Object.Instantiate(missonItemPrefab) as GameObject;		
			MissionItem item = obj.GetComponent<MissionItem>();
			item.setMission(index, state);
			listbox.AddItem(obj);
		}
		listbox.Commit();
	}
}
