/*
 * Starts one of two looping light animations on the attached Animation component.
 */
using UnityEngine;

public class LevelUpLight : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	}
	void  aniLevelUpLight01_Play()
	{
		animation.Play ("LevelUp_Light01Loop");
	}
		void  aniLevelUpLight02_Play()
	{
		animation.Play ("LevelUp_Light02Loop");
	}
}
