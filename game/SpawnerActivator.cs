/*
 * Keeps enemy spawners switched on only while they sit in a band just outside the camera view,
 * near this object. Start disables every object tagged Spawner. Then, every cooldownCheck seconds,
 * Update turns off the spawners found on the previous sweep and gathers spawner-layer colliders
 * within collidersToCheckRadius. It re-enables only those whose viewport position falls in the
 * band.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnerActivator : MonoBehaviour 
{
	/// <summary>
	/// The colliders to check.  Gets refreshed every so often.
	/// </summary> 
	Collider[] collidersToCheck;
	List<Collider> spawners;
	
	/// <summary>
	/// The cooldown limit.
	/// </summary>
	public float cooldownCheck = .1f;
	float timer;
	
	public float collidersToCheckRadius = 77;
	
	Vector2 outerBoundsMax;
	Vector2 innerBoundsMax;
	Vector2 outerBoundsMin;
	Vector2 innerBoundsMin;
	
	// Use this for initialization
	void Start() 
	{
		timer = 0;
		spawners = new List<Collider>();
		collidersToCheck = new Collider[0];
		
		// disable every spawner
		GameObject[] allSpawners = GameObject.FindGameObjectsWithTag("Spawner");
		foreach (GameObject s in allSpawners)
		{
			s.GetComponent<SpawnerControl>().enabled = false;
		}
	}

	// Update is called once per frame
	void Update() 
	{
		timer -= Time.deltaTime;
		if (timer <= 0)
		{
			// Disabling the previous sweep first means a spawner that has left the radius or the
			// band stays off.
			foreach (Collider c in spawners)
			{
				c.GetComponent<SpawnerControl>().enabled = false;
			}
			spawners.Clear();
			
			collidersToCheck = Physics.OverlapSphere(transform.position, collidersToCheckRadius, 
				StandardGameplayObjects.spawnerLayerMask);
			spawners.AddRange(collidersToCheck);
			
			foreach (Collider collider in collidersToCheck)
			{
				Vector3 v = StandardGameplayObjects.mainCamera.WorldToViewportPoint(collider.transform.position);
				// The left and right bands span x from -0.2 to -0.05 and from 1.05 to 1.2; the
				// bottom and top bands span y from -0.2 to -0.05 and from 1.05 to 1.1. For
				// example, (1.1, 0.5) is enabled, while the on-screen point (0.5, 0.5) stays off.
				if ((v.x > -.2f
					&& v.x < -.05f
					&& v.y < 1.1f
					&& v.y > -.2f)
						|| (v.x > 1.05f
						&& v.x < 1.2f
						&& v.y < 1.1f
						&& v.y > -.2f)
						|| (v.y > -.2f
						&& v.y < -.05f
						&& v.x < 1.2f
						&& v.x > -.2f)
						|| (v.y > 1.05f
						&& v.y < 1.1f
						&& v.x < 1.2f
						&& v.x > -.2f))
				{
					collider.GetComponent<SpawnerControl>().enabled = true;
				}
			}
			
			timer = cooldownCheck;
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, collidersToCheckRadius);
	}
}
