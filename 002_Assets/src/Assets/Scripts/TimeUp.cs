/*
 * Steps the attached Animation through clock and result-light clips, each method playing one named
 * clip and stopping others in its layer.
 */
using UnityEngine;

public class TimeUp : MonoBehaviour {

	void NextAni_TimeUp()
	{
		animation.Play ("Clock02");
	}
	void NextAni_TimeUp_Line()
	{
		animation.Play ("Clock03");
	}
	void NextAni_Result_Light()
	{
		animation.Play ("Result_Light_Loop");
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
