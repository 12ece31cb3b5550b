// Stand-in for Unity's AudioClip, AudioSource and AudioListener: nothing is played, the state is kept (a sound "plays" for its clip's length).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip()
		{
		}

		public float length { get; set; } = 1f;
		public bool isReadyToPlay => true;
	}

	public sealed class AudioSource : Behaviour
	{
		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public float volume { get; set; } = 1f;
		[field: SerializeField] public float pitch { get; set; } = 1f;
		[field: SerializeField] public bool loop { get; set; }
		[field: SerializeField] public bool mute { get; set; }
		[field: SerializeField] public bool playOnAwake { get; set; } = true;
		[field: SerializeField] public bool ignoreListenerVolume { get; set; }
		bool playing;
		double started;

		public bool isPlaying => playing && clip != null && (loop || Time.timeValue < started + clip.length / Mathf.Max(pitch, 0.01f));

		public void Play()
		{
			playing = true;
			started = Time.timeValue;
		}

		/// <summary>
		/// Does nothing in this stub; Unity plays the clip once on this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		public void Stop() => playing = false;
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}
}
