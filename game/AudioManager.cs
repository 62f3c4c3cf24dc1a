/*
 * Lazily created singleton facade over sound: Init loads clips through AudioAssets, and every
 * PlayAudio overload looks up a clip by name and hands it to the static AudioSourcePool, whose
 * Awake must already have run. Overloads default to no loop, volume 1 and pitch 1.
 */
using UnityEngine;

// Sample Call
// AudioManager.Instance.PlayAudio("shuriken1");
public class AudioManager {

	private static AudioManager instance = null;
	private AudioManager() {}
	
	public static AudioManager Instance {
		get {
			if (instance == null) {
				instance = new AudioManager();
			}
			return instance;
		}
	}
	
	public void Init() {
		AudioAssets.Instance.LoadAssets();
		Debug.Log("AudioManager initialized.");
	}
	
	public void UnloadAssets() {
		AudioAssets.Instance.UnloadAssets();
	}
	
	public float PlayAudio(string filename) {
		return PlayAudio(filename, false, 1f, 1f);
	}
	
	public float PlayAudio(string filename, bool loop) {
		return PlayAudio(filename, loop, 1f, 1f);
	}
	
	public float PlayAudio(string filename, float volume) {
		return PlayAudio(filename, false, volume, 1f);
	}
	
	public float PlayAudio(string filename, float volume, float pitch) {
		return PlayAudio(filename, false, volume, pitch);
	}
	
	// Play the given audioclip.
	// Return the length of the given audioclip.
	public float PlayAudio(string filename, bool loop, float volume, float pitch) {
		// play the audioclip, and return the length of the audioclip.
		return AudioSourcePool.PlayClip(AudioAssets.Instance.GetClip(filename), loop, volume, pitch);
	}

	public void Mute() {
		AudioSourcePool.Mute();
	}
	
	public void Unmute() {
		AudioSourcePool.Unmute();
	}
	
	public void SetVolume(float volume) {
		AudioSourcePool.SetVolume(volume);
	}

	public void StopAudio(string filename) {
		// Matches the clip.name stored at play time, so filename must equal the clip's own name;
		// every source holding that name stops.
		AudioSourcePool.StopClip(filename);
	}	
}
