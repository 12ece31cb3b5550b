/*
 * Plays the attached AudioSource's own assigned clip when OutRunCrim is called.
 */
using UnityEngine;

public class OutRunSound : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	}
	
	void OutRunCrim()
	{	
		audio.Play ();
	}
}
