/*
 * Plays main-character effects by enum index into the effects array. MenuRise drives a sprite
 * sheet, and every other effect drives a particle system.
 */
using UnityEngine;

public class MainCharacterEffects : MonoBehaviour 
{
	public GameObject[] 			effects;
	
	enum Effects {SpinLeft1, SpinRight1, SlashLeft1, SlashRight1, SlashLeft2, SlashRight2, SlashLeft3, SlashRight3, GetHit, MenuRise, Burst};
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	private void PlayEffect(Effects e) 
	{
		if ((int)e < effects.Length) 
		{
			if(e == Effects.MenuRise)
			{
				effects[(int)e].GetComponent<HTSpriteSheet>().Play();
			}
			else
			{
				effects[(int)e].GetComponent<ParticleSystem>().Play();
			}
		}	
	}
}
