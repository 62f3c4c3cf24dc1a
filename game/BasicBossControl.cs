using UnityEngine;
using System.Collections;

/// <summary>
/// Shared boss: built from its GameConfig.Boss entry, walks in through an intro when activated,
/// damages the player on contact and despawns after death. Subclasses drive their own states in
/// Update.
/// </summary>
public class BasicBossControl : CharacterControl
{
	protected new BasicBossAttributes attributes;

	protected Transform target;
	protected GameObject bossModelPrefab;
	protected float distanceCalc;
	protected bool touchingPlayer;
	protected float regularArmor;

	private GameObject zombieMarker;
	private bool introStarted;

	protected virtual void Start()
	{
		target = StandardGameplayObjects.playerPhysicsBody;
		// Same window as the player's attack cooldown, so each attack lands at most once.
		attributes.takeDamageCooldown = StandardGameplayObjects.playerControl.GetCooldown();
	}

	/// <summary>
	/// The shell keeps its name "BossShell", which PlayerControl looks the boss up by. A missing
	/// prefab is logged and the boss is left half built.
	/// </summary>
	public virtual void SetConfig(string configKey)
	{
		GameConfig.Boss myBoss = GameConfig.GetInstance().bosses[configKey];
		attributes = new BasicBossAttributes(myBoss, configKey);

		try { bossModelPrefab = Instantiate(ResourceLoader.Load("Bosses/" + myBoss.modelNames[0]), transform.position, transform.rotation) as GameObject; }
		catch { Debug.Log("No such prefab: Bosses/" + myBoss.modelNames[0]); return; }

		bossModelPrefab.name = "ModelPrefab";
		bossModelPrefab.transform.parent = physicsBody.transform;

		zombieMarker = transform.FindChild("ZMarkerPrefab").gameObject;
		zombieMarker.SetActiveRecursively(false);

		SetConfig(myBoss);
		// EndSpecial puts the stopping distance back to the radius after a dash.
		nvAgent.stoppingDistance = attributes.radius;
		regularArmor = attributes.armour;
	}

	/// <summary>
	/// Subclasses run this first (or replace it): a boss whose health ran out plays its death and
	/// despawns here, once.
	/// </summary>
	protected virtual void Update()
	{
		if(attributes.state == BasicBossAttributes.BasicBossState.Dead)
			return;

		CheckHealth();
		distanceCalc = MathHelper.XZSqrDistance(physicsBody.transform.position, target.position);

		if(attributes.state == BasicBossAttributes.BasicBossState.Dead)
		{
			bossModelPrefab.animation.Play("Death");
			touching = false;
			StartCoroutine(Despawn());
		}
	}

	/// <summary>
	/// Campaign start, from the boss trigger: shows the boss and starts its intro.
	/// </summary>
	public override void Activate()
	{
		gameObject.SetActiveRecursively(true);
		StartCoroutine(IntroSequence());
	}

	/// <summary>
	/// Arena start: no intro, the boss chases at once.
	/// </summary>
	public void ArenaActivate()
	{
		attributes.state = BasicBossAttributes.BasicBossState.Moving;
	}

	/// <summary>
	/// Readies a pooled boss for another life at position.
	/// </summary>
	public override void Reset(Vector3 position)
	{
		attributes.health = attributes.maxHealth;
		attributes.state = BasicBossAttributes.BasicBossState.Idle;
		ResetCharacter(position);
	}

	/// <summary>
	/// Walks to the spawner with the health bar hidden, then chases. Runs once even when started
	/// twice (HamatchiBossControl starts it again after Activate).
	/// </summary>
	protected virtual IEnumerator IntroSequence()
	{
		if(introStarted)
			yield break;
		introStarted = true;

		HideHPBar();
		bossModelPrefab.animation.CrossFade("Walk");
		nvAgent.SetDestination(StandardGameplayObjects.bossSpawner.transform.position);

		yield return new WaitForSeconds(attributes.introWalkDelay);

		attributes.state = BasicBossAttributes.BasicBossState.Moving;
		transform.FindChild("BossHealthBar").gameObject.SetActiveRecursively(true);
		EndTrigger();
	}

	/// <summary>
	/// Ends the boss cinematic: the player and the camera go back to gameplay.
	/// </summary>
	protected void EndTrigger()
	{
		StandardGameplayObjects.playerControl.EndBossIntro();
		StandardGameplayObjects.mainCameraController.EndBossIntro();
	}

	/// <summary>
	/// Only contact with the player counts; a new damage cycle starts only while Moving.
	/// </summary>
	public override void SetTouching(bool touching, Collider other)
	{
		if(other.gameObject.layer != LayerMask.NameToLayer("Player"))
			return;

		if(touching && attributes.state == BasicBossAttributes.BasicBossState.Moving)
		{
			StartCoroutine("DamageCycle");
		}
		this.touching = touching;
	}

	/// <summary>
	/// Started and stopped by name. Damage lands after the wind-up if the player is still touched
	/// and no special or death took over the attack.
	/// </summary>
	protected IEnumerator DamageCycle()
	{
		attributes.state = BasicBossAttributes.BasicBossState.Attacking;

		yield return new WaitForSeconds(attributes.preDamageCooldown);

		if(touching && attributes.state == BasicBossAttributes.BasicBossState.Attacking)
		{
			ApplyDamage();
		}

		yield return new WaitForSeconds(attributes.postDamageCooldown);

		if(attributes.state == BasicBossAttributes.BasicBossState.Attacking)
		{
			attributes.state = BasicBossAttributes.BasicBossState.Moving;
		}
	}

	public override void ApplyDamage()
	{
		StandardGameplayObjects.playerControl.TakeDamage(attributes.damage, DamageType.BOSS_ZOMBIE, false);
	}

	/// <summary>
	/// Hits during a Special are ignored; ignoreCooldown hits always land and do not restart the
	/// cooldown.
	/// </summary>
	public override void TakeDamage(float damage, DamageType damageType, bool ignoreCooldown = false)
	{
		// A boss already at zero health has had its kill counted.
		if(attributes.health <= 0) return;
		if((attributes.remainingCooldown <= 0 || ignoreCooldown) && attributes.state != BasicBossAttributes.BasicBossState.Special)
		{
			attributes.health = Mathf.Clamp(attributes.health - damage * attributes.armour, 0, attributes.maxHealth);
			if(!ignoreCooldown)
				attributes.remainingCooldown = attributes.takeDamageCooldown;

			AudioManager.Instance.PlayAudio("SPLAT" + Random.Range(0,3), 0.75f, Random.Range(0.5f, 1f));

			if(attributes.health <= 0)
			{
				StandardGameplayObjects.playerProgress.AddKillCount(damageType);
			}
			else if(attributes.state != BasicBossAttributes.BasicBossState.Attacking &&
				attributes.state != BasicBossAttributes.BasicBossState.EndSpecial)
			{
				bossModelPrefab.animation.Play("Flinch0");
			}
		}
	}

	/// <summary>
	/// Knockback hit: always lands on a living boss and restarts the cooldown; the push is named "knockback" so
	/// specials and Despawn can stop it, and Retarget resumes the chase when it ends.
	/// </summary>
	public override void TakeDamage(float damage, float distance, Vector3 direction, DamageType damageType)
	{
		// A boss already at zero health has had its kill counted.
		if(attributes.health <= 0) return;
		attributes.health = Mathf.Clamp(attributes.health - damage * attributes.armour, 0, attributes.maxHealth);
		attributes.remainingCooldown = attributes.takeDamageCooldown;

		AudioManager.Instance.PlayAudio("SPLAT" + Random.Range(0,3), 0.75f, Random.Range(0.5f, 1f));

		if(attributes.health <= 0)
		{
			StandardGameplayObjects.playerProgress.AddKillCount(damageType);
		}
		else if(attributes.state != BasicBossAttributes.BasicBossState.EndSpecial)
		{
			bossModelPrefab.animation.Play("Flinch0");
			if(distance > 0)
			{
				iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + direction * distance, "time", 2,
					"name", "knockback",
					"oncomplete", "Retarget"));
			}
		}
	}

	/* Called by the iTween knockback */
	protected void Retarget()
	{
		nvAgent.SetDestination(target.position);
	}

	protected void CheckHealth()
	{
		if(attributes.health <= 0)
		{
			attributes.health = 0;
			attributes.state = BasicBossAttributes.BasicBossState.Dead;
		}
	}

	/// <summary>
	/// The body stops colliding at once; the kill is counted once the death clip has played. In
	/// the arena the boss then leaves through ArenaDespawn.
	/// </summary>
	protected virtual IEnumerator Despawn()
	{
		HideHPBar();
		nvAgent.Stop(true);
		physicsBody.active = false;
		iTween.StopByName(gameObject, "knockback");

		yield return new WaitForSeconds(bossModelPrefab.animation["Death"].length);

		StandardGameplayObjects.playerControl.IncreaseKillCount();

		if(!PlayerProgress.GetInstance().isCampaignLevel)
			StartCoroutine(ArenaDespawn());
	}

	/// <summary>
	/// Ends the boss wave like a headcount wave: spawning pauses until the last enemies are gone.
	/// The body is left for 6 seconds, then the boss goes back to the pool.
	/// </summary>
	protected IEnumerator ArenaDespawn()
	{
		SpawnerViewportControl.Pause(true);

		yield return new WaitForSeconds(6);

		gameObject.SetActiveRecursively(false);
	}

	protected void HideHPBar()
	{
		transform.FindChild("BossHealthBar").gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Hits the player with specialDamage and knocks them down if they are within the squared
	/// radius of bone.
	/// </summary>
	protected IEnumerator Shock(GameObject bone, float radius)
	{
		if(Vector3.SqrMagnitude(bone.transform.position - StandardGameplayObjects.playerPhysicsBody.position) < radius)
			StandardGameplayObjects.playerControl.InterruptPlayer(attributes.specialDamage, DamageType.BOSS_ZOMBIE);
		yield break;
	}

	/// <summary>
	/// The player died: the boss stops attacking and stands.
	/// </summary>
	public virtual void PlayerDieEvent()
	{
		StopCoroutine("DamageCycle");
		nvAgent.Stop();
		attributes.state = BasicBossAttributes.BasicBossState.Idle;
	}

	/// <summary>
	/// Animation event at the end of a special: restores the agent and goes back to the chase.
	/// </summary>
	public virtual void EndSpecial()
	{
		nvAgent.speed = attributes.movementSpeed;
		nvAgent.acceleration = attributes.acceleration;
		nvAgent.stoppingDistance = attributes.radius;
		nvAgent.updatePosition = true;
		nvAgent.updateRotation = true;
		nvAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		bossModelPrefab.animation.Play("Walk");
		attributes.state = BasicBossAttributes.BasicBossState.Moving;
	}

	/* Animation event; the bosses with specials override it */
	public virtual void SpecialTrigger(int flag = 0)
	{
	}

	public override bool IsAlive()
	{
		return attributes.state != BasicBossAttributes.BasicBossState.Dead;
	}

	public override float GetHealth()
	{
		return attributes.health;
	}

#region Zombie Marker code
	/// <summary>
	/// Same as EnemyControl's: an arrow at the screen edge while the boss is off screen.
	/// </summary>
	protected void UpdateZombieMarker()
	{
		Vector3 relativePosition = StandardGameplayObjects.mainCamera.transform.InverseTransformPoint(physicsBody.transform.position);
		relativePosition.z = Mathf.Max(relativePosition.z, 1.0f);

		Vector3 worldtoview = StandardGameplayObjects.mainCamera.WorldToViewportPoint(StandardGameplayObjects.mainCamera.transform.TransformPoint(relativePosition));
		Vector3 screenPosClamped = new Vector3(Mathf.Clamp(worldtoview.x, 0.02f, 0.98f), Mathf.Clamp(worldtoview.y, -0.02f, 0.98f), 0.0f);

		if(screenPosClamped.x > 0.02f && screenPosClamped.x < 0.98f &&
			screenPosClamped.y > -0.02f && screenPosClamped.y < 0.98f)
		{
			zombieMarker.active = false;
		}
		else
		{
			zombieMarker.active = true;
			screenPosClamped = new Vector3(screenPosClamped.x, Mathf.Clamp(worldtoview.y, 0.02f, 0.98f), 0.0f);
			zombieMarker.transform.position = StandardGameplayObjects.hudCamera.ViewportToWorldPoint(screenPosClamped) - new Vector3(0, 0, 2);
			zombieMarker.transform.rotation = Quaternion.Euler(Mathf.Atan2(screenPosClamped.y - 0.5f, screenPosClamped.x - 0.5f) * Mathf.Rad2Deg - 90, 90, 0);
		}
	}
#endregion
}
