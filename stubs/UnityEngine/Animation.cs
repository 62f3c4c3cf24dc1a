// Part of the plain stand-in for the Unity engine: animation, audio and particle components that record what plays and advance it with time.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, ClampForever = 8 }

	public class TrackedReference { }

	public sealed class AnimationState : TrackedReference
	{
		internal bool playing;
		public string name { get; internal set; }
		public float length { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float normalizedTime
		{
			get => length > 0f ? time / length : 0f;
			set => time = value * length;
		}
		internal bool ends => wrapMode != WrapMode.Loop && wrapMode != WrapMode.ClampForever;
	}

	// One state per clip name, made on first use; a non-looping state stops once its time passes its length.
	public sealed class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<string> queue = new List<string>();

		/// <summary>
		/// An unknown clip name creates a new empty state here, where Unity's indexer gives null.
		/// Play likewise returns true for any name, where Unity returns false when no clip has that
		/// name.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		public bool isPlaying => states.Values.Any(s => s.playing);
		public bool IsPlaying(string name) => states.TryGetValue(name, out var s) && s.playing;

		public bool Play(string animation)
		{
			foreach (var s in states.Values) if (s.name != animation) Halt(s);
			queue.Clear();
			this[animation].playing = true;
			return true;
		}

		/// <summary>
		/// The clip switches at once, while Unity's CrossFade blends the two clips over 0.3 seconds
		/// by default.
		/// </summary>
		public void CrossFade(string animation) => Play(animation);

		public AnimationState PlayQueued(string animation)
		{
			if (isPlaying) queue.Add(animation);
			else Play(animation);
			// Unity returns a newly created queued copy of the state, but this stub returns the
			// clip's own shared state.
			return this[animation];
		}

		public AnimationState CrossFadeQueued(string animation) => PlayQueued(animation);

		public void Stop()
		{
			foreach (var s in states.Values) Halt(s);
			queue.Clear();
		}

		static void Halt(AnimationState s)
		{
			s.playing = false;
			s.time = 0f;
		}

		public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();

		internal override void Tick(float dt)
		{
			if (!enabled) return;
			foreach (var s in states.Values)
				if (s.playing && (s.time += dt * s.speed) >= s.length && s.ends) Halt(s);
			if (!isPlaying && queue.Count > 0)
			{
				this[queue[0]].playing = true;
				queue.RemoveAt(0);
			}
		}

		internal override void Cloned()
		{
			states = states.Values.ToDictionary(s => s.name, s => new AnimationState { name = s.name, length = s.length, speed = s.speed, wrapMode = s.wrapMode });
			queue = new List<string>();
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		float played;

		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;

		public void Play()
		{
			isPlaying = clip != null;
			played = 0f;
		}

		public void Stop() => isPlaying = false;

		internal override void Awoken()
		{
			if (playOnAwake && enabled) Play();
		}

		internal override void Tick(float dt)
		{
			if (isPlaying && (clip == null || (!loop && (played += Time.unscaledDeltaTime) >= clip.length))) isPlaying = false;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}
}
