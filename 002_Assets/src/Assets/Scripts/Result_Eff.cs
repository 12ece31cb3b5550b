/*
 * Plays the AudioSource's assigned clip when cry is called.
 */
using UnityEngine;

public class Result_Eff : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	}

	void cry()
	{
		audio.Play ();
	}
}
