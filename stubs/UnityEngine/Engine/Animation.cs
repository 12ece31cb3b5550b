// Stand-in for Unity's Animation, AnimationState, AnimationClip, WrapMode and ParticleSystem: nothing moves, play state is kept on the simulated clock.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState
	{
		internal double started;
		internal bool playing;

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length => clip.length;
		public float time => playing ? (float)(Time.timeValue - started) * speed : 0f;

		internal bool IsPlaying(WrapMode fallback)
		{
			WrapMode mode = wrapMode == WrapMode.Default ? fallback : wrapMode;
			return playing && (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || time < length);
		}
	}

	public sealed class Animation : Behaviour
	{
		[field: SerializeField] public AnimationClip clip { get; set; }
		[field: SerializeField] public WrapMode wrapMode { get; set; }
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationClip c = GetClip(name);
				if (c != null && !states.ContainsKey(name))
				{
					states[name] = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode };
				}
				return c == null ? null : states[name];
			}
		}

		public AnimationClip GetClip(string name)
		{
			if (states.TryGetValue(name, out AnimationState state))
			{
				return state.clip;
			}
			if (clip != null && clip.name == name)
			{
				return clip;
			}
			if (!gameObject.blank)
			{
				return null;
			}
			AnimationClip made = Resources.MakeBlank<AnimationClip>(name);
			states[name] = new AnimationState { name = name, clip = made };
			return made;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
				{
					if (s.IsPlaying(wrapMode))
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string name) => states.TryGetValue(name, out AnimationState s) && s.IsPlaying(wrapMode);
		public bool Play() => clip != null && Play(clip.name);
		public void CrossFade(string animation) => Play(animation);
		/// <summary>
		/// fadeLength is ignored: this stub switches at once, where Unity blends over fadeLength
		/// seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) => Play(animation);

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return false;
			}
			Stop();
			state.playing = true;
			state.started = Time.timeValue;
			return true;
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength)
		{
			// Unity queues the clip to play once the current ones finish; this stub plays it only
			// if nothing is playing and otherwise never starts it.
			if (!isPlaying)
			{
				Play(animation);
			}
			return this[animation];
		}

		public AnimationState PlayQueued(string animation) => CrossFadeQueued(animation, 0f);

		public void Stop()
		{
			foreach (AnimationState s in states.Values)
			{
				s.playing = false;
			}
		}
	}

	public sealed class ParticleSystem : Component
	{
		[field: SerializeField] public float duration { get; set; } = 1f;
		[field: SerializeField] public float startDelay { get; set; }
		[field: SerializeField] public float startLifetime { get; set; } = 1f;
		[field: SerializeField] public bool loop { get; set; }
		bool playing = true;
		double started = Time.timeValue;

		public bool isPlaying => playing && (loop || Time.timeValue < started + startDelay + duration + startLifetime);

		public void Play()
		{
			playing = true;
			started = Time.timeValue;
		}

		public void Stop() => playing = false;
	}
}
