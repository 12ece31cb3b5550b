using UnityEngine;

public class Skill_Time_Ani : MonoBehaviour {

	/// <summary>
	/// Plays Special_Time, stopping any other clip on its layer.
	/// </summary>
	void NextAni_Special_Time()
	{
		animation.Play ("Special_Time");
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
