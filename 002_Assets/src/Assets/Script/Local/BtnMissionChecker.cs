/*
 * Plays the child Animation while the player's missions have a reward pending, and stops it
 * otherwise.
 */
using UnityEngine;
using DalleRix;

public class BtnMissionChecker : ScriptBase {

	public void updateMissionChecker () {
		MissionAnalyzer myMissionAnlz = new MissionAnalyzer(GameManager.instance.myInfo.mission);

		Animation myAnmt = this.GetComponentInChildren<Animation> ();
		if (myMissionAnlz.hasRewardMission()) {
			myAnmt.Play();
		} else {
			myAnmt.Stop();
		}
	}

}
