/*
 * Drives a boss that walks at its target and dashes at it. It becomes engaged once it comes within
 * 15 units (squared distance 225). After that, if it is walking, the target is 15 to 25 units away
 * and the special cooldown is spent, it switches the nav agent to a fast dash without obstacle
 * avoidance and shows a red trail. Touching the target during the dash deals special damage,
 * restores speed and starts the cooldown, and EndSpecial finishes the return to walking.
 * Difficulty shortens the cooldown and, below 2, halves both damage values.
 */
using UnityEngine;
using System.Collections;

public class KabukiBossControl : BasicBossControl {

	private bool engaged;
	private TrailRenderer trail;
	private GameObject trailContainer;
	private float specialCooldownRemaining;
	private readonly float WALK_SPEED = 2.5f;
	private float maxDashDist = 625;
	private float minDashDist = 225;
	private float specialCooldown = 5;

	public override void SetConfig(string configKey) {
		base.SetConfig(configKey);

		bossModelPrefab.animation["Walk"].speed = WALK_SPEED;

		trailContainer = bossModelPrefab.transform.FindChild("Trail").gameObject;
		trail = trailContainer.GetComponent<TrailRenderer>();
		trail.renderer.material.SetColor("_EmisColor", Color.red);

		if(PlayerProgress.GetInstance().currentLevelDifficulty < 2){
			attributes.damage *= 0.5f;
			attributes.specialDamage *= 0.5f;
		}

		// Each difficulty level takes 2 seconds off the 5-second cooldown, so level 1 leaves 3
		// seconds.
		specialCooldown -= PlayerProgress.GetInstance().currentLevelDifficulty*2;
	}

	protected override void Update() {
		if (attributes.state == BasicBossAttributes.BasicBossState.Dead) {
			return;
		}

		UpdateZombieMarker();
		CheckHealth();
		
		distanceCalc = MathHelper.XZSqrDistance(physicsBody.transform.position, target.transform.position);
		if(distanceCalc <= minDashDist){
			engaged = true;
		}

		// The dash also requires the Moving state, so it never starts from an attack or from a
		// dash already under way.
		if(distanceCalc <= maxDashDist && distanceCalc >= minDashDist && attributes.state == BasicBossAttributes.BasicBossState.Moving && specialCooldownRemaining <= 0 && engaged){
			attributes.state = BasicBossAttributes.BasicBossState.Special;
			nvAgent.speed = 100;
			nvAgent.acceleration = 1000;
			nvAgent.stoppingDistance = 0;
			nvAgent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;

			AudioManager.Instance.PlayAudio(AudioAssets.KABUKI_BOSSDASH);

			trail.time = 0.5f;
		}

		switch (attributes.state) {
		case BasicBossAttributes.BasicBossState.Moving:
			nvAgent.SetDestination(target.transform.position);
			bossModelPrefab.animation.CrossFade("Walk");
			// The special cooldown only counts down while walking or attacking, not during a dash.
			specialCooldownRemaining -= Time.deltaTime;
			break;
		case BasicBossAttributes.BasicBossState.Attacking:
			bossModelPrefab.animation.CrossFade("Attack0");
			specialCooldownRemaining -= Time.deltaTime;
			break;
		case BasicBossAttributes.BasicBossState.Special:
			if(touching){
				attributes.state = BasicBossAttributes.BasicBossState.EndSpecial;
				StandardGameplayObjects.playerControl.TakeDamage(attributes.specialDamage, CharacterControl.DamageType.BOSS_ZOMBIE);

				bossModelPrefab.animation.Play("Attack2");
				// Speed and acceleration are restored here, while stopping distance and obstacle
				// avoidance are restored in EndSpecial.
				nvAgent.speed = attributes.movementSpeed;
				nvAgent.acceleration = attributes.acceleration;
				specialCooldownRemaining = specialCooldown;
				StartCoroutine(DelayTurnOffTrail());
			}else{
				nvAgent.SetDestination(target.transform.position);

				bossModelPrefab.animation.CrossFade("Dash");
			}
			break;
		// Update returns early once the state is Dead, so this case runs only in the frame the
		// state turned Dead earlier in this Update, and Despawn starts once.
		case BasicBossAttributes.BasicBossState.Dead:
			bossModelPrefab.animation.Play("Death");
			touching = false;
			StartCoroutine(Despawn());
			break;
		}
		attributes.remainingCooldown -= Time.deltaTime;
	}

	private IEnumerator DelayTurnOffTrail(){
		yield return new WaitForSeconds(1.0f);
		trail.time = 0;
	}

	protected override IEnumerator IntroSequence(){
		nvAgent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
		transform.FindChild("BossHealthBar").gameObject.SetActiveRecursively(false);
		
		AnimationState intro = bossModelPrefab.animation["Intro"];

		nvAgent.SetDestination(StandardGameplayObjects.bossSpawner.transform.position);
		
		// Waits one frame before the intro animation starts.
		yield return new WaitForSeconds(0.0f);
		
		bossModelPrefab.animation.Play("Intro");
		// The intro is held on its first frame during the walk-in and released after
		// introWalkDelay.
		intro.normalizedTime = 0;
		intro.speed = 0;
		
		yield return new WaitForSeconds(attributes.introWalkDelay);
		
		intro.speed = 1;
		
		yield return new WaitForSeconds(intro.length+0.5f);
		
		attributes.state = BasicBossAttributes.BasicBossState.Moving;
		transform.FindChild("BossHealthBar").gameObject.SetActiveRecursively(true);
		EndTrigger();
	}

	public override void EndSpecial(){
		engaged = false;
		bossModelPrefab.animation.Play("Walk");
		nvAgent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		// Undoes the dash's zero stopping distance, putting it back to the boss radius.
		nvAgent.stoppingDistance = attributes.radius;

		attributes.state = BasicBossAttributes.BasicBossState.Moving;
	}
}
