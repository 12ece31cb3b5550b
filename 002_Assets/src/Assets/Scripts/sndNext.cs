/*
 * Plays a next-stage sound chosen by the board's current stage.
 */
using UnityEngine;

public class sndNext : MonoBehaviour {


	public AudioClip sndNext01;
	public AudioClip sndNext02;
	public int stage = 0;

	void Start () {
	
		
	}
	
	void Update () {
	
	}
	public void sndPlayNext()
	{
		stage = Board.instance.stage;
		// Stages 2 and 5 get sndNext01; any other stage, for example 3, gets sndNext02.
		if (stage == 2 || stage == 5) {
			audio.PlayOneShot (sndNext01, AudioListener.volume);
		} else {
			audio.PlayOneShot (sndNext02, AudioListener.volume);
		}
	}
}
