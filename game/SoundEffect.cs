using UnityEngine;

/// <summary>
/// Plays the menu sounds. Each member's spelling is the clip name under Audio/Effects/.
/// </summary>
public class SoundEffect : MonoBehaviour
{
	public enum MenuSoundEffects { ButtonSelect, Cancel, NoCash, OverlayClosed, OverlayOpenned, PopUp,
									ShadowPowerFill, StashItemSelect, StashLoad, Unlock, UnlockCharacter,
									AttributeUp, AttributeDown };

	public void PlaySoundEffect(MenuSoundEffects e)
	{
		PlayClip(e.ToString());
	}

	/// <summary>
	/// Plays the clip on the scene's AudioSourcePool, as AudioManager does with the clips it loads.
	/// </summary>
	public static void PlayClip(string clipName)
	{
		AudioSourcePool.PlayClip(ResourceLoader.Load("Audio/Effects/" + clipName) as AudioClip, false, 1f, 1f);
	}
}
