/*
 * Drives a boss that chases the target on a nav agent and, on separate timers, either dashes in
 * from range or stops for a close shock attack. Update measures the horizontal squared distance
 * each frame, starts the dash or shock when its timer and range allow, then runs per-state
 * behaviour from attributes.state. SpecialTrigger and EndSpecial, called from outside Update,
 * perform the hit checks and return the boss to Moving. Both TakeDamage overloads count the kill
 * once, when health reaches zero, and Despawn swaps in a crumbling death model prepared in
 * SetConfig.
 */
using UnityEngine;
using System.Collections;

public class CastleBossControl : BasicBossControl
{
	/// <summary>
	/// Set once the target comes within minDashDist. The dash needs it, so the boss must first
	/// close to 25 units and then see the target fall back to 25–30 units before it dashes. It is
	/// cleared when a dash connects.
	/// </summary>
	private bool engaged;
	private float specialCooldownRemaining;
	private float shockCooldownRemaining;
	/// <summary>
	/// Squared radius of 19 units (19*19 = 361), compared against the squared 3D distance from the
	/// weapon bone to the player in SpecialTrigger.
	/// </summary>
	private readonly float SHOCK_RADIUS = 361; //19
	
	private GameObject bone;		
	
	private GameObject deathModel;
	private SkinnedMeshRenderer deathModelRenderer;
	
	/// <summary>
	/// Both dash bounds are squared to match XZSqrDistance, giving a dash band of 25 to 30 units.
	/// </summary>
	private float maxDashDist = 30*30;
	private float minDashDist = 25*25;
	
	/// <summary>
	/// Seconds between dashes. SetConfig subtracts the level difficulty, so difficulty 0, 1 and 2
	/// give 3, 2 and 1 seconds.
	/// </summary>
	private float specialCooldown = 3;
	private float shockCooldown = 5;
	
	public CastleBossControl()
	{
	}
	
	public override void SetConfig(string configKey)
	{
		base.SetConfig(configKey);
		
		bossModelPrefab.animation["Attack1"].speed = 3;
		bossModelPrefab.animation["Walk"].speed = 2;
		physicsCollider.radius = 10f;
		
		specialCooldown -= PlayerProgress.GetInstance().currentLevelDifficulty;
		// Starting full means the first shock needs 5 seconds spent within 15 units.
		// specialCooldownRemaining starts at 0, so a dash is ready as soon as the boss is engaged.
		shockCooldownRemaining = shockCooldown;
		
		SphereCollider damageCollider = transform.FindChild("PhysicsBody/TouchCollider").GetComponent<SphereCollider>();
		damageCollider.radius = 5;
		
		bone = GameObject.Find("LWrist/LWeaponJoint");
		
		// If loading or instantiating the death prefab throws, the rest of setup is skipped and
		// deathModel stays unset.
		try{
			deathModel = Instantiate(ResourceLoader.Load("Bosses/DaimyoDeath"),transform.position, transform.rotation) as GameObject;
		}catch{
			Debug.Log("No such prefab: Bosses/DaimyoDeath");
			return;
		}
		deathModel.name = "DeathModelPrefab";
		// Parented to the physics body so the death model travels with the boss. Its renderer
		// stays hidden until Despawn.
		deathModel.transform.parent = physicsBody.transform;
		deathModelRenderer = deathModel.transform.FindChild("skin_DaimyoDeathRig").gameObject.GetComponent<SkinnedMeshRenderer>();
		deathModelRenderer.enabled = false;
	}
	
	protected override void Update()
	{
		// if an enemy is in dying/despawn state, no need to run this Update anymore
		if(attributes.state == BasicBossAttributes.BasicBossState.Dead)
			return;
		
		UpdateZombieMarker();

		CheckHealth();
		
		// Squared distance on the XZ plane, so height differences are ignored and every threshold
		// below is squared.
		distanceCalc = MathHelper.XZSqrDistance(physicsBody.transform.position, target.transform.position);
		if(distanceCalc <= minDashDist)
			engaged = true;

		
		// Dash: speed 100, acceleration 1000, no stopping distance and no avoidance drive the
		// agent straight onto the target. The Special case below keeps steering until touching,
		// and EndSpecial puts the normal agent values back.
		if(distanceCalc <= maxDashDist &&
			distanceCalc >= minDashDist &&
			attributes.state == BasicBossAttributes.BasicBossState.Moving &&
			specialCooldownRemaining <= 0 &&
			engaged){
			bossModelPrefab.animation.Play("Dash");
			attributes.state = BasicBossAttributes.BasicBossState.Special;
			nvAgent.speed = 100;
			nvAgent.acceleration = 1000;
			nvAgent.stoppingDistance = 0;
			nvAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		}
		
		// Shock: within 15 units the boss halts, cancels DamageCycle and any knockback tween, and
		// plays Attack2. The dash band starts at 25 units, so both cannot start in one frame.
		// EndSpecial state matches neither check nor any case of the switch.
		if(distanceCalc < 15*15 &&
			attributes.state == BasicBossAttributes.BasicBossState.Moving &&
			shockCooldownRemaining <= 0){
			nvAgent.Stop(true);
			StopCoroutine("DamageCycle");
			iTween.StopByName(gameObject, "knockback");
			attributes.state = BasicBossAttributes.BasicBossState.EndSpecial;
			bossModelPrefab.animation.Play("Attack2");
			shockCooldownRemaining = shockCooldown;
			
		}
		

	    switch(attributes.state) {
			case BasicBossAttributes.BasicBossState.Moving:	
				nvAgent.SetDestination(target.transform.position);
				bossModelPrefab.animation.CrossFade("Walk");
				// The shock timer only counts down while the target is within 15 units, so keeping
				// range postpones the shock.
				specialCooldownRemaining -= Time.deltaTime;
				if(distanceCalc <= 15*15)
					shockCooldownRemaining -= Time.deltaTime;
				break;
			case BasicBossAttributes.BasicBossState.Attacking:	
				bossModelPrefab.animation.CrossFade("Attack0");
				specialCooldownRemaining -= Time.deltaTime;
				if(distanceCalc <= 15*15)
					shockCooldownRemaining -= Time.deltaTime;
				break;
			case BasicBossAttributes.BasicBossState.Special:
				// Contact ends the dash: Attack1 plays, engaged is cleared so the boss must close
				// to 25 units again, and the dash timer restarts.
				if(touching){
					attributes.state = BasicBossAttributes.BasicBossState.EndSpecial;
					bossModelPrefab.animation.Play("Attack1");
					engaged = false;
					specialCooldownRemaining = specialCooldown;
				} else {
					nvAgent.SetDestination(target.transform.position);
				}
				break;
	    	case BasicBossAttributes.BasicBossState.Dead:
	    		bossModelPrefab.animation.Play("Death");
		    	touching = false;
		        StartCoroutine(Despawn());
	    		break;
	    }
		
		// The damage immunity window counts down every frame in every living state. TakeDamage
		// only accepts normal hits once it reaches zero.
		attributes.remainingCooldown -= Time.deltaTime;
	}
	
	protected override IEnumerator Despawn(){
		// hide bossHPbar
		HideHPBar();
		
		// hide HUD for campaign levels
		if (StandardGameplayObjects.playerProgress.isCampaignLevel)
			StartCoroutine(StandardGameplayObjects.HideHUD());
		
		// end godmode once cleared
		if(StandardGameplayObjects.playerControl != null)
		{
			if(PlayerProgress.GetInstance().isCampaignLevel)
				StandardGameplayObjects.playerControl.TurnOnGodMode();
		}
		
		StandardGameplayObjects.mainCameraController.ShakeCamera(1, 5);
		nvAgent.Stop(true);
		physicsBody.active = false;
		
		iTween.StopByName(gameObject,"knockback");
		// Waits the full Death clip length before hiding the boss model and showing the crumbling
		// death model.
		yield return new WaitForSeconds(bossModelPrefab.animation["Death"].length);
		bossModelPrefab.SetActiveRecursively(false);
		deathModel.animation.Play("Crumble");
		deathModelRenderer.enabled = true;
		
		// count kill toward vehicle kill count
		StandardGameplayObjects.playerControl.IncreaseKillCount();
		
		// end level immediately if it's campaign level
		if(PlayerProgress.GetInstance().currentLevelName.Contains(GameConfig.CAMPAIGN_LEVEL_TAG))
			LevelTrigger.TriggerGameplayOver(true, true, false);
		else
			StartCoroutine(ArenaDespawn());
		
		// The crumble stays visible for 6 seconds, then its renderer is hidden.
		yield return new WaitForSeconds(6);
		deathModelRenderer.enabled = false;
	}
	
	/// <summary>
	/// Walks to the boss spawner with the health bar hidden and stops after introWalkDelay. It then
	/// plays Intro and waits its length plus 0.5 s, enters Moving, shows the bar and calls
	/// EndTrigger.
	/// </summary>
	protected override IEnumerator IntroSequence(){
		transform.FindChild("BossHealthBar").gameObject.SetActiveRecursively(false);
		bossModelPrefab.animation.CrossFade("IntroWalk");
		nvAgent.SetDestination(StandardGameplayObjects.bossSpawner.transform.position);
		
		
		yield return new WaitForSeconds(attributes.introWalkDelay);
		nvAgent.Stop();
		bossModelPrefab.animation.CrossFade("Intro");
		
		yield return new WaitForSeconds(bossModelPrefab.animation["Intro"].length + 0.5f);
		attributes.state = BasicBossAttributes.BasicBossState.Moving;
		transform.FindChild("BossHealthBar").gameObject.SetActiveRecursively(true);
		
		EndTrigger();
	}
	
	
	/// <summary>
	/// Deals specialDamage to the player with no range check. It then restores speed, acceleration,
	/// stopping distance and avoidance from attributes, undoing the dash settings, and returns to
	/// Moving.
	/// </summary>
	public override void EndSpecial(){
		StandardGameplayObjects.playerControl.TakeDamage(
			attributes.specialDamage,
			CharacterControl.DamageType.BOSS_ZOMBIE,
			false);
		nvAgent.speed = attributes.movementSpeed;
		nvAgent.acceleration = attributes.acceleration;
		nvAgent.stoppingDistance = attributes.radius;
		bossModelPrefab.animation.Play("Walk");
		nvAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		attributes.state = BasicBossAttributes.BasicBossState.Moving;

	}
	
	/// <summary>
	/// Deals regular damage and restores agent speed and acceleration; stopping distance and
	/// avoidance are left as they are.
	/// </summary>
	public override void ApplyDamage() {
		
		StandardGameplayObjects.playerControl.TakeDamage(attributes.damage, CharacterControl.DamageType.BOSS_ZOMBIE, false);
		
		nvAgent.speed = attributes.movementSpeed;
		nvAgent.acceleration = attributes.acceleration;
		
	}
	
	/// <summary>
	/// Flag 0 shakes the camera. Flag 1 hits the player only if they are inside SHOCK_RADIUS of the
	/// weapon bone at that moment. Flag 2 re-enables agent position and rotation updates and
	/// returns to Moving. Other flags do nothing.
	/// </summary>
	public override void SpecialTrigger(int flag = 0)
	{
		switch(flag)
		{
		case 0:
			StandardGameplayObjects.mainCameraController.ShakeCamera(1f, 0.5f);
			break;
		case 1:
			if(Vector3.SqrMagnitude(bone.transform.position - StandardGameplayObjects.playerPhysicsBody.transform.position) < SHOCK_RADIUS)
				StandardGameplayObjects.playerControl.InterruptPlayer(attributes.specialDamage, CharacterControl.DamageType.BOSS_ZOMBIE);
			break;
		case 2:
			nvAgent.updatePosition = true;
			nvAgent.updateRotation = true;
			attributes.state = BasicBossAttributes.BasicBossState.Moving;
			break;
		}
	}
	
	/// <summary>
	/// Standard hit path, gated by the immunity window unless ignoreCooldown is set, and a dashing
	/// (Special) boss ignores hits. Health loses damage × armour, for example 20 × 0.5 = 10, and is
	/// clamped to 0..maxHealth.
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
				// Hits with ignoreCooldown land without opening a new immunity window.
				if(!ignoreCooldown)
					attributes.remainingCooldown = attributes.takeDamageCooldown;
				
				// hurting sound effect
				AudioManager.Instance.PlayAudio("FNWEAPON_SAMURAIARMOR" + Random.Range(1,4), 0.75f, Random.Range(0.5f, 1f));
				
				// Flinch only when alive and not attacking or in a special. Otherwise the ouch
				// sound plays, and if this hit emptied health the kill is counted here, once,
				// since later calls return at the top.
				if(attributes.health > 0 && 
					attributes.state != BasicBossAttributes.BasicBossState.Attacking && 
					attributes.state != BasicBossAttributes.BasicBossState.Special &&
					attributes.state != BasicBossAttributes.BasicBossState.EndSpecial){
					
					bossModelPrefab.animation.Play("Flinch" + Random.Range(0,1));
				}
				else
				{
					AudioManager.Instance.PlayAudio(AudioAssets.SCBOSS_OUCH);
					if(attributes.health <= 0)
						StandardGameplayObjects.playerProgress.AddKillCount(damageType);
				}
			}
		}
	}
	
	/// <summary>
	/// Knockback overload: no cooldown or Special-state check, so it always applies damage to a living boss and
	/// resets the immunity window.
	/// </summary>
	public override void TakeDamage(float damage, float distance, Vector3 direction, CharacterControl.DamageType damageType){
		// A boss already at zero health has had its kill counted.
		if(attributes.health <= 0) return;
		attributes.health -= damage * attributes.armour;
		attributes.health = Mathf.Clamp(attributes.health, 0, attributes.maxHealth);
		attributes.remainingCooldown = attributes.takeDamageCooldown;
		
		// hurting sound effect
		AudioManager.Instance.PlayAudio("FNWEAPON_SAMURAIARMOR" + Random.Range(1,4), 0.75f, Random.Range(0.5f, 1f));
		
		// Unlike the other overload, only EndSpecial blocks the flinch and knockback.
		if(attributes.health > 0 && 
			attributes.state != BasicBossAttributes.BasicBossState.EndSpecial){
			
			bossModelPrefab.animation.Play("Flinch" + Random.Range(0,1));
			// A positive distance pushes the boss along direction over 2 seconds. The tween is
			// named knockback so Update and Despawn can stop it, and Retarget is sent on
			// completion.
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
	
	public override void PlayerDieEvent(){
		base.PlayerDieEvent();
		// Stops the intro and any other running coroutines. EndSpecial state keeps Update from
		// moving, dashing or shocking, so the boss stays on its laugh.
		StopAllCoroutines();
		
		attributes.state = BasicBossAttributes.BasicBossState.EndSpecial;
		AudioManager.Instance.PlayAudio(AudioAssets.DAIMYO_LAUGH);
		bossModelPrefab.animation.Play("Laugh");
	}
}
