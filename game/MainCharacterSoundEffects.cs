/*
 * Plays character, weapon and footstep sounds by passing an enum member's name to AudioManager as
 * the clip key.
 */
using UnityEngine;

public class MainCharacterSoundEffects : MonoBehaviour 
{		
	/// <summary>
	/// Each member's exact spelling is the lookup key, so renaming a member, including spellings
	/// such as KAGEATACK1, changes which sound is requested.
	/// </summary>
	enum SoundEffects {AKIATTACK1, AKIATTACK2, AKIATTACK3, AKIATTACK4, AKIATTACK5, AKIOUCH, AKIOUCH2, 
						AKISPECIALATTACK, JINATTACK1, JINATTACK2, JINATTACK3, JINATTACK4,JINATTACK5, JINOUCH, JINOUCH2, JINSPECIALATTACK,
						KAGEATACK1, KAGEATACK2, KAGEATACK3, KAGEATACK4,KAGEATACK5, KAGEOUCH, KAGEOUCH2, KAGESPECIALATTACK,
						MAEATTACK1, MAEATTACK2, MAEATTACK3, MAEATTACK4, MAEATTACK5, MAEOUCH, MAEOUCH2, MAESPECIALATTACK,
						RYUATTACK1, RYUATTACK2, RYUATTACK3, RYUATTACK4, RYUATTACK5, RYUOUCH, RYUOUCH2, RYUSPECIALATTCK,
						SPECIAL_ATTACK,
						AKI_DEATH, RYU_DEATH, MAE_DEATH, JIN_DEATH, KAGE_DEATH, 
						SATO_DEATH, SATOATTACK1, SATOATTACK2, SATOATTACK3, SATOATTACK4, SATOATTACK5,
						SATOFLINCH1, SATOFLINCH2, SATOSHURIKEN, SATOSPECIALATTACK,
						KEIKOATTACK1, KEIKOATTACK2, KEIKOATTACK3, KEIKOATTACK4, KEIKOATTACK5,
						KEIKOFLINCH1, KEIKOFLINCH2, KEIKOSHURIKEN, KEIKOSPECIALATTACK,
					KEIKO_DEATH};
	
	enum SoundEffects2 	{ Attack1, Attack2, Attack3, Attack4, Attack5, GetHit, Shuriken, Special,
							GetHit2};
	
	enum WeaponSoundEffects {AKIWHOOSH1, AKIWHOOSH2, AKIWHOOSH3,
								MAE_WOOSH1, MAE_WOOSH2, MAE_WOOSH3,
								RYU_JIN_KAGE_HOOSH_1, RYU_JIN_KAGE_WHOOSH_2, RYU_JIN_KAGE_WHOOSH_3};
	
	enum WeaponSoundEffects2 				{ Swoosh1, Swoosh2, Swoosh3, SpinSwoosh, FlurrySwoosh};
	
	enum FootSteps {FOOT_ARMOUR_L, FOOT_ARMOUR_R, FOOT_HEAVY_L, FOOT_HEAVY_R, 
					FOOT_LIGHT_L, FOOT_LIGHT_R, FOOT_MED_L, FOOT_MED_R};	

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// ToString on the enum gives the member name, for example "RYUATTACK1", and that name is
	/// passed to PlayAudio.
	/// </summary>
	private void PlaySoundEffect(SoundEffects e) 
	{
		AudioManager.Instance.PlayAudio(e.ToString());
	}
	
	private void PlayWeaponSoundEffect(WeaponSoundEffects e) 
	{
		AudioManager.Instance.PlayAudio(e.ToString());
	}
	
	private void PlayFootStepSoundEffect(FootSteps f) 
	{
		// Unlike the other two play methods, footsteps pass 0.25f as a second argument to
		// PlayAudio.
		AudioManager.Instance.PlayAudio(f.ToString(), 0.25f);
	}
}
