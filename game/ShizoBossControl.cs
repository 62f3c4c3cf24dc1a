/*
 * Drives a boss that walks at its target and rolls into walls. Once it has come within 15 units
 * (squared distance 225) while walking, a target that moves farther away starts StartRoll,
 * provided no obstacle is being touched. StartRoll plays a wind-up and then rolls fast toward the
 * first obstacle on the line to the target. While rolling, the boss ignores damage and hurts
 * Player and Geisha-layer colliders it touches. Hitting an obstacle runs EndRoll, which leaves it
 * dizzy with changed armour, and then GroundSmash, an area hit, before walking resumes. These
 * coroutines are started by name so they can be stopped by name.
 */
using UnityEngine;
using System.Collections;

public class ShizoBossControl : BasicBossControl {
	
	private bool engaged;
	private RaycastHit hitinfo;
	/// <summary>
	/// Counts obstacle colliders in contact: TouchEnter raises it and TouchExit lowers it, and a
	/// roll starts only when it is zero.
	/// </summary>
	private int touchingObstacles = 0;

	private readonly float rollSpeed = 60;
	private readonly float rollAccel = 200;
	private readonly float dizzyTimer = 4;
	private float minDashDist = 225;

	protected override void Update() {
		if (attributes.state == BasicBossAttributes.BasicBossState.Dead) {
			return;
		}

		UpdateZombieMarker();
		CheckHealth();

		distanceCalc = MathHelper.XZSqrDistance(physicsBody.transform.position, target.transform.position);
		if(distanceCalc <= minDashDist && attributes.state == BasicBossAttributes.BasicBossState.Moving){
			engaged = true;
		}

		if(distanceCalc >= minDashDist && attributes.state == BasicBossAttributes.BasicBossState.Moving && engaged && touchingObstacles == 0){
			attributes.state = BasicBossAttributes.BasicBossState.Idle;
			StopCoroutine("DamageCycle");
			StartCoroutine("StartRoll");
			StopCoroutine ("DamageCycle");
		}

		switch (attributes.state) {
		case BasicBossAttributes.BasicBossState.Moving:
			nvAgent.SetDestination(target.position);
			bossModelPrefab.animation.CrossFade("Walk");
			GetRollingDestination();
			break;
		case BasicBossAttributes.BasicBossState.Attacking:
			bossModelPrefab.animation.CrossFade("Attack0");
			break;
		// This case runs only in the frame the state turned Dead earlier in this Update. Stopping
		// the named coroutines keeps any of them from setting the state again afterwards.
		case BasicBossAttributes.BasicBossState.Dead:
			StopCoroutine("GroundSmash");
			StopCoroutine("EndRoll");
			StopCoroutine("StartRoll");
			bossModelPrefab.animation.Play("Death");
			StartCoroutine(Despawn());
			break;
		case BasicBossAttributes.BasicBossState.Special:
			break;
		}
		attributes.remainingCooldown -= Time.deltaTime;
	}

	/// <summary>
	/// Returns the target position when the target lies within 60 degrees of the body's facing on
	/// the XZ plane, otherwise the body's own position.
	/// </summary>
	private Vector3 GetRollingDestination(){
		float cornerAngle = MathHelper.XZAngle(physicsBody.transform.forward, target.position - physicsBody.transform.position);
		if( cornerAngle <= 60){
			return target.transform.position;
		}
		return physicsBody.transform.position;
	}

	public override void TakeDamage(float damage, CharacterControl.DamageType damageType, bool ignoreCooldown = false){
		// A boss already at zero health has had its kill counted.
		if(attributes.health <= 0) return;
		// Damage needs the hit cooldown to be spent unless ignoreCooldown is set, and an ignored
		// cooldown is not restarted.
		if (attributes.remainingCooldown <= 0 || ignoreCooldown) {
			if (attributes.state != BasicBossAttributes.BasicBossState.Special) {
				// Armour scales the damage, so 10 damage at armour 0.9 removes 9 health. The clamp
				// keeps health between 0 and maxHealth.
				attributes.health -= damage * attributes.armour;
				attributes.health = Mathf.Clamp (attributes.health, 0.0f, attributes.maxHealth);
				if(!ignoreCooldown){
					attributes.remainingCooldown = attributes.takeDamageCooldown;
				}

				AudioManager.Instance.PlayAudio(AudioAssets.SCBOSS_OUCH);
				// Integer Random.Range excludes its upper bound, so the sound suffix is 1 to 3.
				// The last argument is a random float from 0.5 to 1.
				AudioManager.Instance.PlayAudio("FNWEAPON_SAMURAIARMOR" + Random.Range(1, 4), 0.75f, Random.Range(0.5f, 1));

				if (attributes.health > 0 && attributes.state != BasicBossAttributes.BasicBossState.EndSpecial && attributes.state != BasicBossAttributes.BasicBossState.Attacking) {
					// Random.Range(0, 1) on integers always returns 0, so this always plays
					// Flinch0.
					bossModelPrefab.animation.Play ("Flinch" + Random.Range (0, 1));
				} else if (attributes.health <= 0) {
					// The early return at the top keeps the same kill from being counted twice.
					StandardGameplayObjects.playerProgress.AddKillCount(damageType);
				}
			}
		}
	}

	public override void TakeDamage(float damage, float distance, Vector3 direction, CharacterControl.DamageType damageType) {
		// A boss already at zero health has had its kill counted.
		if(attributes.health <= 0) return;
		// Unlike the other overload, this one ignores the hit cooldown but still restarts it.
		if (attributes.state != BasicBossAttributes.BasicBossState.Special) {
			attributes.health -= damage * attributes.armour;
			attributes.health = Mathf.Clamp (attributes.health, 0.0f, attributes.maxHealth);
			attributes.remainingCooldown = attributes.takeDamageCooldown;

			AudioManager.Instance.PlayAudio(AudioAssets.SCBOSS_OUCH);
			AudioManager.Instance.PlayAudio("FNWEAPON_SAMURAIARMOR" + Random.Range(1, 4), 0.75f, Random.Range(0.5f, 1));

			if (attributes.health > 0 && attributes.state != BasicBossAttributes.BasicBossState.EndSpecial) {
				bossModelPrefab.animation.Play ("Flinch" + Random.Range (0, 1));

				if(distance > 0){
					// Knockback slides the whole boss object distance units along direction over 2
					// seconds, then sends Retarget to it.
					iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + direction*distance, "time", 2, "name", "knockback", "oncomplete", "Retarget"));
				}
			}else{
				if(attributes.health <= 0)
					StandardGameplayObjects.playerProgress.AddKillCount(damageType);
			}
		}
	}

	public override void TouchEnter(Collider other) {
		if (attributes.state == BasicBossAttributes.BasicBossState.Special) {
			// During a roll, an obstacle ends the roll, the player is interrupted, and a
			// Geisha-layer character is damaged through the CharacterControl on the collider's
			// parent.
			if (other.gameObject.layer == LayerMask.NameToLayer("Obstacle")) {
				StartCoroutine("EndRoll");
			} else if (other.gameObject.layer == LayerMask.NameToLayer("Player")) {
				StandardGameplayObjects.playerControl.InterruptPlayer(attributes.specialDamage, CharacterControl.DamageType.BOSS_ZOMBIE);
			} else if (other.gameObject.layer == LayerMask.NameToLayer("Geisha")) {
				other.transform.parent.gameObject.GetComponent<CharacterControl>().TakeDamage(attributes.specialDamage, CharacterControl.DamageType.BOSS_ZOMBIE);
			}
		}
		// Contact tracking runs in every state, so the obstacle count stays correct for the next
		// roll check.
		if(other.gameObject.layer == LayerMask.NameToLayer("Obstacle")) {
			touchingObstacles++;
		}else if(other.gameObject.layer == LayerMask.NameToLayer("Player")){
			touchingPlayer = true;
		}
	}

	public override void TouchExit(Collider other) {
		if(other.gameObject.layer == LayerMask.NameToLayer("Obstacle")){
			touchingObstacles--;
		}else if(other.gameObject.layer == LayerMask.NameToLayer("Player")){
			touchingPlayer = false;
		}
		
		if(!touchingPlayer && attributes.state == BasicBossAttributes.BasicBossState.Attacking) {
			attributes.state = BasicBossAttributes.BasicBossState.Moving;
		}
	}

	private IEnumerator EndRoll() {
		attributes.state = BasicBossAttributes.BasicBossState.EndSpecial;
		// Armour is changed for the dizzy spell; for example, difficulty 1 gives CalcArmour(2) =
		// 0.9. It is set back to regularArmor before the smash.
		attributes.armour = attributes.CalcArmour(2*PlayerProgress.GetInstance().currentLevelDifficulty);
		engaged = false;
		StandardGameplayObjects.mainCameraController.ShakeCamera(2.0f, 0.5f);

		// Turning off updatePosition keeps the agent from moving the boss while the crash
		// animation plays.
		nvAgent.Stop();
		nvAgent.ResetPath();
		nvAgent.updatePosition = false;
		nvAgent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		AudioManager.Instance.StopAudio(AudioAssets.SCBOSS_ROLL);
		
		bossModelPrefab.animation.Play("Roll2");
		yield return new WaitForSeconds(bossModelPrefab.animation["Roll2"].length);
		
		bossModelPrefab.animation.CrossFade("Dizzy");
		// The dizzy spell lasts 4 seconds minus the difficulty, so 3 seconds at difficulty 1.
		yield return new WaitForSeconds(dizzyTimer - PlayerProgress.GetInstance().currentLevelDifficulty);

		attributes.armour = regularArmor;
		StartCoroutine ("GroundSmash");
	}

	private IEnumerator StartRoll() {
		// Special is set before the wind-up, so damage is ignored from the very start of the roll.
		attributes.state = BasicBossAttributes.BasicBossState.Special;

		nvAgent.Stop();
		nvAgent.ResetPath();
		nvAgent.updatePosition = false;
		nvAgent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
		
		bossModelPrefab.animation.Play("Roll0");
		yield return new WaitForSeconds(bossModelPrefab.animation["Roll0"].length);
		
		bossModelPrefab.animation.CrossFadeQueued("Roll1");
		// The direction is taken after the wind-up, from wherever the target is at that moment.
		Vector3 rollingDir = Vector3.Normalize(target.transform.position - physicsBody.transform.position);
		
		// The roll aims at the first obstacle along the line to the target. With none there the
		// roll could never end, so the boss walks on instead.
		if (!Physics.Raycast(physicsBody.transform.position, rollingDir, out hitinfo, float.PositiveInfinity, StandardGameplayObjects.obstacleLayerMask)) {
			engaged = false;
			nvAgent.updatePosition = true;
			attributes.state = BasicBossAttributes.BasicBossState.Moving;
			yield break;
		}
		nvAgent.SetDestination(hitinfo.point); // end position
		nvAgent.speed = rollSpeed;
		nvAgent.acceleration = rollAccel;
		// Only TouchEnter, meeting an obstacle in the Special state, starts EndRoll to end the
		// roll.
		nvAgent.updatePosition = true;

		AudioManager.Instance.PlayAudio(AudioAssets.SCBOSS_ROLL, true);
	}

	private IEnumerator GroundSmash() {
		nvAgent.speed = attributes.movementSpeed;
		nvAgent.acceleration = attributes.acceleration;
		nvAgent.updatePosition = true;
		nvAgent.SetDestination(target.transform.position);
		
		// The boss walks toward the target for 0.3 seconds before stopping to smash.
		yield return new WaitForSeconds(0.3f);

		nvAgent.Stop();
		nvAgent.ResetPath();
		nvAgent.updatePosition = false;
		bossModelPrefab.animation.Play("Special");

		yield return new WaitForSeconds(0.9f);

		StandardGameplayObjects.mainCameraController.ShakeCamera(1.5f, 0.5f);
		// The smash hits the target if it is within 15 units of a point 6.5 units in front of the
		// boss.
		if (Vector3.Distance(physicsBody.transform.position + physicsBody.transform.forward * 6.5f, target.transform.position) < 15) {
			StandardGameplayObjects.player.GetComponent<PlayerControl>().InterruptPlayer(attributes.specialDamage, CharacterControl.DamageType.BOSS_ZOMBIE);
		}

		yield return new WaitForSeconds(bossModelPrefab.animation["Walk"].length - 0.49999997f);
		attributes.state = BasicBossAttributes.BasicBossState.Moving;
		nvAgent.updatePosition = true;
	}

	protected override IEnumerator IntroSequence(){
		transform.FindChild("BossHealthBar").gameObject.SetActiveRecursively(false);

		float prevCamAngle = GameObject.Find("Camera Controller").transform.eulerAngles.y;
		// The camera controller is turned to yaw 45 for the intro and returned to its earlier yaw
		// afterwards.
		GameObject.Find("Camera Controller").transform.rotation = Quaternion.Euler(0, 45, 0);
		bossModelPrefab.animation.CrossFade("Walk");

		nvAgent.SetDestination(StandardGameplayObjects.bossSpawner.transform.position);
		yield return new WaitForSeconds(attributes.introWalkDelay);

		nvAgent.Stop();
		bossModelPrefab.animation.CrossFade("Special");
		yield return new WaitForSeconds(bossModelPrefab.animation["Special"].length+1.1f);
		
		attributes.state = BasicBossAttributes.BasicBossState.Moving;
		GameObject.Find("Camera Controller").transform.rotation = Quaternion.Euler(0, prevCamAngle, 0);
		transform.FindChild("BossHealthBar").gameObject.SetActiveRecursively(true);
		EndTrigger();

		nvAgent.walkableMask = StandardGameplayObjects.defaultNavMask;
	}
}
