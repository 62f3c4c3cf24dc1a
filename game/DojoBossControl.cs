/*
 * Drives a boss that chases the target and, after 5 seconds spent within 15 units, stops for a
 * shock attack. Update measures horizontal squared distance, runs the shock check, then applies
 * per-state behaviour, with the immunity window counting down each frame. SpecialTrigger flag 1
 * hands the hit check to the base Shock coroutine, using the left toe bone and a 14-unit radius.
 */
using UnityEngine;
using System.Collections;

public class DojoBossControl : BasicBossControl
{
	private float shockCooldown = 5;
	private float shockCooldownRemaining;
	/// <summary>
	/// Squared radius: 14 units, since 14*14 = 196.
	/// </summary>
	private readonly float SHOCK_RADIUS = 196; //14
	
	private GameObject bone;
	
	public DojoBossControl()
	{
	}
	
	public override void SetConfig(string configKey)
	{
		base.SetConfig(configKey);
		
		shockCooldownRemaining = shockCooldown;
		bone = GameObject.Find("LHeel/LToe");
	}
	
	protected override void Update()
	{
		// if an enemy is in dying/despawn state, no need to run this Update anymore
		if(attributes.state == BasicBossAttributes.BasicBossState.Dead)
			return;
		
		UpdateZombieMarker();

		CheckHealth();
		
		distanceCalc = MathHelper.XZSqrDistance(physicsBody.transform.position, target.transform.position);
		
		// The shock halts the agent, cancels DamageCycle and knockback, and plays Special. Its
		// timer only counts down while the target is within 15 units in Moving or Attacking.
		if(distanceCalc < 15*15 &&
			attributes.state == BasicBossAttributes.BasicBossState.Moving &&
			shockCooldownRemaining <= 0){
			nvAgent.Stop(true);
			StopCoroutine("DamageCycle");
			iTween.StopByName(gameObject, "knockback");
			attributes.state = BasicBossAttributes.BasicBossState.EndSpecial;
			bossModelPrefab.animation.Play("Special");
			shockCooldownRemaining = shockCooldown;
			
		}
		

	    switch(attributes.state) {
			case BasicBossAttributes.BasicBossState.Moving:	
				nvAgent.SetDestination(target.transform.position);
				bossModelPrefab.animation.CrossFade("Walk");
				if(distanceCalc <= 15*15)
					shockCooldownRemaining -= Time.deltaTime;
				break;
			case BasicBossAttributes.BasicBossState.Attacking:	
				bossModelPrefab.animation.CrossFade("Attack0");
				if(distanceCalc <= 15*15)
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
		// Waits one frame, then starts Intro frozen on its first frame (speed 0) while the boss
		// walks to the spawner, and unfreezes it after introWalkDelay.
		yield return new WaitForSeconds(0);
		bossModelPrefab.animation.Play("Intro");
		intro.normalizedTime = 0;
		intro.speed = 0;
		
		yield return new WaitForSeconds(attributes.introWalkDelay);
		intro.speed = 1;
		// Moving begins 0.5 seconds after the intro clip ends.
		yield return new WaitForSeconds(intro.length + 0.5f);
		attributes.state = BasicBossAttributes.BasicBossState.Moving;
		transform.FindChild("BossHealthBar").gameObject.SetActiveRecursively(true);
		EndTrigger();
	}
	
	public override void SpecialTrigger(int flag = 0)
	{
		switch(flag)
		{
		case 0:
			StandardGameplayObjects.mainCameraController.ShakeCamera(1f, 0.5f);
			break;
		case 1:
			StartCoroutine(Shock(bone, SHOCK_RADIUS));
			break;
		}
	}
}
