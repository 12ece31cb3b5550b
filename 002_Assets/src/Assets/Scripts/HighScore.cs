/*
 * Plays one of two assigned high-score clips as one-shots on the attached AudioSource, scaled by
 * the global listener volume.
 */
using UnityEngine;

public class HighScore : MonoBehaviour
{
	public AudioClip sndHighScore01;
	public AudioClip sndHighScore02;

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	void Sound_sndHighScore01()
	{
		audio.PlayOneShot (sndHighScore01, AudioListener.volume);
	}
	void Sound_sndHighScore02()
	{
		audio.PlayOneShot (sndHighScore02, AudioListener.volume);
	}
}
