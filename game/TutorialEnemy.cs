/*
 * Runs one tutorial zombie as a small state machine. Tutorial drives it through MoveTo, Feed and
 * Attack, TakeDamage lowers its health, and Update turns health at or below zero into the Dead
 * state. Death plays a random animation and splatter once, then Despawn removes the zombie after
 * about six seconds.
 */
using UnityEngine;
using System.Collections;

public class TutorialEnemy : MonoBehaviour
{
	class Attributes
	{
		public enum State
		{
			Idle,
			Moving,
			Dead,
			Feed,
			Attacking,
		}
		public State state;
		/// <summary>
		/// Starts at 1, so any single TakeDamage of 1 or more kills.
		/// </summary>
		public float health = 1.0f;
	}

	/// <summary>
	/// Static, so all enemies share one chase target; each Start reassigns it to the same player
	/// body.
	/// </summary>
	static Transform target;
	Attributes attributes;
	GameObject physicsBody;
	GameObject enemyModel;
	NavMeshAgent nvAgent;
	GameObject deathEffect;
	GameObject bloodPuddle;
	Transform neckPos;
	GameObject touchCollider;
	readonly string ZOMBIE_NECK = "Neck";

	// Use this for initialization
	void Start()
	{
		physicsBody = transform.FindChild ( "PhysicsBody" ).gameObject;
		enemyModel = physicsBody.transform.FindChild ( "ModelPrefab" ).gameObject;
		nvAgent = physicsBody.GetComponent<NavMeshAgent>();
		attributes = new Attributes ( );
		// Random.Range with ints excludes the upper bound, so one of BloodSplatter0..2 is chosen.
		deathEffect = transform.FindChild ( "BloodSplatter" + Random.Range ( 0, 3 ) ).gameObject;
		neckPos = physicsBody.transform.FindInChildren(ZOMBIE_NECK);
		touchCollider = physicsBody.transform.FindChild ( "TouchCollider" ).gameObject;
		bloodPuddle = transform.FindInChildren("BloodPuddlePrefab").gameObject;
		target = GameObject.Find ( "Player/PhysicsBody" ).transform; 
	}


	void Update()
	{
		// Once Dead, Update returns early, so the Dead case below runs only on the frame health
		// first drops to zero or less, and the death plays once.
		if ( attributes.state == Attributes.State.Dead )
		{
			return;
		}

		if ( attributes.health <= 0.0f )
		{
			attributes.state = Attributes.State.Dead;
		}

		switch ( attributes.state )
		{
			case Attributes.State.Idle:
			break;

			case Attributes.State.Moving:
			{
				enemyModel.animation.CrossFade ( "Walk" );
			}
			break;

			case Attributes.State.Dead:
			{
				enemyModel.animation.Play ( "Death" + Random.Range ( 0, 3 ) );
				// The splatter is placed at the neck and moved 3 units toward the camera.
				deathEffect.transform.position = neckPos.position - Camera.mainCamera.transform.forward * 3.0f;
				deathEffect.GetComponent<HTSpriteSheet>().Play();
				StartCoroutine ( Despawn ( ) );

			}
			break;

			case Attributes.State.Feed:
			{
				enemyModel.animation.CrossFade ( "Feed" );
			}
			break;

			case Attributes.State.Attacking:
			{
				nvAgent.SetDestination ( target.position );
				// 16 is 4 squared: within 4 units on the ground plane the zombie plays its attack,
				// otherwise it walks while the agent keeps chasing.
				if ( MathHelper.XZSqrDistance ( physicsBody.transform.position, target.position ) < 16.0f )
				{
					enemyModel.animation.CrossFade ( "Attack0" );
				}
				else
				{
					enemyModel.animation.CrossFade ( "Walk" );
				}
			}
			break;
		}
	}

	/// <summary>
	/// Stops navigation and hides the body and touch collider, then plays the bleed after 1 s.
	/// After another 3 s it sinks the model 3 units over 2 s, then deactivates the whole enemy.
	/// </summary>
	IEnumerator Despawn ( )
	{
		nvAgent.Stop();
		physicsBody.active = false;
		touchCollider.active = false;
		yield return new WaitForSeconds ( 1.0f );
		physicsBody.active = true;

		bloodPuddle.animation.Play ( "Bleed" );

		physicsBody.active = false;
		yield return new WaitForSeconds ( 3.0f );
		iTween.MoveBy ( enemyModel, iTween.Hash ( "amount" , new Vector3 ( 0.0f, -3.0f, 0.0f ) , "time" , 2 , "easetype" , iTween.EaseType.easeInOutQuad  ) );
		yield return new WaitForSeconds ( 2.0f );
		gameObject.SetActiveRecursively ( false );
	}

	public bool IsAlive()
	{
		return attributes.state != Attributes.State.Dead;
	}

	public void TakeDamage ( float damage )
	{
		attributes.health -= damage;
	}

	public GameObject PhysicsBody ( )
	{
		return physicsBody;
	}

	public void MoveTo ( Vector3 dest )
	{
		nvAgent.SetDestination( dest );
		attributes.state = Attributes.State.Moving;
	}

	public void Feed ( )
	{
		nvAgent.Stop();
		attributes.state = Attributes.State.Feed;
	}

	public void Attack()
	{
		attributes.state = Attributes.State.Attacking;
	}
}
