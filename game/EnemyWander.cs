/*
 * Moves a standalone wanderer on a NavMeshAgent around wanderPoint and switches to chasing the
 * player's physics body once it is in range, inside the view cone and in line of sight. Update
 * does nothing while no camera renders the enemy or while it is dead. Die freezes the enemy, and
 * the Reset coroutine revives it after 10 seconds. Debug rays in the Scene view show the vision
 * cone.
 */
using UnityEngine;
using System.Collections;

public class EnemyWander : MonoBehaviour
{
	public enum EnemyState 
	{
		Alive, Dead
	}
	
	public Transform target;
	public float range = 25;
	public float angle = 60;
	public float wanderDist = 70;
	
	float visionRange;
	float visionAngle;
	
	Vector3 wayPoint;
	Vector3 wanderPoint;
	
	bool chasing;
	NavMeshAgent nvAgent;
	
	Renderer myRenderer;
	
	[HideInInspector]
	public EnemyState enemyState;

	void Awake()
	{
		myRenderer = GetComponentInChildren<Renderer>();
		animation["Walk"].wrapMode = WrapMode.Loop;
	}
	
	void Start ()
	{
		target = StandardGameplayObjects.playerPhysicsBody;
		nvAgent = GetComponent<NavMeshAgent>();
		// Squaring once lets inRange compare squared distances, so range 25 gives 625; halving the
		// angle gives the cone's half-width, so 60 becomes 30 degrees.
		visionRange = range * range;
		visionAngle = angle/2;
		
		wanderPoint = transform.position;
		chasing = false;
		GetDest();
		
		enemyState = EnemyState.Alive;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!myRenderer.isVisible) return;
		
		if(enemyState == EnemyState.Dead) return;
		
		if(!chasing)
		{
			if(!nvAgent.hasPath || nvAgent.velocity.sqrMagnitude <= 0f)
			{
				GetDest();
			}
			
			// A waypoint counts as reached within 3 units of full 3D distance.
			if((transform.position - wayPoint).magnitude < 3)
			{
				GetDest();
			}
		}
		
		if(inVision())
		{
			// The path is rebuilt only when the target is more than about 1.73 units from the
			// current destination.
			if(Vector3.SqrMagnitude(nvAgent.destination - target.position) > 3)
			{
				chasing = true;
				nvAgent.destination = target.position;
			}
		}
		else 
		{
			if(chasing)
			{
				wayPoint = target.position;
				wanderPoint = target.position;
			}
			chasing = false;
		}
		
		
		//The vision ray
		Vector3 visionRay = transform.TransformDirection(Vector3.forward) * Mathf.Sqrt(visionRange);
		// The vision ray is range long, and the cone edges start 2 units behind the enemy,
		// matching the apex used by inAngle.
		Debug.DrawRay(transform.position, visionRay, chasing ? Color.yellow : Color.green);
		
		Quaternion leftRayRot = Quaternion.AngleAxis(-visionAngle, Vector3.up);
		Quaternion rightRayRot = Quaternion.AngleAxis(visionAngle, Vector3.up);
		
		Vector3 leftRayDir = leftRayRot * visionRay;
		Vector3 rightRayDir = rightRayRot * visionRay;
		
		Debug.DrawRay(transform.position - transform.forward*2, leftRayDir, Color.red);
		Debug.DrawRay(transform.position - transform.forward*2, rightRayDir, Color.red);
		
	}
	
	void GetDest()
	{
		wayPoint = (Random.insideUnitSphere*wanderDist) + wanderPoint;
		// Waypoint height is fixed at 1.
		wayPoint.y = 1;
		
		nvAgent.destination = wayPoint;
	}
	
	bool inRange()
	{
		Vector3 dist = target.position;
		// Matching the heights makes the range test horizontal.
		dist.y = transform.position.y;
		
		return (dist - transform.position).sqrMagnitude <= visionRange;
	}
	
	bool inAngle()
	{
		Vector3 targetDir = target.position - (transform.position - (transform.forward * 2));
		targetDir.y = transform.forward.y;
		Vector3 forw =transform.forward;
		
		float ang =  Vector3.Angle(targetDir, forw);
		
		return ang <= visionAngle;
	}
	
	bool inVision()
	{
		if(!inRange()) return false;
		if(!inAngle()) return false;
		
		//Make positions relative to the model position, so it doesn't ignore the player when CCT is in a hole
		Vector3 target = this.target.position + (new Vector3(0,this.target.GetComponent<NavMeshAgent>().height,0));
		Vector3 position = transform.position + (new Vector3(0,nvAgent.height,0));
		
		Vector3 dir = target - position;
		
		RaycastHit hit;
		// Line of sight is cast from agent height toward the target raised by its own agent
		// height, ignoring the enemy layer, and counts only when the first hit has the target's
		// name.
		if(Physics.Raycast(position, dir, out hit, Mathf.Infinity, ~StandardGameplayObjects.enemyLayerMask) 
			 && hit.collider.name == this.target.transform.name) 
		{
			return true;
		}

		return false;
	}
	
	public void Die()
	{
		enemyState = EnemyState.Dead;
		nvAgent.ResetPath();
		// Freezing all rigidbody motion holds the body in place through the 10-second wait.
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		
		StartCoroutine("Reset");
	}
	
	IEnumerator Reset()
	{
		yield return new WaitForSeconds(10);
		
		enemyState = EnemyState.Alive;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		animation.CrossFade("Walk");
	}
}
