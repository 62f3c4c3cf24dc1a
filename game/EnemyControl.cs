/*
 * Drives one pooled zombie. SetConfig builds it from a config key and a random model prefab, Reset
 * readies it for each spawn, and Update runs every frame until it dies. Each frame it chooses
 * between wandering around wanderPoint, chasing the shared StandardGameplayObjects.enemyTarget,
 * attacking through the DamageCycle coroutine, and dying, and attributes.state selects the
 * animation. Both TakeDamage overloads lower health, and the next Update turns health at or below
 * zero into Dead, which starts the death effect and the Despawn coroutine. Viewport state from
 * UpdateZombieMarker feeds the off-screen marker, IsOnScreen and campaign despawning.
 */
using UnityEngine;
using System.Collections;

public class EnemyControl : CharacterControl
{
	/// <summary>
	/// Created in SetConfig from the config entry; Start and every other method read it, so
	/// SetConfig must run before the first frame.
	/// </summary>
	private EnemyAttributes attributes;
		
	private GameObject enemyModelPrefab;
	private GameObject bloodPuddle;
	private GameObject zombieMarker;
	
	/// <summary>
	/// destination is the current wander goal; wanderPoint is the centre that goals are picked
	/// around, and it moves to the target's last seen spot when a chase is lost.
	/// </summary>
	private Vector3 destination;
	private Vector3 wanderPoint;
	
	/// <summary>
	/// hasSeenPlayer is set only through Reset's autoChase, and once it is true Update chases every
	/// frame; chasing tracks the vision-based chase.
	/// </summary>
	private bool chasing;
	private bool hasSeenPlayer;
	
	private Plane[] planes;
	private Bounds modelBounds;
	private readonly string ZOMBIE_NECK = "Neck";
	
	private RaycastHit hit;
	/// <summary>
	/// Squared XZ distance to the target, last written by inRange, by UpdateZombieMarker while on
	/// screen, or by Reset; GetDistance returns it.
	/// </summary>
	private float distanceCalc;

	GameObject deathEffect;
	HTSpriteSheet deathEffectSheet;
	Transform neckPos;
	
	GameObject touchCollider;

	private ParticleSystem hitEffects;
	
	void Start()
	{
		// Copies the player's hit cooldown, so cooldown-respecting TakeDamage calls land at most
		// once per that interval.
		attributes.takeDamageCooldown = StandardGameplayObjects.player.GetComponent<PlayerControl>().GetCooldown();
		
		// Wandering starts around the spot where the physics body stands.
		wanderPoint = physicsBody.transform.position;
		chasing = false;		
		GetSetDestination();
		
		hasSeenPlayer = false;

		touchCollider = physicsBody.transform.FindChild("TouchCollider").gameObject;
	}
	
	public void SetConfig(string configKey)
	{
		GameConfig.Enemy myEnemy = null;
		// A missing key logs the key and leaves the enemy unconfigured.
		try { myEnemy = GameConfig.GetInstance().enemies[configKey]; } 
		catch { Debug.Log(configKey);  return; }

		name = configKey;
        this.attributes = new EnemyAttributes(myEnemy, configKey);
		
		//Pick a random model from the list
		int modelSelectIndex = Random.Range(0,myEnemy.modelNames.Length);

        // Random.Range with ints excludes the upper bound, so the index can reach every entry in
        // modelNames; a failed load logs the path and stops setup.
        try { enemyModelPrefab = Instantiate(ResourceLoader.Load("Enemies/" + myEnemy.modelNames[modelSelectIndex]), transform.position, transform.rotation) as GameObject; }
        catch { Debug.Log("No such prefab: Enemies/" + myEnemy.modelNames[modelSelectIndex]); return; }

        enemyModelPrefab.name = "ModelPrefab";

        // Each direct child of the model is handed to the GPU preloader.
        foreach(Transform fx in enemyModelPrefab.transform)
        {
            StandardGameplayObjects.assetGPULoader.PreLoadObject(fx.gameObject);
        }
		
		// Parenting under the physics body makes the model follow the navigation movement.
		enemyModelPrefab.transform.parent = physicsBody.transform;

		bloodPuddle = transform.FindInChildren("BloodPuddlePrefab").gameObject;	// BloodPuddlePrefab
		zombieMarker = transform.FindChild("ZMarkerPrefab").gameObject;

		// The marker starts hidden; UpdateZombieMarker shows it when the enemy is off screen.
		zombieMarker.SetActiveRecursively(false);

		neckPos = physicsBody.transform.FindInChildren(ZOMBIE_NECK);

		SetConfig(myEnemy);		
		attributes.SetPrePostCooldowns();

		// Only CASTLE enemies cache the Spark particles, and the TakeDamage overloads play them
		// only for those same keys.
		if (attributes.configKey.Contains ("CASTLE"))
        {
			hitEffects 		= enemyModelPrefab.transform.FindChild("Spark").GetComponent<ParticleSystem>();
		}
	}

    void Update()
    {		
		// Dead enemies skip everything. The health check below sets Dead and the switch handles it
		// in the same frame, so the death animation, the effect and Despawn start only once.
		if(attributes.state == EnemyAttributes.EnemyState.Dead) {
			return;
		}
		
		UpdateZombieMarker();
		
		// Chase the target once it has been seen or when it is close by
		if(hasSeenPlayer || Vector3.SqrMagnitude(physicsBody.transform.position - StandardGameplayObjects.enemyTarget.position) < 5f)
		{
			// A squared distance under 5 means the target is within about 2.24 units.
			chasing = true;
			nvAgent.destination = StandardGameplayObjects.enemyTarget.position;
		} else {
			// While wandering, a new goal is picked when the agent has no path or has stopped, or
			// when it is within 1 unit of the goal on the XZ plane.
			if(!chasing) {
				if(!nvAgent.hasPath || nvAgent.velocity.sqrMagnitude <= 0f)
				{
					GetSetDestination();
				}
				
				if(MathHelper.XZSqrDistance(physicsBody.transform.position, destination) < 1f)
				{
					GetSetDestination();
				}
			}
			if(inVision())
			{
				// The path is rebuilt only when the target has moved more than 1 unit from the
				// agent's destination, so it is not rebuilt every frame.
				if(Vector3.SqrMagnitude(nvAgent.destination - StandardGameplayObjects.enemyTarget.position) > 1f)
				{
					chasing = true;
					nvAgent.destination = StandardGameplayObjects.enemyTarget.position;
				}
			}
			else 
			{
				// Losing sight mid-chase recentres wandering on the target's last position, so the
				// enemy searches where it lost the target.
				if(chasing)
				{
					destination = StandardGameplayObjects.enemyTarget.position;
					wanderPoint = StandardGameplayObjects.enemyTarget.position;
				}
				chasing = false;
			}
		}
		
		// Health lowered by either TakeDamage overload becomes Dead here, and the switch below
		// acts on it in this same frame.
		if(attributes.health <= 0f)
		{
			attributes.state = EnemyAttributes.EnemyState.Dead;			
		}

		// Despawn this zombie when it is far off-screen in campaign levels
        if (PlayerProgress.GetInstance().isCampaignLevel)
        {
            // worldtoview is a viewport point, so an offset from 0.5 larger than 1.5 means more
            // than a full screen beyond the edge, for example x = 2.1 or x = -1.1.
            if (Mathf.Abs(worldtoview.x - 0.5f) > 1.5f || Mathf.Abs(worldtoview.y - 0.5f) > 1.5f)
            {
                // Dead enemies finish Despawn and paused ones stay; any other enemy is deactivated
                // and reported by name.
                if (attributes.state != EnemyAttributes.EnemyState.Dead && attributes.state != EnemyAttributes.EnemyState.Pause)
                {
                    gameObject.active = false;
                    physicsBody.SetActiveRecursively(false);
                    StandardGameplayObjects.EnemyDespawn(name);
                }
            }
        }

		switch(attributes.state) {
			
			case EnemyAttributes.EnemyState.Moving:
								
				// When the player is dead and this enemy is within about 2.24 units, the shared
				// target becomes the skin_Neck transform under it and the enemy feeds.
				// FindInChildren returns a transform whose own name matches, so later frames keep
				// that same neck.
				if(StandardGameplayObjects.player.GetComponent<PlayerControl>() != null &&
					StandardGameplayObjects.player.GetComponent<PlayerControl>().GetState() == PlayerAttributes.PlayerState.Dead &&
				   Vector3.SqrMagnitude(physicsBody.transform.position - StandardGameplayObjects.enemyTarget.position) < 5f)
				{
					StandardGameplayObjects.enemyTarget = StandardGameplayObjects.enemyTarget.FindInChildren("skin_Neck");
					enemyModelPrefab.animation.CrossFade("Feed");
				}
				else
				{
                    enemyModelPrefab.animation.CrossFade("Walk");
				}
                break;
				
			case EnemyAttributes.EnemyState.Attacking:

                // Difficulty 0 to 2 picks the attack clip; any other value leaves the current
                // animation playing.
                switch (PlayerProgress.GetInstance().currentLevelDifficulty)
                {
                    case 0: enemyModelPrefab.animation.CrossFade("Attack0");
                        break;
                    case 1: enemyModelPrefab.animation.CrossFade("Attack1");
                        break;
                    case 2: enemyModelPrefab.animation.CrossFade("Attack2");
                        break;
                }
                break;
			
		case EnemyAttributes.EnemyState.Dead:
			
			//Play random animation
			enemyModelPrefab.animation.Play("Death" + Random.Range(0,3));

			// Subtracting the camera's forward places the splatter 3 units from the neck toward
			// the camera, in front of the model.
			deathEffect.transform.position = neckPos.position - StandardGameplayObjects.mainCamera.transform.forward * 3.0f;
			deathEffectSheet.Play();

			// Clearing touching makes a running DamageCycle skip its damage step.
			touching = false;
				
			StartCoroutine(Despawn());

			break;
		}
		
		// Update the cooldown each FRAME
		attributes.remainingCooldown -= Time.deltaTime;
				
		// Do slow updates on the characters
		DoSlowUpdate();
		
    }
	
	#region NavMesh Stuff
	
	/// <summary>
	/// Gets the set destination.
	/// </summary>
	void GetSetDestination()
	{
		// Picks a random point within wanderDistance of wanderPoint. For example, a unit-sphere
		// sample of (0.3, 0.4, -0.2) with wanderDistance 10 around the origin gives (3, 4, -2).
		destination = (Random.insideUnitSphere * attributes.wanderDistance) + wanderPoint;
		
		// Casting down onto the ground layer snaps the height, so that example becomes (3, 0, -2)
		// on flat ground at 0; if nothing is below, the sampled height stays.
		if(Physics.Raycast(destination, Vector3.down, out hit, float.PositiveInfinity, StandardGameplayObjects.groundLayerMask))
		{
			destination.y = hit.point.y;
		}
		
		nvAgent.destination = destination;
	}
	
	bool inRange()
	{
		// The squared XZ distance is compared directly with visionRange, so visionRange is in
		// squared units: a value of 100 admits targets within 10 units.
		distanceCalc = MathHelper.XZSqrDistance(physicsBody.transform.position, StandardGameplayObjects.enemyTarget.transform.position);
		return distanceCalc <= attributes.visionRange;
	}
	
	bool inAngle()
	{		
		// The direction is measured from a point 2 units behind the enemy, which widens the cone
		// near the enemy's sides.
		Vector3 targetDir = StandardGameplayObjects.enemyTarget.position - (physicsBody.transform.position 
																				- (physicsBody.transform.forward * 2));
		
		return MathHelper.XZAngle(physicsBody.transform.forward, targetDir) <= attributes.visionAngle;
	}
	
	bool inVision()
	{
		// Range is checked before angle, and no line-of-sight test is made.
		if (!inRange()) return false;
		if (!inAngle()) return false;
		
		return true;
	}

	public void Reset(Vector3 position, bool autoChase)
	{
        // Reloads attributes from the config entry named by the stored key, so SetConfig must have
        // succeeded first.
        attributes.ResetAttributes(GameConfig.GetInstance().enemies[attributes.configKey]);
		ResetCharacter(position);

        // Walk playback scales with movement speed; a speed of 6 plays the clip at twice its
        // normal rate.
        enemyModelPrefab.animation["Walk"].speed = attributes.movementSpeed / 3.0f;

		wanderPoint = position;
		// Undoes the 8-unit sink that Despawn applies to the model.
		enemyModelPrefab.transform.localPosition = Vector3.zero;

		// autoChase also sets hasSeenPlayer, so such an enemy chases from its first frame until it
		// dies.
		chasing = autoChase;
		hasSeenPlayer = autoChase;

		if(StandardGameplayObjects.enemyTarget)
			distanceCalc = MathHelper.XZSqrDistance(position,StandardGameplayObjects.enemyTarget.transform.position);

		// Picks one of BloodSplatter0 to BloodSplatter2 for each spawn. Both TakeDamage overloads
		// and Update's Dead case use it, so Reset must run before the enemy is hit.
		deathEffect = transform.FindChild("BloodSplatter" + Random.Range(0,3)).gameObject;
        deathEffectSheet = deathEffect.GetComponent<HTSpriteSheet>();
	}

	public override void Reset(Vector3 position)
	{
		Reset(position, false);
	}
	
#endregion
	
	public float GetDamage()
	{
		return attributes.damage;
	}
	
	public override void SetTouching(bool touching, Collider other)
	{	
		// Touch starts an attack only from Moving, so touches during Attacking or Pause start no
		// second cycle; starting the coroutine by name lets Pause stop it by name.
		if(touching && attributes.state == EnemyAttributes.EnemyState.Moving)
		{
			StartCoroutine("DamageCycle",other);
		}
		this.touching = touching;
	}
	
	IEnumerator DamageCycle(Collider other)
	{		
		attributes.state = EnemyAttributes.EnemyState.Attacking;

		yield return new WaitForSeconds(attributes.preDamageCooldown);

		// Damage lands only if contact lasted through the windup and the enemy is still alive.
		if(touching && attributes.state != EnemyAttributes.EnemyState.Dead)
		{
			
			try 
			{
				// Only colliders on the Player layer are hurt, through the CharacterControl on the
				// collider's parent; any exception is caught and the collider's name is logged.
				if(other.gameObject.layer == LayerMask.NameToLayer("Player")) {
                    other.transform.parent.GetComponent<CharacterControl>().TakeDamage(attributes.damage, DamageType.REGULAR_ZOMBIE, false);
				}
			}
			catch 
			{ 
				Debug.Log(other.name);
			}
		}

        yield return new WaitForSeconds(attributes.postDamageCooldown);

		// A death during either wait keeps the state Dead instead of returning to Moving.
		if(attributes.state != EnemyAttributes.EnemyState.Dead)
		{
			attributes.state = EnemyAttributes.EnemyState.Moving;	
		}
	
	}
	
	/** Deprecated **/
	override public void ApplyDamage() {
	}
	
    public override void TakeDamage(float damage, DamageType damageType, bool ignoreCooldown = false)
	{
		// A hit counts only when the cooldown has run out or is ignored, and never on an enemy
		// already at zero health.
		if((attributes.remainingCooldown <= 0f || ignoreCooldown) && attributes.health > 0f)
		{			
			// armour scales incoming damage: 20 damage with armour 0.5 removes 10 health.
			attributes.health -= damage * attributes.armour;
			
			// only start the cooldown for regular hits
			if(!ignoreCooldown) {				 
				// Hits that ignore the cooldown do not restart it.
				attributes.remainingCooldown = attributes.takeDamageCooldown;				
			}

			// Play a different sound FX
			if(attributes.configKey.Contains("CASTLE"))
			{
				// metal on bone
				AudioManager.Instance.PlayAudio("FNWEAPON_SAMURAIARMOR" + UnityEngine.Random.Range(1,4),0.75f, UnityEngine.Random.Range(0.5f,1.0f));	

				//lightup
				hitEffects.Play();
			}
			else
			{
				// Play the helping sound FX when zombie gets damage
				AudioManager.Instance.PlayAudio("SPLAT" + UnityEngine.Random.Range(0,3),0.75f, UnityEngine.Random.Range(0.5f,1.0f));	
			}
			
			// A surviving hit plays one of three flinch clips and shows the splatter. The hit that
			// takes health to zero or below counts the kill, and the health guards in both
			// overloads stop it being counted twice.
			if(attributes.health > 0f) {
				
				enemyModelPrefab.animation.Play("Flinch" + UnityEngine.Random.Range(0,3));
				
				deathEffect.transform.position = neckPos.position - StandardGameplayObjects.mainCamera.transform.forward * 3.0f;
				deathEffectSheet.Play();
										
			} else {
                StandardGameplayObjects.playerProgress.AddKillCount(damageType);
			}
		}
	}
	
	override public bool IsAlive() 
	{
		return attributes.state != EnemyAttributes.EnemyState.Dead;
	}
	
	public override void TakeDamage(float damage, float distance, Vector3 direction, DamageType damageType)
	{
		// An enemy already at zero health has had its kill counted.
		if(attributes.health <= 0f) return;
		attributes.health -= damage * attributes.armour;
		// Unlike the other overload, this one lands regardless of the cooldown but always restarts
		// it.
		attributes.remainingCooldown = attributes.takeDamageCooldown;

		if(attributes.health > 0f) {

			enemyModelPrefab.animation.Play("Flinch" + UnityEngine.Random.Range(0,3));
			
			// Play a different sound FX
			if(attributes.configKey.Contains("CASTLE"))
			{
				// metal on bone
				AudioManager.Instance.PlayAudio("FNWEAPON_SAMURAIARMOR" + UnityEngine.Random.Range(1,4),0.75f, UnityEngine.Random.Range(0.5f,1.0f));	

				//lightup
				hitEffects.Play();
			}
			else
			{
				// Play the helping sound FX when zombie gets damage
				AudioManager.Instance.PlayAudio("SPLAT" + UnityEngine.Random.Range(0,3),0.75f, UnityEngine.Random.Range(0.5f,1.0f));	
			}
			
			if(distance > 0.0f)
			{
				// Knockback moves the root object by direction times distance over 2 seconds. The
				// tween's name lets Despawn stop it, and Retarget runs on completion to resume the
				// chase.
				iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + direction * distance,
                                                  "time",2,
                                                  "name","knockback",
										  			"oncomplete", "Retarget"));
			}
			
			deathEffect.transform.position = neckPos.position - StandardGameplayObjects.mainCamera.transform.forward * 3.0f;
			deathEffectSheet.Play();
					
		} else {
            StandardGameplayObjects.playerProgress.AddKillCount(damageType);
		}

	}

	IEnumerator Despawn()
	{    
		// The kill is also reported to the player's control as soon as death starts.
		StandardGameplayObjects.playerControl.IncreaseKillCount ();

		nvAgent.Stop();
		
		// Disabling the physics body and the touch collider stops further contact with the corpse.
		physicsBody.active = false;
		touchCollider.active = false;
		iTween.StopByName(gameObject,"knockback");
		
		// DOJO and CASTLE enemies wait 3.25 seconds before bleeding; all others wait 1 second.
		if (attributes.configKey.Contains("DOJO"))
		{
			yield return new WaitForSeconds(3.25f);
		}
		else if (attributes.configKey.Contains("CASTLE"))
		{
			yield return new WaitForSeconds(3.25f);
		}
		else
		{
			yield return new WaitForSeconds(1.0f);
		}
		
		physicsBody.active = true;
		bloodPuddle.animation.Play("Bleed");
		
		physicsBody.active = false;
		
		yield return new WaitForSeconds(3);
		
		// After 3 more seconds the model sinks 8 units over 2 seconds, then the object is
		// deactivated for reuse; Reset zeroes the model position again.
		iTween.MoveBy(enemyModelPrefab, iTween.Hash("amount",new Vector3(0,-8,0),
		                                  "time",2,
		                                  "easetype",iTween.EaseType.easeInOutQuad));
		
		yield return new WaitForSeconds(2);
		
		gameObject.active = false;		
	}
	
	/* Will only really be called by iTween knockback */
	void Retarget()
	{
		// Invoked by name from the knockback tween's oncomplete.
		nvAgent.destination = StandardGameplayObjects.enemyTarget.position;
	}
	
#region Zombie Marker code
	/// <summary>
	/// Viewport state shared by the marker code, SlowUpdate and Update's off-screen despawn check.
	/// </summary>
	private Vector3 relativePosition;
	private Vector3 worldtoview;
	private Vector3 screenPosClamped;
	private Vector3 viewtoworld;
	void UpdateZombieMarker()
	{
		relativePosition = StandardGameplayObjects.mainCamera.transform.InverseTransformPoint(physicsBody.transform.position);
	    // Forcing camera-space depth to at least 1 keeps points behind the camera in front of it,
	    // so their viewport position stays on the correct side instead of mirroring.
	    relativePosition.z = Mathf.Max(relativePosition.z,1.0f);
	   
		worldtoview = StandardGameplayObjects.mainCamera.WorldToViewportPoint(StandardGameplayObjects.mainCamera.transform.TransformPoint(relativePosition));
		
		//clamp between (0.02f,0.98f), (-0.02f,0.98f)
		screenPosClamped = new Vector3(Mathf.Clamp(worldtoview.x,0.02f,0.98f),Mathf.Clamp(worldtoview.y,-0.02f,0.98f),0.0f);
		
		// Strict bounds count an enemy sitting exactly on a clamp limit as off screen; on-screen
		// enemies hide the marker and refresh distanceCalc.
		if(screenPosClamped.x > 0.02f && screenPosClamped.x < 0.98f &&
			screenPosClamped.y > -0.02f && screenPosClamped.y < 0.98f)
		{
			zombieMarker.active = false;
			
			distanceCalc = MathHelper.XZSqrDistance(physicsBody.transform.position, StandardGameplayObjects.enemyTarget.transform.position);
		}
		else
		{
			// Off screen, y is clamped again to 0.02 to 0.98, the point is mapped through the HUD
			// camera and moved 2 units nearer on z, and the marker turns toward the enemy from the
			// screen centre. An enemy at viewport (1.4, 0.5) clamps to (0.98, 0.5), atan2(0, 0.48)
			// is 0 degrees, so the X rotation is -90.
			zombieMarker.active = true;
			//clamp again to set rotation amount
			
			screenPosClamped = new Vector3(screenPosClamped.x, Mathf.Clamp(worldtoview.y,0.02f,0.98f),0.0f);
			
			//convert Back to world
			viewtoworld = StandardGameplayObjects.hudCamera.ViewportToWorldPoint(screenPosClamped);
			
			//move to correct location
			zombieMarker.transform.position = viewtoworld - new Vector3(0,0,2);	
		
			//rotate to point at target
			zombieMarker.transform.rotation = Quaternion.Euler(Mathf.Atan2 (screenPosClamped.y - 0.5f, screenPosClamped.x - 0.5f) * Mathf.Rad2Deg - 90,90,0);
		}
	}
#endregion
	
#region pause and unpause
	public override void Pause()
	{
		// A dead enemy keeps its Dead state, so its death runs only once.
		if(!IsAlive()) return;
		// Stop any creeping damage states
		StopCoroutine("DamageCycle");

		// That's the control logic
		attributes.state = EnemyAttributes.EnemyState.Pause;

		// That's the visual logic
		enemyModelPrefab.animation.Play("Idle" + UnityEngine.Random.Range(0,3));
		
        // Stopping the agent is skipped while the physics body is inactive, as after an off-screen
        // despawn.
        if(physicsBody.active)
            nvAgent.Stop(true);			// Stop the nav agent's movement
	}
	
	public override void Unpause()
	{		
		// Both pause methods skip dead enemies, which leaves Despawn's sequence alone; unpausing
		// sends the agent straight at the target.
		if(!IsAlive()) return;
		// That's the control logic
		attributes.state = EnemyAttributes.EnemyState.Moving;
		
		// Get the Nav Agent a new destination
        nvAgent.Resume();
        nvAgent.SetDestination(StandardGameplayObjects.enemyTarget.position);
	}
#endregion
	
	/// <summary>
	/// This is a squared XZ distance, not a plain distance.
	/// </summary>
	public override float GetDistance()
	{
		return distanceCalc;
	}
	
	public override bool IsOnScreen()
	{
		// The marker is shown only when UpdateZombieMarker found the enemy off screen.
		return !zombieMarker.active;
	}
	
	public override void Activate()
	{
		
	}
	
    public static void SetTarget(Transform newTarget)
    {
        // The target is static and shared by every enemy.
        StandardGameplayObjects.enemyTarget = newTarget;
    }

    public override void SlowUpdate()
    {
        // Recomputes worldtoview from the camera-space point cached by the last
        // UpdateZombieMarker.
        worldtoview = StandardGameplayObjects.mainCamera.WorldToViewportPoint(StandardGameplayObjects.mainCamera.transform.TransformPoint(relativePosition));
    }
}
