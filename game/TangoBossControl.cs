/*
 * Drives a boss that walks at its target and throws a fan of knives. A throw needs the target
 * within 30 units and inside a 45-degree cone, with at least 5 seconds since the last throw. The
 * boss then stops, keeps turning to face the target and plays its throw animation. SpecialTrigger
 * launches the five knives from the throwing hand, and EndSpecial deals special damage if the
 * target is still in range and in the cone, then resumes walking. The knife objects are found at
 * Start and unparented so their flight does not follow the boss.
 */
using UnityEngine;
using System.Collections;

public class TangoBossControl : BasicBossControl {

	private float lastSpecialTime;
	private Transform[] knifeTransforms;
	private TangoKnifeControl[] knifeControls;
	private Transform throwingHand;

	public readonly float SPECIAL_TRIGGER_RANGE_SQUARED = 30f * 30f; 	//note this is squared and should not be used for distance comparison
	public readonly float SPECIAL_TRIGGER_RANGE = 30f; 
	public readonly float SPECIAL_COOLDOWN = 5;		//in seconds
	public readonly float SPECIAL_ANGLE = 45;		//specify in angles, not radians
	public readonly int KNIFE_COUNT = 5;			//must be odd number

	protected override void Start() {
		base.Start();
		// KNIFE_COUNT sizes both arrays, and the knives are looked up as children named
		// MarketBossKnife0 through MarketBossKnife4.
		knifeTransforms = new Transform[KNIFE_COUNT];
		knifeControls = new TangoKnifeControl[KNIFE_COUNT];
		for(int a=0; a<KNIFE_COUNT; a++){
			knifeTransforms[a] = transform.FindInChildren("MarketBossKnife" + a);
			knifeControls[a] = knifeTransforms[a].GetComponent<TangoKnifeControl>();
			knifeTransforms[a].parent = null;
		}
		throwingHand = transform.FindInChildren("LFinger");
	}

	protected override void Update() {
		if (attributes.state == BasicBossAttributes.BasicBossState.Dead) {
			return;
		}

		UpdateZombieMarker();
		CheckHealth();
		
		distanceCalc = MathHelper.XZSqrDistance(physicsBody.transform.position, target.transform.position);
		// The trigger does not check the current state; only the cooldown measured from
		// lastSpecialTime keeps it from firing again within 5 seconds.
		if(inRange() && (Time.time - lastSpecialTime > SPECIAL_COOLDOWN) && inAngle()){
			attributes.state = BasicBossAttributes.BasicBossState.Special;
			lastSpecialTime = Time.time;
			nvAgent.Stop();
			// Rotation is taken away from the agent so the Special branch can turn the body toward
			// the target each frame.
			nvAgent.updateRotation = false;
			bossModelPrefab.animation.Play ("Attack2");
		}

		switch (attributes.state) {
		case BasicBossAttributes.BasicBossState.Moving:
			nvAgent.updateRotation = true;
			nvAgent.SetDestination(target.transform.position);
			bossModelPrefab.animation.CrossFade("Walk");
			break;
		case BasicBossAttributes.BasicBossState.Attacking:
			bossModelPrefab.animation.CrossFade("Attack0");
			break;
		case BasicBossAttributes.BasicBossState.Dead:
			bossModelPrefab.animation.Play("Death");
			touching = false;
			StartCoroutine(Despawn());
			break;
		case BasicBossAttributes.BasicBossState.Special:
			physicsBody.transform.rotation = Quaternion.FromToRotation(Vector3.forward, target.transform.position - physicsBody.transform.position);
			break;
		}
		attributes.remainingCooldown -= Time.deltaTime;
	}

	private bool inAngle(){
		// The angle is measured from a point 2 units behind the boss, which widens the cone close
		// to it. A target 2 units to the side of the body is 90 degrees off from the body but 45
		// degrees from that point, so it still counts.
		return MathHelper.XZAngle(physicsBody.transform.forward, target.position - (physicsBody.transform.position - physicsBody.transform.forward*2)) <= SPECIAL_ANGLE;
	}

	private bool inRange(){
		return distanceCalc < SPECIAL_TRIGGER_RANGE_SQUARED;
	}

	protected override IEnumerator IntroSequence(){
		transform.FindChild("BossHealthBar").gameObject.SetActiveRecursively(false);
		
		AnimationState intro = bossModelPrefab.animation["Intro"];
		
		nvAgent.SetDestination(StandardGameplayObjects.bossSpawner.transform.position);
		
		// Waits a frame, then holds the intro animation on its first frame until the walk-in delay
		// is over.
		yield return new WaitForSeconds(0.0f);
		
		bossModelPrefab.animation.Play("Intro");
		intro.normalizedTime = 0;
		intro.speed = 0;
		
		yield return new WaitForSeconds(attributes.introWalkDelay);
		
		intro.speed = 1;
		
		yield return new WaitForSeconds(intro.length+0.5f);
		
		attributes.state = BasicBossAttributes.BasicBossState.Moving;
		transform.FindChild("BossHealthBar").gameObject.SetActiveRecursively(true);
		EndTrigger();
	}

	void OnDrawGizmos() {
	}

	public override void EndSpecial(){
		// Damage is applied here at the end of the throw; the knives themselves deal none.
		if (inAngle () && inRange ()) {
			StandardGameplayObjects.playerControl.TakeDamage (attributes.specialDamage, CharacterControl.DamageType.BOSS_ZOMBIE);
		}
		nvAgent.updateRotation = true;
		bossModelPrefab.animation.Play("Walk");
		attributes.state = BasicBossAttributes.BasicBossState.Moving;
	}

	public override void SpecialTrigger(int flag=0){
		Vector3 knifeEnd = throwingHand.position + physicsBody.transform.forward * SPECIAL_TRIGGER_RANGE;

		knifeControls[0].Launch(throwingHand.position, knifeEnd);
		// Knife 0 flies straight ahead. For a = 1 and 2, knife a turns +22.5a degrees and knife
		// a+2 turns -22.5a degrees from the body's yaw. Knives 1 and 3 therefore go at ±22.5
		// degrees and knives 2 and 4 at ±45 degrees, each ending 30 units from the hand.
		for(int a=1; a<=KNIFE_COUNT/2; a++){
			knifeControls[a].Launch(throwingHand.position, throwingHand.position + new Vector3(Mathf.Sin(Mathf.Deg2Rad*(physicsBody.transform.rotation.eulerAngles.y + a*(SPECIAL_ANGLE/2))) * SPECIAL_TRIGGER_RANGE, 0, Mathf.Cos(Mathf.Deg2Rad * (physicsBody.transform.rotation.eulerAngles.y + a*(SPECIAL_ANGLE/2))) * SPECIAL_TRIGGER_RANGE));
			knifeControls[a+2].Launch(throwingHand.position, throwingHand.position + new Vector3(Mathf.Sin(Mathf.Deg2Rad*(physicsBody.transform.rotation.eulerAngles.y - a*(SPECIAL_ANGLE/2))) * SPECIAL_TRIGGER_RANGE, 0, Mathf.Cos(Mathf.Deg2Rad * (physicsBody.transform.rotation.eulerAngles.y - a*(SPECIAL_ANGLE/2))) * SPECIAL_TRIGGER_RANGE));
		}
	}
}
