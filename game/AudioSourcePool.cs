using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pool state is static, so only the AudioSourcePool that woke last owns the sources; its Awake
/// must run before any static call.
/// </summary>
public class AudioSourcePool : MonoBehaviour {

	private readonly int DEFAULT_POOL_SIZE = 30;
	private static List<AudioSource> sources;
	private static List<string> sourceClipNames;
	private static GameObject container;
	private static bool mute;
	
	/// <summary>
	/// Create the audio source pool, initialize notification listeners
	/// and create a container to store the audiosource in the hierarchy.
	/// </summary>
	void Awake() {
		// create a container to store and hold the AudioSources
		container = new GameObject();
		container.name = "AudioSources";
		
		// allocate memory space for the audiosources to store
		sources = new List<AudioSource>(DEFAULT_POOL_SIZE);
		sourceClipNames = new List<string>(DEFAULT_POOL_SIZE);
		
		// New sources start muted when the sfx setting is off, so the pool matches settings from
		// the first play.
		mute = !Settings.GetInstance().sfxVolume;
		
		// Pre-creates 30 sources on one container; the name list stays index-aligned with the
		// source list.
		for (int i = 0; i < DEFAULT_POOL_SIZE; i++) {
			sources.Add(CreateNewSource(mute));
			sourceClipNames.Add(string.Empty);
		}
	}

	
	/// <summary>
	/// Creates a new empty source with the mute feature.
	/// </summary>
	/// <returns>
	/// The source.
	/// </returns>
	/// <param name='mute'>
	/// Mute.
	/// </param>
	private static AudioSource CreateNewSource(bool mute) {
		return CreateNewSource(null, false, false, 1f, mute);
	}

	private static AudioSource CreateNewSource(AudioClip clip, bool loop, bool playAwake, float volume, bool mute) {
		AudioSource source = container.AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = loop;
		source.playOnAwake = playAwake;
		source.volume = volume;
		source.mute = mute;
		
		return source;
	}

	/// <summary>
	/// Gets the source.
	/// </summary>
	/// <returns>
	/// The index of the source.
	/// </returns>
	private static int GetSource() {
		// Find an available audio source
		for (int i = 0; i < sources.Count; i++) {
			// A source counts as free once it stops playing, so a looping clip holds its source
			// until stopped.
			if (!sources[i].isPlaying) {
				return i;
			}
		}
		
		// If cannot find any available sources, create a new one
		AudioSource newSource = CreateNewSource(mute);
		// The pool only grows; both lists are appended together to keep indices aligned.
		sources.Add(newSource);
		sourceClipNames.Add(string.Empty);
		
		return sources.Count - 1;
	}

	/// <summary>
	/// Plays the clip.
	/// </summary>
	/// <returns>
	/// The clip length.
	/// </returns>
	/// <param name='clip'>
	/// Clip.
	/// </param>
	/// <param name='loop'>
	/// Loop.
	/// </param>
	/// <param name='volume'>
	/// Volume.
	/// </param>
	/// <param name='pitch'>
	/// Pitch.
	/// </param>
	public static float PlayClip(AudioClip clip, bool loop, float volume, float pitch) {
		// get an available source
		int index = GetSource();
		
		// set the source attributes
		sources[index].clip = clip;
		// Play is called before loop, pitch and volume are set, so these apply to a clip already
		// started.
		sources[index].Play();
		sources[index].loop = loop;
		sources[index].pitch = pitch;
		sources[index].volume = volume;
		
		// store the clip name
		sourceClipNames[index] = clip.name;
		
		return clip.length;
	}
	
	/// <summary>
	/// Stops the clip.
	/// </summary>
	/// <param name='clipname'>
	/// Clipname.
	/// </param>
	public static void StopClip(string clipname) {
		for (int i = 0; i < sourceClipNames.Count; i++) {
			if (sourceClipNames[i].CompareTo(clipname) == 0) {
				sources[i].Stop();
			}
		}
	}
	
	/// <summary>
	/// Mute all audio sources in the pool.
	/// </summary>
	public static void Mute() {
		mute = true;
		foreach (AudioSource source in sources) {
			source.mute = true;
		}
	}

	/// <summary>
	/// Unmute all audio sources in the pool.
	/// </summary>
	public static void Unmute() {
		mute = false;
		foreach (AudioSource source in sources) {
			source.mute = false;
		}
	}

	/// <summary>
	/// Sets the volume of all audio sources in the pool.
	/// </summary>
	/// <param name='volume'>
	/// Volume between 0f and 1f.
	/// </param>
	public static void SetVolume(float volume) {
		foreach (AudioSource source in sources) {
			// Volume is clamped to 0..1 per source, so out-of-range input is never passed through.
			source.volume = Mathf.Clamp(volume, 0f, 1f);
		}
	}

}
