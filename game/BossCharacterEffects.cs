/*
 * Plays boss particle effects chosen by enum and spawns a blood splat above the character when it
 * is hit.
 */
using UnityEngine;

public class BossCharacterEffects : MonoBehaviour
{
	public GameObject[] effects;
	
	enum Effects 					{ BloodLeft, BloodRight, GroundRockHit, Ripple, Rocks, ShockWave, Spark, StompHit, SpinLeft, SpinRight, SlashLeft1, SlashRight1, SlashLeft2, SlashRight2, SlashLeft3, SlashRight3, SlashLeft4, SlashRight4, SlashClawLeft1, SlashClawRight1, SmokePuff, ElectricGround, ElectricMesh, ElectricBolt, ElectricBall};
	
	
	/// <summary>
	/// The enum value is used as the array index, so the effects array must follow the enum order.
	/// Values past the array's end are ignored.
	/// </summary>
	private void PlayEffect(Effects e) 
	{
		if ((int)e < effects.Length) 
		{
			effects[(int)e].GetComponent<ParticleSystem>().Play();
		}	
	}
	
	private void ChacracterGetsHit() 
	{
		// The splat is placed 4 units above the character's position.
		var bloodPosition				= new Vector3(gameObject.transform.position.x,
													gameObject.transform.position.y+4f, 
													gameObject.transform.position.z);
		Instantiate(ResourceLoader.Load("BossEffect/BloodSplatEffectSmaller"), bloodPosition, gameObject.transform.rotation);
	}
}
