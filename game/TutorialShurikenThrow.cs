/*
 * Keeps a pool of ten small shurikens that fly from the player toward a target. Fire claims the
 * first inactive one, sets its straight-line direction and expiry time, and returns the flight
 * time. FixedUpdate moves and spins each active one until that time passes, then hides it for
 * reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialShurikenThrow : MonoBehaviour
{
    class ShurikenValues
    {
        public float timeToLive;
		public bool active;
        public Vector3 direction = Vector3.zero;
    }

    private int numShurikens = 10;
    /// <summary>
    /// Units per second, so a target 20 units away is reached in 0.2 s.
    /// </summary>
    private float shurikenVelocity = 100.0f;
	private float shuriScale = 0.5f;

	private GameObject[] shurikens;
	private TrailRenderer[] trails;
	private MeshRenderer[] renderers;
	private Transform[] transforms;
    private Dictionary<int, ShurikenValues> shurikenValues;

	private Vector3 rotationVelocity;

	private Vector3 heightOffset;
	private Vector3 scaleVector;

	private Transform playerBody;

	// Use this for initialization
	void Start ()
	{
		shurikens = new GameObject[numShurikens];
		trails = new TrailRenderer[numShurikens];
		renderers = new MeshRenderer[numShurikens];
		transforms = new Transform[numShurikens];
        shurikenValues = new Dictionary<int, ShurikenValues>();
		
        for (int i = 0; i < numShurikens; ++i)
        {
			var shuriken = (GameObject)Instantiate(ResourceLoader.Load("Effects/LightShuriken"));
			shuriken.transform.parent = transform;
			shuriken.transform.position = transform.position;

			TrailRenderer trail = shuriken.GetComponentInChildren<TrailRenderer>();
			trail.renderer.material.SetColor("_EmisColor", Color.blue);

			trails[i] = trail;
			shurikens[i] = shuriken;
			renderers[i] = shuriken.GetComponent<MeshRenderer>();
			transforms[i] = shuriken.transform;
            shurikenValues.Add(i, new ShurikenValues());
		}

        for (int i = 0; i < numShurikens; ++i)
        {
			renderers[i].enabled = false;
			trails[i].time = 0.0f;
        }
		
		heightOffset = new Vector3(0.0f, 2.0f, 0.0f);
		scaleVector = new Vector3(shuriScale, shuriScale, shuriScale);
		// 1800 degrees per second about the vertical axis is five turns a second.
		rotationVelocity = new Vector3(0.0f, 1800.0f, 0.0f);
		playerBody = GameObject.Find("Player/PhysicsBody").transform;
	}

	private void FixedUpdate ()
	{
        for (int i = 0; i < numShurikens; ++i)
        {
            if (shurikenValues[i].active)
            {
				transforms[i].localPosition += Time.deltaTime * shurikenVelocity * shurikenValues[i].direction;
				transforms[i].Rotate(Time.deltaTime * rotationVelocity);

				// Expiry is in Time.time, so the shuriken vanishes when its computed flight time
				// has elapsed.
				if (shurikenValues[i].timeToLive <= Time.time)
				{
					renderers[i].enabled = false;
					trails[i].time = 0.0f;

                    shurikenValues[i].active = false;
				}

            }
        }
	}

	public float Fire (Vector3 target)
	{
        // Takes the first free slot; when all ten are in flight it launches nothing and returns 0,
        // so the caller's damage arrives without delay.
        for (int i = 0; i < numShurikens; ++i)
        {
            if (!shurikenValues[i].active)
            {
				//Mesh appearance
				renderers[i].enabled = true;

				trails[i].time = 0.3f;
				
                transforms[i].position = playerBody.position + heightOffset;

                transforms[i].localScale = scaleVector;

                // Direction and distance are measured from the body's position, while the shuriken
                // itself starts 2 units higher.
                shurikenValues[i].direction = Vector3.Normalize(target - playerBody.position);

                float timeOfFlight = Vector3.Distance(target, playerBody.position) / shurikenVelocity;
                shurikenValues[i].timeToLive = timeOfFlight + Time.time;

                shurikenValues[i].active = true;
				 
				return timeOfFlight;
            }
        }
		
		return 0.0f;
	}
}
