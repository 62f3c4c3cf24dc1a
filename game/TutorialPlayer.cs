/*
 * Drives the tutorial's player character from touch input: each frame Update refreshes the HUD
 * energy bar and, unless the player is dead, recharges shurikens and specials, reads one touch,
 * steers the NavMeshAgent along the trail and picks the animation. A single touch is tested first
 * against HUD slots, then against the player (double-tap special), enemies (press and release to
 * throw) and the ground (path drawing). The flags set by AllowControl gate each of these
 * abilities. FollowTrail and Animate share the Attributes state: reaching a node of a drawn path
 * switches to Attacking, which drains attack time until StopAttack returns to Idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPlayer : MonoBehaviour
{
	/// <summary>
	/// Holds the player's fixed limits and rates (readonly) alongside the counters that change
	/// during play.
	/// </summary>
	private class Attributes
	{
		public enum State
		{
			Idle,
			Moving,
			Attacking,
			Special,
			Dead
		}
		/// <summary>
		/// Starts as Idle, the enum's first value, until input or MoveTo changes it.
		/// </summary>
		public State		state;
		public float 		health 					= 10.0f;
		public readonly float maxHealth 			= 10.0f;
		
		public readonly float specialRange 			= 10.0f;
		public float 		specialCooldownRemaining			= 0.0f;
		public readonly float specialCooldown		= 1.0f;
		/// <summary>
		/// Seconds to regain one shuriken; specialChargeRate does the same for a special, so a
		/// spent shuriken returns after 4 s and a special after 5 s.
		/// </summary>
		public readonly float shurikenChargeRate	= 4.0f;
		public readonly float specialChargeRate 	= 5.0f;
		
		/// <summary>
		/// Attack energy in seconds: drained while Attacking, refilled otherwise, clamped to
		/// maxAttackTimeRemaining in Animate, and it also caps how long a drawn path may grow.
		/// </summary>
		public float   		attackTimeRemaining 		= 5.0f;
		public readonly float maxAttackTimeRemaining 	= 5.0f;
		
		public int 			shurikenCount 			= 3;
		public readonly int maxShurikenCount 		= 3;
		public float 		shurikenChargeProgress	= 0.0f;
		
		public int 			specialCount			= 3;
		public readonly int maxSpecialCount 		= 3;
		public float 		specialChargeProgress	= 0.0f;
		
		public float 		attackDecayRate			= 1.0f;
		public float 		attackRecoveryRate		= 1.0f;
	}
	
	private Attributes 		attributes;
	
	private GameObject			playerModelPrefab;	//player character

	private GameObject			startMarker;
	private Renderer			startMarkerRenderer;
	private GameObject			endMarker;
	private Renderer			endMarkerRenderer;
	
	/// <summary>
	/// Lifts both markers 2 units above the ground point hit by the touch ray.
	/// </summary>
	private Vector3				markerOffset;
	
	private TimedTrailRenderer	trail;
	
	private Touch					currentTouch;
	private RaycastHit				hit;
	private Point					newPoint;
	
	/// <summary>
	/// Index into trail.points of the node the agent is heading for; reset to 0 along with the
	/// trail.
	/// </summary>
	private int 					currentNode;

	/// <summary>
	/// Set while the DoSpecial coroutine runs, which blocks a new path from starting.
	/// </summary>
	private bool					doingSpecial;
	
	/// <summary>
	/// True from the start of a ground path until release or StopAttack; while it is set, HUD hits
	/// are not tested, so a drag across the HUD keeps drawing.
	/// </summary>
	private bool					gamefieldTouched;
	private bool					hudTouched;
	
	private Vector2					touchStart;
	/// <summary>
	/// Largest screen distance in pixels that the touch has moved from touchStart; above 50 it
	/// counts as a drag that draws an attack path.
	/// </summary>
	private float 					touchMovedAmount;

	private HTSpriteSheet			shuriFillEffect;
	private HTSpriteSheet			specialFillEffect;
	private GameObject				hudEnergyBar;	
	
	private GameObject 				physicsBody;
	private NavMeshAgent			nvAgent;
	
	private Camera					hudCamera;
	private Camera					mainCamera;
	
	private List<TutorialShurikenSpin> playerShurikens;
	
	private TutorialShurikenThrow		throwShurikens;
	
	/// <summary>
	/// Set once a drag extends the path; FollowTrail then switches to Attacking at the next node
	/// reached.
	/// </summary>
	private bool					drawnPath;
	/// <summary>
	/// These tutorial gates are set only through AllowControl and start false, so the player
	/// ignores input until it is called.
	/// </summary>
	private bool					canMove;
	private bool					learnedThrow;
	private bool					learnedAttack;
	private bool					learnedSpecial;
	
	/// <summary>
	/// Marks a touch that began on an enemy; touchedEnemy keeps that collider, so a throw fires
	/// only if the release lands on the same one.
	/// </summary>
	private bool					targetedEnemy;
	private Collider				touchedEnemy;
	
	private float					shuriHitDelay;
		
	// Use this for initialization
	private void Start ()
	{
		// GameObject.Find returns null for an absent name, so every object named here must exist
		// in the scene when Start runs.
		startMarker				= GameObject.Find("StartMarker");
		startMarkerRenderer		= startMarker.transform.FindChild("WhiteRingPrefab").gameObject.GetComponent<MeshRenderer>();
		
		endMarker				= GameObject.Find("EndMarker");
		endMarkerRenderer		= endMarker.transform.FindChild("WhiteRingPrefab").gameObject.GetComponent<MeshRenderer>();
		
		shuriFillEffect			= GameObject.Find("S_Slot0").GetComponent<HTSpriteSheet>();
		specialFillEffect		= GameObject.Find("S_Slot1").GetComponent<HTSpriteSheet>();
		
		trail					= GameObject.Find("EndMarker/PathTrail").GetComponent<TimedTrailRenderer>();
		trail.color				= Color.blue;
		
		playerModelPrefab		= GameObject.Find("Player/PhysicsBody/Ryu");		//player character
		
		markerOffset			= new Vector3(0.0f, 2.0f, 0.0f);
		
		hudEnergyBar			= GameObject.Find("EnergyBarScale/EnergyBar");
		
		newPoint				= new Point();

		hudCamera				= GameObject.Find("HUD/HUDCam").camera;
		mainCamera				= Camera.mainCamera;
		
		physicsBody 			= GameObject.Find("Player/PhysicsBody");
		nvAgent 				= physicsBody.GetComponent<NavMeshAgent>();
		
		playerShurikens = new List<TutorialShurikenSpin>();
		// Creates three spin effects parented to the player; DoSpecial fires the first.
		for (int i = 0; i < 3; ++i)
		{
			var shuriContainer = Instantiate(ResourceLoader.Load("Effects/ShuriContainer")) as GameObject;
			shuriContainer.AddComponent<TutorialShurikenSpin>();
			shuriContainer.transform.parent = this.transform;
			playerShurikens.Add(shuriContainer.GetComponent<TutorialShurikenSpin>());	
		}
		
		// Adds the throw pool at runtime to the existing ShurikenThrown object.
		throwShurikens = GameObject.Find("ShurikenThrown").AddComponent<TutorialShurikenThrow>();
		
		// Created last, but Update reads it every frame, so it has to exist before the first
		// Update.
		attributes = new Attributes();
	}
	
	// Update is called once per frame
	private void Update ()
	{

		// Runs even when dead, so the energy bar keeps its last value.
		UpdateHUD();

		if (attributes.state != Attributes.State.Dead)
		{
			// Counts down with no floor; the special only checks that it has reached zero or
			// below.
			attributes.specialCooldownRemaining -= Time.deltaTime;
			
			UpdateShurikenCount();
			GetInput();
			FollowTrail();
			
			Animate();
		}

		// Debug builds only: touching with four or more fingers calls TriggerGameplayOver
		// directly.
		if (Debug.isDebugBuild && Input.touchCount >= 4)
		{
			LevelTrigger.TriggerGameplayOver(true, false, false);
		}

	}
	
	//Touch Input
	private void GetInput ()
	{		
		// Cleared each frame, so only the current touch can block the game field.
		hudTouched = false;
		
		// Only single-finger input is handled; with two or more touches nothing is read.
		if (Input.touchCount == 1)
		{
			currentTouch = Input.touches[0];
			
			HUDTouch();
			GameFieldTouch();
		}
	}

	private void HUDTouch ()
	{
		// Skipped while a ground path is being drawn, so dragging over a HUD slot does not cut the
		// path.
		if (gamefieldTouched)
			return;
		
		// A hit on the HUDSlots layer through the HUD camera marks the touch as HUD-only, and
		// GameFieldTouch then ignores it.
		if (Physics.Raycast(hudCamera.ScreenPointToRay(currentTouch.position), out hit, Mathf.Infinity, 1<<LayerMask.NameToLayer("HUDSlots")))
		{
			hudTouched = true;
		}	
	}

	/// <summary>
	/// Applies one point of damage after the thrown shuriken's flight time, which
	/// TutorialShurikenThrow.Fire supplies as delay.
	/// </summary>
	private System.Collections.IEnumerator ShurikenHitDelay(GameObject enemy, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		enemy.GetComponent<TutorialEnemy>().TakeDamage(1.0f);
	}

	private void GameFieldTouch ()
	{
		if (hudTouched)
			return;
		
		//Special Attack
		if (currentTouch.tapCount >= 2 && (currentTouch.phase == TouchPhase.Ended || currentTouch.phase == TouchPhase.Canceled) && learnedSpecial)
		{			
			// A double tap released on the player's own collider starts the special once the
			// cooldown has run out and a charge remains; any double tap returns here without
			// moving.
			if (attributes.specialCooldownRemaining <= 0.0f && attributes.specialCount > 0 && Physics.Raycast(mainCamera.ScreenPointToRay(currentTouch.position), out hit, Mathf.Infinity, 1<<LayerMask.NameToLayer("Player")))
			{
				doingSpecial = true;
				StopAttack();
				
				playerModelPrefab.animation.CrossFade("Special");
				attributes.state = Attributes.State.Special;
				StartCoroutine(DoSpecial(1));
				// With a specialCooldown of 1.0, the next special needs at least one second and
				// one of the three charges.
				attributes.specialCooldownRemaining = attributes.specialCooldown;
				attributes.specialCount--;
			}
			
			gamefieldTouched = false;
			return;
		}
		
		//Shuriken Slap
		else if (attributes.shurikenCount > 0 && learnedThrow)
		{
			// A throw needs a press and a release on the same enemy collider; pressing an enemy
			// returns early, so that press never starts a ground path.
			switch (currentTouch.phase)
			{
			case TouchPhase.Began:
				if (Physics.Raycast(mainCamera.ScreenPointToRay(currentTouch.position), out hit, Mathf.Infinity, 1<<LayerMask.NameToLayer("EnemyTouch")))
				{
					targetedEnemy = true;
					touchStart = currentTouch.position;
					
					touchedEnemy = hit.collider;
					return;
				}
				break;
				
			case TouchPhase.Ended:
				if (Physics.Raycast(mainCamera.ScreenPointToRay(currentTouch.position), out hit, Mathf.Infinity, 1<<LayerMask.NameToLayer("EnemyTouch")) && touchedEnemy == hit.collider)
				{
					// The collider's parent is the aim point and its grandparent holds
					// TutorialEnemy; the returned flight time becomes the damage delay.
					shuriHitDelay = throwShurikens.Fire(hit.collider.transform.parent.position);
					StartCoroutine(ShurikenHitDelay(hit.collider.transform.parent.parent.gameObject, shuriHitDelay));
					
					AudioManager.Instance.PlayAudio(AudioAssets.WEAPON_SHURIKEN);
	
					targetedEnemy = false;
					
					gamefieldTouched = false;
					touchedEnemy	= null;

					attributes.shurikenCount--;
					return;
				}
				// Released off the pressed enemy: the press is dropped.
				targetedEnemy = false;
				touchedEnemy = null;
				break;		
			}
		}
		
		//Game Field movement
		if (!canMove)
			return;

		// Ground and Button are tested together, so when the nearest hit is a button the touch
		// returns below instead of drawing a path behind it.
		if (Physics.Raycast(mainCamera.ScreenPointToRay(currentTouch.position), out hit, Mathf.Infinity, (1<<LayerMask.NameToLayer("Ground") | 1<<LayerMask.NameToLayer("Button"))))
		{
			if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Button"))
				return;

			switch (currentTouch.phase)
			{
				
			//Start pathing
			case TouchPhase.Began:
				// A new path starts only if none is in progress and no special is running; both
				// markers go to the touch point and the trail restarts with it as its only point.
				if(!gamefieldTouched && !doingSpecial)
				{
					gamefieldTouched = true;
					
					startMarker.transform.position = hit.point + markerOffset;
					
					endMarker.transform.position = hit.point + markerOffset;
					endMarker.SetActiveRecursively(true);
					endMarkerRenderer.enabled = true;
					
					ResetTrail();
					
					newPoint.position = hit.point;
					newPoint.timeCreated = Time.time;
					trail.points.Add(newPoint);
					
					attributes.state = Attributes.State.Moving;
				
					
					touchStart = currentTouch.position;
					touchMovedAmount = 0.0f;
				}
				break;
				
			//finish pathing
			case TouchPhase.Ended:
				// Releasing ends the drawing but not the movement; FollowTrail keeps walking the
				// recorded points.
				gamefieldTouched = false;
				break;
				
			//finish pathing
			case TouchPhase.Canceled:
				
				// A cancelled touch hides only the start marker.
				startMarker.SetActiveRecursively(false);
				startMarkerRenderer.enabled = false;
				break;
				
			//while pathing
			case TouchPhase.Moved:
				// Dragging does nothing until attacks are unlocked.
				if (!learnedAttack)
					break;
				
				float newMovement = Vector2.Distance(currentTouch.position, touchStart);
				if (newMovement > touchMovedAmount)
					touchMovedAmount = newMovement;
				
				// A press that began on an enemy and is dragged while Idle becomes a new path from
				// the current ground point, set up the same way as in Began.
				if (targetedEnemy && attributes.state == Attributes.State.Idle)
				{
					targetedEnemy = false;
					gamefieldTouched = true;
					
					startMarker.transform.position = hit.point + markerOffset;
					
					endMarker.transform.position = hit.point + markerOffset;
					endMarker.SetActiveRecursively(true);
					endMarkerRenderer.enabled = true;
					
					ResetTrail();
					
					newPoint.position = hit.point;
					newPoint.timeCreated = Time.time;
					trail.points.Add(newPoint);
					
					attributes.state = Attributes.State.Moving;
				
				
					touchStart = currentTouch.position;
					touchMovedAmount = 0.0f;
				}
				
				// Extends the path only after a drag of more than 50 pixels and while the trail is
				// shorter than 32 times the remaining attack time; at the full 5.0 the limit is
				// 160, at 2.5 it is 80.
				if (gamefieldTouched && touchMovedAmount > 50.0f && trail.Length() < (2 * attributes.attackTimeRemaining) * (1 / 0.0625f))
				{
					endMarker.transform.position = hit.point + markerOffset;
					endMarker.SetActiveRecursively(true);
					endMarkerRenderer.enabled = true;
					
					drawnPath = true;
				}
				
				break;
			}
		}
	}
	
	///Animation controller for player
	private void Animate ()
	{
		// Attacking drains attack time; Idle and Special refill it at attackRecoveryRate and
		// Moving at half that, so with rates of 1.0 a full bar lasts five seconds of attacking and
		// refills in five idle or ten moving seconds.
		switch (attributes.state)
		{
		case Attributes.State.Attacking:
			playerModelPrefab.animation.CrossFade("Attack0");
			
			attributes.attackTimeRemaining -= attributes.attackDecayRate * Time.deltaTime;
			
			// An empty bar ends the attack and clears the path.
			if (attributes.attackTimeRemaining <= 0.0f)
			{
				StopAttack();
				attributes.state = Attributes.State.Idle;
			}
			break;
			
		case Attributes.State.Idle:
			playerModelPrefab.animation.CrossFade("Idle");

			attributes.attackTimeRemaining += attributes.attackRecoveryRate * Time.deltaTime;

			// A squared speed over 0.1, about 0.32 units per second, counts as moving.
			if (nvAgent.velocity.sqrMagnitude > 0.1f)
			{
				attributes.state = Attributes.State.Moving;
			}
			
			break;
			
		case Attributes.State.Moving:
			attributes.attackTimeRemaining += attributes.attackRecoveryRate * Time.deltaTime / 2.0f;

			playerModelPrefab.animation.CrossFade("Run");
			
			// The markers show only while there are trail points to follow.
			if (trail.points.Count > 0)
			{
				startMarker.SetActiveRecursively(true);
				endMarker.SetActiveRecursively(true);
			}
					
			if (nvAgent.velocity.sqrMagnitude <= 0.1f)
			{
				attributes.state = Attributes.State.Idle;
				startMarker.SetActiveRecursively(false);
				endMarker.SetActiveRecursively(false);
			}
			
			break;

		case Attributes.State.Special:
			attributes.attackTimeRemaining += attributes.attackRecoveryRate * Time.deltaTime;
			startMarker.SetActiveRecursively(false);
			break;
		}
		
		// Only in Moving and Attacking does the agent write its simulated position back to the
		// body's transform.
		if (attributes.state == Attributes.State.Attacking || attributes.state == Attributes.State.Moving)
		{
			nvAgent.updatePosition = true;
		}
		else
		{
			nvAgent.updatePosition = false;
		}
		
		// Clamps the refill so the bar never goes past its maximum.
		if (attributes.attackTimeRemaining > attributes.maxAttackTimeRemaining)
			attributes.attackTimeRemaining = attributes.maxAttackTimeRemaining;
	}

	/// <summary>
	/// Plays the radial spin effect, stops the agent of each Enemy-layer collider within
	/// specialRange (10 units) and deals it 100 damage, then waits for the length of the Special
	/// clip before returning to Idle and allowing new paths.
	/// </summary>
	private System.Collections.IEnumerator DoSpecial(int repeats)
	{
		playerShurikens[0].Fire(attributes.specialRange);

		var colliders = Physics.OverlapSphere(physicsBody.transform.position, attributes.specialRange, 1<<LayerMask.NameToLayer("Enemy"));
		foreach (var hitCollider in colliders)
		{
			hitCollider.gameObject.GetComponent<NavMeshAgent>().Stop();
			
			var dir = hitCollider.transform.position - physicsBody.transform.position;
			dir.Normalize();
			
			if (hitCollider.transform.gameObject.layer == LayerMask.NameToLayer("Enemy"))
			{
				hitCollider.transform.parent.gameObject.GetComponent<TutorialEnemy>().TakeDamage(100.0f);
			}
		}
	

		yield return new WaitForSeconds(playerModelPrefab.animation["Special"].length);
		doingSpecial = false;
		attributes.state = Attributes.State.Idle;
	}

	private void FollowTrail ()
	{	
		if (trail.points.Count > 0)
		{
			// Standing within 3 units (squared distance 9) of the first point while the trail is
			// shorter than 3 means holding still, so a tap next to the player does not start a
			// walk.
			if (Vector3.SqrMagnitude(trail.points[0].position - physicsBody.transform.position) <= 9.0f && trail.Length() < 3.0f)
				return;

			Point target = trail.points[currentNode];
			// Coming within 3 units of the current node advances to the next one; a drawn path
			// turns into an attack at that moment.
			if(Vector3.SqrMagnitude(target.position - physicsBody.transform.position) <= 9.0f)
			{
				trail.points[currentNode].timeCreated = Time.time - 299.0f;	//DO NOT TOUCH TIMING CALCULATION
				currentNode++;

				if (drawnPath)
				{
					attributes.state = Attributes.State.Attacking;

					startMarker.SetActiveRecursively(false);
				}
				
				// Past the last node the walk is over, and StopAttack empties the trail, so the
				// destination below is not set.
				if (currentNode >= trail.points.Count)
				{
					StopAttack();
					attributes.state = Attributes.State.Idle;
				}
				
			}
			if (currentNode < trail.points.Count)
			{
				// The destination is reassigned every frame to the current node.
				nvAgent.destination = trail.points[currentNode].position;
			}
		}
	}
	
	/// <summary>
	/// Ends any path or attack by stopping the agent, emptying the trail, hiding the end marker and
	/// returning to Idle; it is used before a special and when a walk or the attack energy runs
	/// out.
	/// </summary>
	private void StopAttack ()
	{
		gamefieldTouched = false;
		
		nvAgent.Stop();
		
		ResetTrail();
		endMarker.SetActiveRecursively(false);
		
		attributes.state = Attributes.State.Idle;
	}
	
	/// <summary>
	/// Also clears drawnPath, so the next path starts as plain movement until it is dragged.
	/// </summary>
	private void ResetTrail ()
	{
		drawnPath = false;
		currentNode = 0;
		trail.points.Clear();
	}
	
	private void UpdateShurikenCount ()
	{
		// Each count recharges one at a time and only while below its maximum; the fill effect
		// gets progress as a 0 to 1 fraction, so 2 s into a 4 s shuriken charge plays 0.5.
		if (attributes.shurikenCount < attributes.maxShurikenCount)
		{
			attributes.shurikenChargeProgress += Time.deltaTime;
			shuriFillEffect.Play(attributes.shurikenChargeProgress / attributes.shurikenChargeRate);
			
			if (attributes.shurikenChargeProgress >= attributes.shurikenChargeRate)
			{
				attributes.shurikenCount++;			
				attributes.shurikenChargeProgress = 0.0f;
			}
		}
		if (attributes.specialCount < attributes.maxSpecialCount)
		{
			attributes.specialChargeProgress += Time.deltaTime;
			specialFillEffect.Play(attributes.specialChargeProgress / attributes.specialChargeRate);
			
			if (attributes.specialChargeProgress >= attributes.specialChargeRate)
			{
				attributes.specialCount++;		
				attributes.specialChargeProgress = 0.0f;
			}
		}
	}
	
	private void UpdateHUD()
	{
		// Width is remaining over maximum attack time, so 2.5 of 5.0 gives 0.5.
		hudEnergyBar.transform.localScale = new Vector3(attributes.attackTimeRemaining / attributes.maxAttackTimeRemaining, 1.25f, 1.0f);
	}
	
	public int GetShurikenCount()
	{

		return attributes.shurikenCount;
	}
	
	public int GetSpecialCount()
	{
		return attributes.specialCount;
	}

	/// <summary>
	/// Each flag replaces its previous value, so a tutorial step can also take an ability away.
	/// </summary>
	public void AllowControl(bool move, bool canThrow, bool attack, bool special)
	{
		canMove 			= move;
		learnedThrow		= canThrow;
		learnedAttack		= attack;
		learnedSpecial		= special;
	}
	
	/// <summary>
	/// Sends the player to a position without a drawn path: markers are hidden, the trail is
	/// cleared and the state is Moving, so Animate switches to Idle once the agent stops.
	/// </summary>
	public void MoveTo (Vector3 position)
	{
		startMarker.SetActiveRecursively(false);
		endMarker.SetActiveRecursively(false);
		attributes.state = Attributes.State.Idle;

		nvAgent.SetDestination(position);
		attributes.state = Attributes.State.Moving;
		
		ResetTrail();

		startMarker.SetActiveRecursively(false);
		endMarker.SetActiveRecursively(false);
		
		nvAgent.SetDestination(position);
	}
	
	public void KillEnemy (Collider other)
	{
		// Damages only while Attacking and only Enemy-layer colliders; the TutorialEnemy sits on
		// the collider's parent.
		if (attributes.state == Attributes.State.Attacking && other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
		{
			other.transform.parent.gameObject.GetComponent<TutorialEnemy>().TakeDamage(100.0f);
		}
	}
}
