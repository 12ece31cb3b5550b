/*
 * Plays BoxGain when spawned. On DestroySelf it adds one to the board's flower count and plays
 * sndGainBox.
 */
using UnityEngine;

public class Flower : ScriptBase
{
	public AudioClip sndGainBox;

	public AudioClip BoxGain;

	public Point pt;

	private void Start()
	{
		Board.instance.audio.PlayOneShot(BoxGain, AudioListener.volume);
	}

	private void Update()
	{
	}

	public override void DestroySelf()
	{
		base.DestroySelf();
		Board.instance.flower++;
		Board.instance.audio.PlayOneShot(sndGainBox, AudioListener.volume);
	}
}
