/*
 * Plays a one-shot ring burst of twenty kunai that fly outward from above the player and then
 * shrink away. Start builds a fixed pool of kunai under this object, tints their trails with the
 * player colour and hides them. Fire then resets and aims every kunai and sets run. FixedUpdate
 * moves them for 0.35 s, shrinks them until 0.5 s and hides them again. Start must run before
 * Fire, because Fire relies on the arrays and offsets that Start fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class ShurikenSpin : MonoBehaviour
{
	private float angleOffset;

	private int numShurikens = 20;
	private GameObject[] shurikens;
	TrailRenderer[] trails;
	MeshRenderer[] renderers;
	Transform[] transforms;
	
	private Dictionary<int, ShurikenValues> shurikenValues;
	
	string shurikenModel = string.Empty;
	float shuriScale = 1;
	readonly float CIRCLE = 360;
	private bool run;
	private float trailWidth = .5f;

	private float elapsedTime = 0;

	private Transform thisTransform;

	
	Vector3 scaleSpeed;
	Vector3 heightOffset;
	Vector3 scaleVector;
	
	private class ShurikenValues
	{
		public Vector3 direction = Vector3.zero;
		
		public float moveVelocity;
	}
	
	void Start()
	{
		thisTransform = transform;
		run = false;
		
		shurikens = new GameObject[numShurikens];
		trails = new TrailRenderer[numShurikens];
		renderers = new MeshRenderer[numShurikens];
		transforms = new Transform[numShurikens];
		
		shurikenValues = new Dictionary<int, ShurikenValues>();
		
		if (PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_HEAVY_KUNAI].count > 0)
		{
			shurikenModel = "Effects/HeavyKunai";
		}
		else
		{
			shurikenModel = "Effects/LightKunai";
			// The light model gets a thinner trail: 0.5 / 1.5 ≈ 0.33.
			trailWidth = trailWidth / 1.5f;
		}
		
		for (int i=0; i<numShurikens; i++)
		{
			GameObject shuriken = (GameObject)Instantiate(ResourceLoader.Load(shurikenModel));
			shuriken.transform.parent = thisTransform;
			shuriken.transform.position = thisTransform.position;

			TrailRenderer trail = shuriken.GetComponentInChildren<TrailRenderer>();
			trail.renderer.material.SetColor("_EmisColor", StandardGameplayObjects.player.GetComponent<PlayerControl>().GetColor());
			trail.startWidth = trailWidth;
			trail.endWidth = trailWidth;
			trails[i] = trail;
			
			shurikens[i] = shuriken;
			renderers[i] = shuriken.GetComponent<MeshRenderer>();
			transforms[i] = shuriken.transform;
			
			shurikenValues.Add(i, new ShurikenValues());
		}

		angleOffset = CIRCLE / numShurikens;
		for (int i=0; i<numShurikens; i++)
		{
			renderers[i].enabled = false;
			// A trail time of zero keeps the trail from drawing while the kunai is hidden; Fire
			// restores it to 0.3.
			trails[i].time = 0;
		}

		heightOffset = new Vector3(0, 2.0f, 0);
		scaleVector = new Vector3(shuriScale,shuriScale,shuriScale);
		// Dividing by -0.15 gives a shrink rate that takes the scale from shuriScale to zero in
		// 0.15 s, the span between the 0.35 s and 0.5 s marks in FixedUpdate.
		scaleSpeed = scaleVector / -.15f;
	}
	
	void FixedUpdate()
	{
		if (run)
		{
			// active shurikens
			for (int i=0; i<numShurikens; i++)
			{
				if (elapsedTime < .35f)
				{
					transforms[i].localPosition += 
						Time.deltaTime * shurikenValues[i].moveVelocity * shurikenValues[i].direction;
				}
				
				// scale the thing
				if (elapsedTime >= .35f)
				{	

					transforms[i].localScale += Time.deltaTime * scaleSpeed;
				}
            }
			
			if (elapsedTime >= .5f)
			{
				run = false;
				DisableShurikens();
			}
			elapsedTime += Time.deltaTime;
		}
	}
	
	IEnumerator DisableMesh()
	{
		yield return new WaitForSeconds(.95f);
		DisableShurikens();
	}
	
	void DisableShurikens()
	{
		for (int i=0; i<numShurikens; i++)
		{
			renderers[i].enabled = false;
			trails[i].time = 0;
		}
	}

	public void Fire(float radius)
	{
		thisTransform.position = StandardGameplayObjects.playerPhysicsBody.position + heightOffset;
		
		run = true;
		elapsedTime = 0.0f;
		
		for (int i = 0; i < numShurikens; i++)
		{
			renderers[i].enabled = true;
			transforms[i].position = thisTransform.position;
			// The base angle is 18 * i, plus a jitter of (value - 0.25) * 17.5, which lies between
			// -4.375 and +13.125 degrees, so the ring is uneven and skewed one way.
			transforms[i].rotation = Quaternion.Euler(0, (angleOffset * i) + (Random.value - .25f) * 17.5f, 0);
			transforms[i].localScale = scaleVector;
			trails[i].time = .3f;
			
			shurikenValues[i].direction = transforms[i].forward;
			// The speed makes each kunai cover about the radius in the 0.35 s move window: with
			// radius 10, 9 / 0.3 = 30 units/s travels 10.5, and 9 / 0.35 ≈ 25.7 travels 9.
			shurikenValues[i].moveVelocity = radius * 0.9f / ((0.3f + Random.value * 0.05f));

			// The direction is captured before this turn, so the mesh is yawed 90 degrees without
			// changing its flight path.
			transforms[i].Rotate(0, -90, 0);
		}
	}
}
