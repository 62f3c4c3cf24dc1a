/*
 * Throws single spinning shurikens toward a target point, drawing from a pool of ten. Start loads
 * the heavy or light model according to the inventory, tints the trails with the player colour and
 * hides every shuriken. Fire takes the first idle shuriken, launches it from above the player and
 * returns its flight time. FixedUpdate moves and spins the active ones until their deadline
 * passes, then hides them and frees them for reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShurikenThrown : MonoBehaviour
{
	/// <summary>
	/// Units per second; Fire also uses it to turn distance into flight time.
	/// </summary>
	private float shurikenVelocity = 100;
	private Vector3 rotationVelocity;
	
	int numShurikens = 10;
	private GameObject[] shurikens;
	TrailRenderer[] trails;
	MeshRenderer[] renderers;
	Transform[] transforms;

	/// <summary>
	/// The shuriken values.  A Dictionary full of ShurikenValues, which hold the determinings for 
	/// positioning, moving, rotating, etc for each shuriken.
	/// </summary>
	private Dictionary<int, ShurikenValues> shurikenValues;
	
	string shurikenModel = string.Empty;
	float shuriScale = .5f;

	Vector3 heightOffset;
	Vector3 scaleVector;

	private class ShurikenValues
	{
		public Vector3 direction = Vector3.zero;
		public float timeToLive = 0.0f;
		public bool active = false;
	}
	
	void Start()
	{
		shurikens = new GameObject[numShurikens];
		trails = new TrailRenderer[numShurikens];
		renderers = new MeshRenderer[numShurikens];
		transforms = new Transform[numShurikens];
		
		shurikenValues = new Dictionary<int, ShurikenValues>();
		
		if (PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_HEAVY_SHURIKEN].count > 0)
		{
			shuriScale = .3f;
			shurikenModel = "Effects/HeavyShuriken";
		}
		else
		{
			shuriScale = .5f;
			shurikenModel = "Effects/LightShuriken";
		}
		
		for (int i=0; i<numShurikens; i++)
		{
			GameObject shuriken = (GameObject)Instantiate(ResourceLoader.Load(shurikenModel));
			shuriken.transform.parent = transform;
			shuriken.transform.position = transform.position;
			
			TrailRenderer trail = shuriken.GetComponentInChildren<TrailRenderer>();
			trail.renderer.material.SetColor("_EmisColor", StandardGameplayObjects.player.GetComponent<PlayerControl>().GetColor());
			trails[i] = trail;
			
			shurikens[i] = shuriken;
			renderers[i] = shuriken.GetComponent<MeshRenderer>();
			transforms[i] = shuriken.transform;
			
			shurikenValues.Add(i, new ShurikenValues());
			
		}

		for (int i=0; i<numShurikens; i++)
		{
			renderers[i].enabled = false;
			trails[i].time = 0;
		}

		heightOffset = new Vector3(0, 2.0f, 0);
		scaleVector = new Vector3(shuriScale,shuriScale,shuriScale);
		// 1800 degrees per second about Y, five turns a second.
		rotationVelocity = new Vector3(0, 1800, 0);
	}
	
	void FixedUpdate()
	{
		for (int i=0; i<numShurikens; i++)
		{
			if (shurikenValues[i].active)
			{
				transforms[i].localPosition += 
					Time.deltaTime * shurikenVelocity * shurikenValues[i].direction;

				transforms[i].Rotate(Time.deltaTime * rotationVelocity);
				
				// timeToLive holds an absolute Time.time deadline, and this check follows the
				// move, so each throw takes at least one step.
				if (shurikenValues[i].timeToLive <= Time.time)
				{
					renderers[i].enabled = false;
					trails[i].time = 0;
					shurikenValues[i].active = false;
				}
			}
		}
	}
	
	public float Fire(Vector3 target)
	{
		for (int i=0; i<numShurikens; i++)
		{
			if (!shurikenValues[i].active)
			{
				renderers[i].enabled = true;
					trails[i].time = .3f;
				
				// positioning
				transforms[i].position = StandardGameplayObjects.playerPhysicsBody.position + heightOffset;

				transforms[i].localScale = scaleVector;

				// Direction and distance are measured from the body position, not from the raised
				// launch point, so the path runs parallel to the body-to-target line, two units
				// higher.
				shurikenValues[i].direction = Vector3.Normalize(target - 
				                                                      StandardGameplayObjects.playerPhysicsBody.position);

				float distance = Vector3.Distance(target, StandardGameplayObjects.playerPhysicsBody.position);
				// Flight time in seconds: a target 25 units away gives 25 / 100 = 0.25 s, which is
				// returned to the caller.
				float timeToLive = (distance / shurikenVelocity);
				shurikenValues[i].timeToLive = timeToLive + Time.time;
				shurikenValues[i].active = true;
			
				
				return timeToLive;
			}
		}
		// Zero means all ten shurikens are in flight and nothing was thrown.
		return 0;
	}
}
