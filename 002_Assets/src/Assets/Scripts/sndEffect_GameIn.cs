/*
 * Plays the ready or go clip as a one-shot on the attached AudioSource, scaled by the global
 * listener volume.
 */
using UnityEngine;

public class sndEffect_GameIn : MonoBehaviour {

	public AudioClip sndReady;
	public AudioClip sndGo;

	void Start () {
	}
	
	void Update () {
	}

	void Sound_sndReady()
	{
		audio.PlayOneShot (sndReady, AudioListener.volume);
	}
	void Sound_sndGo()
	{
		audio.PlayOneShot (sndGo, AudioListener.volume);
	}
}
