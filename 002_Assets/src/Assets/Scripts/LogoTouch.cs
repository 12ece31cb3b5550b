/*
 * Switches the attached Animation component to the Touch02 clip when TouchToNext runs.
 */
using UnityEngine;

public class LogoTouch : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	}
	void TouchToNext()
	{
		animation.Play ("Touch02");
	}
}
