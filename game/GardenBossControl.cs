/*
 * Drives a boss that chases the target, roots itself to raise spikes under the player from mid
 * range, and uses a close Attack1 shock on its own timer. Update picks the root or the shock from
 * horizontal squared distance and timers, then runs per-state behaviour. The root attack is a
 * chain of SpecialTrigger flags 1 to 4: it starts Root1 and DelaySpike, plays rubble, retracts and
 * hides the spikes, and restarts the root timer. EndSpecial then restores the agent. The spike
 * prefab parts are loaded once in SetConfig and reused.
 */
using UnityEngine;
using System.Collections;


public class GardenBossControl : BasicBossControl
{
	private bool engaged;
	private float specialCooldownRemaining;
	private float shockCooldownRemaining;
	/// <summary>
	/// Squared radius: a player within 2.5 units of the spike point is hit.
	/// </summary>
	private readonly float SPIKE_RADIUS = 6.25f;
	
    private GameObject spikeModel;
	private SkinnedMeshRenderer spikeRenderer;
	private ParticleSystem spikeDust;
	private ParticleSystem spikeRubble;
	
	/// <summary>
	/// Squared bounds: rooting happens between 15 and 50 units.
	/// </summary>
	private float maxDashDist = 50*50;
	private float minDashDist = 15*15;
	
	private float specialCooldown = 3;
	private float shockCooldown = 5;
	/// <summary>
	/// Seconds between the spike warning and the spike. SetConfig lowers it by 0.25 per difficulty
	/// level, giving 0.5, 0.25 and 0.
	/// </summary>
	private float spikeDelay = 0.5f;
	
	public GardenBossControl()
	{
	}
	
	public override void SetConfig(string configKey)
	{
		base.SetConfig(configKey);
		
		// If loading or instantiating the spike prefab throws, the rest of setup, including the
		// difficulty adjustments, is skipped.
		try{
			spikeModel = Instantiate(ResourceLoader.Load("BossEffect/GardenBossSpikes"), transform.position, transform.rotation) as GameObject;
		}catch{
			Debug.Log("No such prefab: BossEffect/GardenBossSpikes");
			return;
		}
		
		spikeModel.name = "SpikeModelPrefab";
        spikeModel.transform.parent = physicsBody.transform;
        spikeRenderer = spikeModel.transform.FindChild("GardenBossSpikeJoint1").gameObject.GetComponent<SkinnedMeshRenderer>();
        spikeRenderer.enabled = false;
        spikeDust= spikeModel.transform.FindChild("SmokePuffs").gameObject.GetComponent<ParticleSystem>();
        spikeRubble = spikeModel.transform.FindChild("GroundRockHit").gameObject.GetComponent<ParticleSystem>();
		
		spikeDelay -= PlayerProgress.GetInstance().currentLevelDifficulty * 0.25f;
		// 3, 2 or 1 second between root attacks for difficulty 0, 1 or 2.
		specialCooldown -= PlayerProgress.GetInstance().currentLevelDifficulty;
	}
	
	protected override void Update()
	{
		// if an enemy is in dying/despawn state, no need to run this Update anymore
		if(attributes.state == BasicBossAttributes.BasicBossState.Dead)
			return;
		
		UpdateZombieMarker();

		CheckHealth();

		distanceCalc = MathHelper.XZSqrDistance(physicsBody.transform.position, target.transform.position);
		
		// engaged is set once the target comes within 15 units; nothing in this class clears it.
		if(distanceCalc <= minDashDist)
			engaged = true;

		
		// The root needs at least 15 units and the shock under 15, so both cannot start on the
		// same frame. Root0 halts the agent in EndSpecial, and SpecialTrigger continues the
		// sequence.
		if(distanceCalc <= maxDashDist &&
			distanceCalc >= minDashDist &&
			attributes.state == BasicBossAttributes.BasicBossState.Moving &&
			specialCooldownRemaining <= 0 &&
			engaged){
			bossModelPrefab.animation.Play("Root0");
			attributes.state = BasicBossAttributes.BasicBossState.EndSpecial;
			nvAgent.Stop(true);
			nvAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		}
		
		if(distanceCalc < 15*15 &&
			attributes.state == BasicBossAttributes.BasicBossState.Moving &&
			shockCooldownRemaining <= 0){
			nvAgent.Stop(true);
			StopCoroutine("DamageCycle");
			iTween.StopByName(gameObject, "knockback");
			attributes.state = BasicBossAttributes.BasicBossState.EndSpecial;
			bossModelPrefab.animation.Play("Attack1");
			shockCooldownRemaining = shockCooldown;
			
		}
		

	    switch(attributes.state) {
			case BasicBossAttributes.BasicBossState.Moving:	
				nvAgent.SetDestination(target.transform.position);
				bossModelPrefab.animation.CrossFade("Walk");
				// Both timers count down at any distance while Moving or Attacking.
				specialCooldownRemaining -= Time.deltaTime;
				shockCooldownRemaining -= Time.deltaTime;
				break;
			case BasicBossAttributes.BasicBossState.Attacking:	
				bossModelPrefab.animation.CrossFade("Attack0");
				specialCooldownRemaining -= Time.deltaTime;
				shockCooldownRemaining -= Time.deltaTime;
				break;
			case BasicBossAttributes.BasicBossState.Special:
				break;
	    	case BasicBossAttributes.BasicBossState.Dead:
	    		bossModelPrefab.animation.Play("Death");
		    	touching = false;
		        StartCoroutine(Despawn());
	    		break;
	    }
		
		attributes.remainingCooldown -= Time.deltaTime;
	}
	
	protected override IEnumerator IntroSequence(){
		nvAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		transform.FindChild("BossHealthBar").gameObject.SetActiveRecursively(false);
		AnimationState intro = bossModelPrefab.animation["Intro"];
		nvAgent.SetDestination(StandardGameplayObjects.bossSpawner.transform.position);
		yield return new WaitForSeconds(0);
		bossModelPrefab.animation.Play("Intro");
		intro.normalizedTime = 0;
		intro.speed = 0;
		
		yield return new WaitForSeconds(attributes.introWalkDelay);
		intro.speed = 1;
		yield return new WaitForSeconds(intro.length + 0.5f);
		attributes.state = BasicBossAttributes.BasicBossState.Moving;
		transform.FindChild("BossHealthBar").gameObject.SetActiveRecursively(true);
		
		EndTrigger();
	}
	
	/// <summary>
	/// Restores speed, acceleration, stopping distance, avoidance and agent position and rotation
	/// updates, then returns to Moving. It deals no damage itself.
	/// </summary>
	public override void EndSpecial(){
		nvAgent.speed = attributes.movementSpeed;
		nvAgent.acceleration = attributes.acceleration;
		nvAgent.stoppingDistance = attributes.radius;
		nvAgent.updatePosition = true;
		nvAgent.updateRotation = true;
		bossModelPrefab.animation.Play("Walk");
		nvAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		attributes.state = BasicBossAttributes.BasicBossState.Moving;
	}
	
	/// <summary>
	/// The spike spot is fixed at the player's position when this starts, and dust marks it. After
	/// the delay the spike rises and hits only if the player is still within 2.5 units of that
	/// spot, so moving away during the delay dodges it.
	/// </summary>
	IEnumerator DelaySpike(float delay = 0){
		spikeModel.transform.position = StandardGameplayObjects.playerPhysicsBody.transform.position;
		spikeDust.Play();
		yield return new WaitForSeconds(delay);
		spikeRenderer.enabled = true;
		spikeModel.animation.Play("Spike");
		if(Vector3.SqrMagnitude(StandardGameplayObjects.playerPhysicsBody.transform.position - spikeModel.transform.position) < SPIKE_RADIUS)
			StandardGameplayObjects.playerControl.InterruptPlayer(attributes.specialDamage, CharacterControl.DamageType.BOSS_ZOMBIE);
	}
	
	public override void SpecialTrigger(int flag = 0)
	{
		switch(flag)
		{
		case 0:
			StandardGameplayObjects.mainCameraController.ShakeCamera(1f, 0.5f);
			break;
		case 1:
			bossModelPrefab.animation.Play("Root1");
			StartCoroutine(DelaySpike(spikeDelay));
			break;
		case 2:
			spikeRubble.Play();
			break;
		case 3:
			spikeModel.animation.Play("Unspike");
			break;
		case 4:
			spikeDust.Stop();
			spikeRenderer.enabled = false;
			// Resetting the local position returns the spike model to the boss's physics body for
			// the next use.
			spikeModel.transform.localPosition = Vector3.zero;
			bossModelPrefab.animation.Play("Root2");
			// The root timer restarts only when the sequence finishes, not when it begins.
			specialCooldownRemaining = specialCooldown;
			break;
		}
	}
	
	/// <summary>
	/// Same gating as the standard hit path: the immunity window applies unless ignoreCooldown is
	/// set, and there is no damage while Special. Health is reduced by damage × armour and clamped,
	/// and the SPLAT sound index is 0, 1 or 2.
	/// </summary>
	public override void TakeDamage(
		float damage,
		CharacterControl.DamageType damageType,
		bool ignoreCooldown=false){
		// A boss already at zero health has had its kill counted.
		if(attributes.health <= 0) return;
		if(attributes.remainingCooldown <= 0 || ignoreCooldown){
			if(attributes.state != BasicBossAttributes.BasicBossState.Special){
				
				attributes.health -= damage * attributes.armour;
				attributes.health = Mathf.Clamp(attributes.health, 0, attributes.maxHealth);
				if(!ignoreCooldown)
					attributes.remainingCooldown = attributes.takeDamageCooldown;
				
				// hurting sound effect
				AudioManager.Instance.PlayAudio("SPLAT" + Random.Range(0,3), 0.75f, Random.Range(0.5f, 1f));
				
				if(attributes.health > 0 && 
					attributes.state != BasicBossAttributes.BasicBossState.Attacking && 
					attributes.state != BasicBossAttributes.BasicBossState.Special &&
					attributes.state != BasicBossAttributes.BasicBossState.EndSpecial){
					
					bossModelPrefab.animation.Play("Flinch" + Random.Range(0,1));
				}
				else
				{
					// Counts the kill only on the hit that emptied health; later calls return at
					// the top.
					if(attributes.health <= 0)
						StandardGameplayObjects.playerProgress.AddKillCount(damageType);
				}
			}
		}
	}
	
	public override void TakeDamage(float damage, float distance, Vector3 direction, CharacterControl.DamageType damageType){
		// A boss already at zero health has had its kill counted.
		if(attributes.health <= 0) return;
		attributes.health -= damage * attributes.armour;
		attributes.health = Mathf.Clamp(attributes.health, 0, attributes.maxHealth);
		attributes.remainingCooldown = attributes.takeDamageCooldown;
		
		// hurting sound effect
		AudioManager.Instance.PlayAudio("SPLAT" + Random.Range(0,3), 0.75f, Random.Range(0.5f, 1f));
		
		if(attributes.health > 0 && 
			attributes.state != BasicBossAttributes.BasicBossState.EndSpecial){
			
			bossModelPrefab.animation.Play("Flinch" + Random.Range(0,1));
			// The knockback tween is named so the shock can stop it, and Retarget is sent when it
			// completes.
			if(distance > 0){
				iTween.MoveTo(gameObject, 
					iTween.Hash("position", transform.position + direction * distance, "time", 2,
						"name", "knockback",
						"oncomplete","Retarget")
					);
			}
		}
		else if(attributes.health <= 0)
		{
			StandardGameplayObjects.playerProgress.AddKillCount(damageType);
		}
	}
}
