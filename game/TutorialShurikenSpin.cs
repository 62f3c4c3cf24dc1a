/*
 * Plays a radial burst of ten kunai around the player for the special. Start builds a hidden pool
 * under this object, and Fire places the pool at the player, aims the kunai evenly around a circle
 * and starts the run. FixedUpdate then moves and shrinks them until half a second has passed. At
 * the 0.5 s mark both FixedUpdate and the DisableMesh coroutine hide the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialShurikenSpin : MonoBehaviour
{
    class ShurikenValues
    {
		public float moveVelocity;
		public Vector3 direction = Vector3.zero;
    }

	private float angleOffset;

    private int numShurikens = 10;
	private float shuriScale = 1.0f;

	private GameObject[] shurikens;
	private TrailRenderer[] trails;
	private MeshRenderer[] renderers;
	private Transform[] transforms;
    private Dictionary<int, ShurikenValues> shurikenValues;

	private bool run;
	private float elapsedTime;

	private Transform thisTransform;

	private Vector3 scaleSpeed;
	private Vector3 heightOffset;
	private Vector3 scaleVector;

	private Transform playerPhysicsBody;

    private readonly float CIRCLE = 360.0f;

	void Start ()
	{
		thisTransform = transform;

		run = false;

		shurikens = new GameObject[numShurikens];
		trails = new TrailRenderer[numShurikens];
		renderers = new MeshRenderer[numShurikens];
		transforms = new Transform[numShurikens];

        shurikenValues = new Dictionary<int, ShurikenValues>();
        for (int i = 0; i < numShurikens; ++i)
        {
			var shuriken = (GameObject)Instantiate(ResourceLoader.Load("Effects/LightKunai"));
			shuriken.transform.parent = thisTransform;
            shuriken.transform.position = thisTransform.position;

            TrailRenderer trail = shuriken.GetComponentInChildren<TrailRenderer>();
			trail.renderer.material.SetColor("_EmisColor", Color.blue);

			trails[i] = trail;
			shurikens[i] = shuriken;
			renderers[i] = shuriken.GetComponent<MeshRenderer>();
			transforms[i] = shuriken.transform;
            shurikenValues.Add(i, new ShurikenValues());
        }

		// Even spacing: 360 / 10 puts the kunai 36 degrees apart.
		angleOffset = CIRCLE / numShurikens;

        for (int i = 0; i < numShurikens; ++i)
        {
			renderers[i].enabled = false;
			trails[i].time = 0.0f;
        }

        scaleSpeed = new Vector3(-2.0f, -2.0f, -2.0f);
		heightOffset = new Vector3(0.0f, 2.0f, 0.0f);

		scaleVector = new Vector3(shuriScale, shuriScale, shuriScale);
        playerPhysicsBody = GameObject.Find("Player/PhysicsBody").transform;
	}

	private void FixedUpdate ()
	{        
		if (run)
		{
            for (int i = 0; i < numShurikens; ++i)
            {
				// For the first 0.35 s each kunai moves outward; during the last 0.15 s it only
				// shrinks, at 2 per second, from a scale of 1.0 to about 0.7.
				if (elapsedTime < 0.35f)
				{
					transforms[i].localPosition += Time.deltaTime * shurikenValues[i].moveVelocity * shurikenValues[i].direction;
				}

				if (elapsedTime >= 0.35f)
				{
					transforms[i].localScale += Time.deltaTime * scaleSpeed;
				}
            }
			
			if (elapsedTime >= 0.5f)
			{
				run = false;
				DisableShurikens();
			}	
			
			elapsedTime += Time.deltaTime;
		}
	}

	private IEnumerator DisableMesh ()
	{
		yield return new WaitForSeconds(0.5f);

		DisableShurikens();
	}

	private void DisableShurikens ()
	{
		for (int i = 0; i < numShurikens; ++i)
		{
			renderers[i].enabled = false;
			trails[i].time = 0.0f;
		}
	}

	public void Fire (float radius)
	{
		thisTransform.position = playerPhysicsBody.position + heightOffset;

		run = true;
		elapsedTime = 0.0f;

        for (int i = 0; i < numShurikens; ++i)
        {
			//Mesh appearance
			renderers[i].enabled = true;

			transforms[i].position = thisTransform.position;

			// Kunai i gets a yaw of 36·i degrees plus a random offset between -4.375 and 13.125
			// degrees.
			transforms[i].rotation = Quaternion.Euler(0.0f, angleOffset * i + (Random.value - 0.25f) * 17.5f, 0.0f);
			transforms[i].localScale = scaleVector;

			trails[i].time = 0.3f;

			shurikenValues[i].direction = transforms[i].forward;
            // The speed is the radius over 0.3 to 0.35 s, so in 0.35 s of travel a kunai covers
            // about one to 1.17 radii; with radius 10 the speed is 28.6 to 33.3.
            shurikenValues[i].moveVelocity = radius / (0.3f + Random.value * 0.05f);

			// Turned after the direction is stored, so the mesh's yaw is 90 degrees off while it
			// still flies along its earlier forward.
			transforms[i].Rotate(0.0f, -90.0f, 0.0f);
        }
		StartCoroutine(DisableMesh());
	}
}
