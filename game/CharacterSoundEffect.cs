using UnityEngine;

/// <summary>
/// Plays the hideout's ninja voices. Each member's spelling is the clip name under Audio/Effects/.
/// </summary>
public class CharacterSoundEffect : MonoBehaviour
{
	public enum CharacterSoundEffects { Ryu, Aki, Mae, Jin, Kage, Sato, Keiko, Blast,
										RyuUnlock, MaeUnlock, AkiUnlock, JinUnlock, KageUnlock };

	public void PlaySoundEffect(CharacterSoundEffects e)
	{
		SoundEffect.PlayClip(e.ToString());
	}
}
