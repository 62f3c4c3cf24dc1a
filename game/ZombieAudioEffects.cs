/*
 * Plays zombie sound effects, using each enum name as the audio key.
 */
using UnityEngine;

public class ZombieAudioEffects : MonoBehaviour {

	private enum SoundEffects
	{
		ZOMBIEDEATH,
		ZOMBIEEATING,
		ZOMBIEEATING2,
		ZOMBIEEATING3,
		ZOMBIEFASTDASH1,
		ZOMBIEIMPACT,
		ZOMBIEIMPACT1,
		ZOMBIEKABUKIZ,
		ZOMBIESOUNDS1,
		ZOMBIESOUNDS2,
		ZOMBIESOUNDS3,
		ZOMBIESOUNDS5,
		ZOMBIESOUNDSBG,
		ZOMBIESOUNDSBG2,
		ZOMBIESOUNDSBG3,
		ZOMBIESOUNDSBG4
	};

	/// <summary>
	/// The second argument is randomized between 0.5 and 1.5.
	/// </summary>
	void PlaySoundEffect(SoundEffects effect)
	{
		// add random elements to the zombie sound for more believable effect
		AudioManager.Instance.PlayAudio(effect.ToString(),
		                                1.0f + Random.Range(-0.5f, 0.5f));
	}
}
