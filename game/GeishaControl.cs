/*
 * Drives a summoned companion from spawn to despawn. SetConfig builds the attributes and model,
 * Activate starts SpawnCycle, and Update then runs Move, CheckExpire, CheckHealth and Animate each
 * frame while both the player and this body are active. Behaviour branches on the store type: the
 * attack type chases the nearest on-screen enemy or boss, while the others follow behind the
 * player until SetTarget sends them to a point. The decoy type redirects enemy targeting to
 * itself, and the shadow type damages everything within attackRange when it despawns. State lives
 * in attributes.state, and expireTime is shared by CheckHealth, CheckExpire and SpawnCycle.
 */
using UnityEngine;
using System.Collections;

// Derived from CharacterControl
public class GeishaControl : CharacterControl
{
    private GeishaAttributes attributes;
    private GameObject geishaModelPrefab;
    /// <summary>
    /// Transform of the chosen target; GetTarget updates it only when it finds a target, otherwise
    /// the old value stays.
    /// </summary>
    private Transform currentTarget;
    private EnemyControl[] enemyControls;
    /// <summary>
    /// Negative, so position + forward * followDistance lies 4.5 units behind the player.
    /// </summary>
    private static readonly float followDistance = -4.5f;
    /// <summary>
    /// Time at which CheckExpire starts the despawn cycle; float.MaxValue means no timed expiry.
    /// </summary>
    private float expireTime;

    /// <summary>
    /// Set by SetTarget; CheckHealth ignores a stopped agent during the first second after it.
    /// </summary>
    private float activationTime;

    private GameObject marker;
    /// <summary>
    /// True only while the last SetTouching call reported contact with a collider on the Boss
    /// layer.
    /// </summary>
    private bool onTarget = false;

    HTSpriteSheet markerEffect;
	// Use this for initialization
	public void SetConfig (string configKey)
    {
        GameConfig.Geisha config = GameConfig.GetInstance().geishas[configKey];
        attributes = new GeishaAttributes(config, configKey);
        attributes.ResetAttributes(config);

        // The first configured model is parented under physicsBody at its origin, so it moves with
        // the agent.
        geishaModelPrefab = Instantiate(ResourceLoader.Load("Geishas/" + config.modelNames[0])) as GameObject;
        
        geishaModelPrefab.transform.parent = physicsBody.transform;

        geishaModelPrefab.transform.localPosition = Vector3.zero;

        // Calls the base overload that takes the config object.
        SetConfig(config);

        // An attackRange of 0 leaves the collider radius as it was.
        if (attributes.attackRange != 0)
        {
            physicsCollider.radius = attributes.attackRange;
        }

        // The model prefab must contain a child named Marker, or this line throws.
        marker = geishaModelPrefab.transform.FindChild("Marker").gameObject;
        onTarget = false;
	}
	
	// Update is called once per frame
	private void Update ()
    {
        // Nothing moves, expires or animates while the player or this body is inactive.
        if (!StandardGameplayObjects.player.active || !physicsBody.active)
        {
            return;
        }

        // Move runs before the checks, so a state change made in CheckHealth shows up in Animate
        // the same frame but in Move only the next frame.
        Move();
        CheckExpire();
        CheckHealth();
        Animate();
	}

    public override void TakeDamage(float damage, CharacterControl.DamageType damageType, bool ignoreCooldown = false)
    {
        // Only the attack type or Passive-class companions take damage, and only while Idle;
        // damageType and ignoreCooldown have no effect here.
        if (attributes.storeObjectType == GameConfig.ATTACK_GEISHA_ATTACK
            || attributes.generalType == GeishaAttributes.GeneralGeishaType.Passive)
        {
            if (attributes.state == GeishaAttributes.GeishaState.Idle)
            {
                attributes.health -= damage;
            }
        }
    }

    public override bool IsAlive()
    {
        return !(attributes.state == GeishaAttributes.GeishaState.Dead);
    }

    public override void SetTouching(bool touching, Collider other)
    {
        // An active attack companion damages the other collider's parent CharacterControl on every
        // call, whether touching is true or false.
        if (attributes.storeObjectType == GameConfig.ATTACK_GEISHA_ATTACK && attributes.state == GeishaAttributes.GeishaState.Active)
        {
            other.transform.parent.GetComponent<CharacterControl>().TakeDamage(
                attributes.damage, CharacterControl.DamageType.ATTACK_GEISHA, false);
        }

        // Any call other than a Boss-layer touch clears onTarget.
        if (touching && other.gameObject.layer == LayerMask.NameToLayer("Boss"))
        {
            onTarget = true;
        }
        else
        {
            onTarget = false;
        }

    }

    public override void ApplyDamage()
    {
    }

    private void CheckExpire()
    {
        // The spawnEffect check keeps a new cycle from starting while the effect that SpawnCycle
        // plays is still running.
        if (!spawnEffect.IsPlaying() && Time.time >= expireTime)
        {
            StartCoroutine(SpawnCycle(false));
        }
    }

    private void CheckHealth()
    {
        if (attributes.health <= 0)
        {
            // A companion with no timed expiry despawns once it dies.
            if (expireTime == float.MaxValue)
                expireTime = Time.time;
            // Once Dead, Move no longer moves it and TakeDamage no longer applies damage.
            attributes.state = GeishaAttributes.GeishaState.Dead;
        }

        // Non-attack companions count as finished when they stop after being sent somewhere.
        if (attributes.storeObjectType != GameConfig.ATTACK_GEISHA_ATTACK)
        {
            if (attributes.state == GeishaAttributes.GeishaState.Active)
            {
                // The one-second grace covers the frames after SetTarget before the agent speeds
                // up from zero velocity.
                if (nvAgent.velocity.sqrMagnitude <= 0 && Time.time - activationTime > 1.0f)
                {
                    attributes.state = GeishaAttributes.GeishaState.Dead;
                    // E.g. arriving at t=12 with lifeTime 5 expires at t=17; with lifeTime
                    // float.MaxValue it never expires.
                    expireTime = Time.time + attributes.lifeTime;
                }

            }
        }
    }

    private void Move()
    {
        if (attributes.storeObjectType == GameConfig.ATTACK_GEISHA_ATTACK)
        {
            // GetTarget sets the state itself, so finding a target flips it to Active here as
            // well.
            if (attributes.state == GeishaAttributes.GeishaState.Idle)
            {
                if (GetTarget())
                {
                    nvAgent.destination = currentTarget.position;
                    attributes.state = GeishaAttributes.GeishaState.Active;
                }
                else
                {
                    nvAgent.destination = StandardGameplayObjects.playerPhysicsBody.position
                        + StandardGameplayObjects.playerPhysicsBody.forward * followDistance;
                }
            }
            else if (attributes.state == GeishaAttributes.GeishaState.Active)
            {
                // Re-picks the nearest target each frame; with none on screen GetTarget drops the
                // state to Idle and currentTarget keeps the previous target.
                GetTarget();
                // Stopping on contact keeps it at the boss instead of pushing into it.
                if (onTarget)
                {
                    nvAgent.Stop();
                }
                else
                {
                    nvAgent.destination = currentTarget.position;
                }
            }
        }
        else
        {
            // Active non-attack companions keep the destination given by SetTarget.
            if (attributes.state == GeishaAttributes.GeishaState.Idle)
            {
                nvAgent.destination = StandardGameplayObjects.playerPhysicsBody.position
                    + StandardGameplayObjects.playerPhysicsBody.forward * followDistance;
            }
        }
    }

    private void Animate()
    {
        // The shadow type shows only the marker at its destination and plays no model animation.
        if (attributes.storeObjectType == GameConfig.ATTACK_GEISHA_SHADOW)
        {
            if (attributes.state == GeishaAttributes.GeishaState.Active)
            {
                marker.active = true;
                marker.GetComponent<HTSpriteSheet>().Play();
                marker.transform.position = nvAgent.destination + Vector3.up;
            }
            return;
        }

        switch (attributes.state)
        {
            // Idle hides the marker; attack and decoy pick a clip by whether the agent is moving.
            case GeishaAttributes.GeishaState.Idle:
                marker.active = false;
                switch (attributes.storeObjectType)
                {
                    case GameConfig.ATTACK_GEISHA_ATTACK:
                        if (nvAgent.velocity.sqrMagnitude > 0)
                        {
                            geishaModelPrefab.animation.CrossFade("Run");
                        }
                        else
                        {
                            geishaModelPrefab.animation.CrossFade("Idle");
                        }
                        break;
                    case GameConfig.ATTACK_GEISHA_DECOY:
                        if (nvAgent.velocity.sqrMagnitude > 0)
                        {
                            geishaModelPrefab.animation.CrossFade("Run");
                        }
                        else
                        {
                            geishaModelPrefab.animation.CrossFade("Idle0");
                        }
                        break;
                    default:
                        geishaModelPrefab.animation.CrossFade("Idle");
                        break;
                }
                
                break;
            case GeishaAttributes.GeishaState.Active:
                // The marker is placed one unit above the agent's destination.
                marker.active = true;
                marker.GetComponent<HTSpriteSheet>().Play();
                marker.transform.position = nvAgent.destination + Vector3.up;

                switch(attributes.storeObjectType)
                {
                    case GameConfig.ATTACK_GEISHA_ATTACK:
                        geishaModelPrefab.animation.CrossFade("Attack1");
                        // The attack type hides the marker again right after showing it, so it
                        // never stays visible.
                        marker.active = false;
                        break;
                    default:
                        geishaModelPrefab.animation.CrossFade("Run");
                        break;
                }
                break;
            
            case GeishaAttributes.GeishaState.Dead:
                // Only the attack and decoy types have a death clip; the others keep their last
                // animation.
                switch (attributes.storeObjectType)
                {
                    case GameConfig.ATTACK_GEISHA_ATTACK:
                        geishaModelPrefab.animation.CrossFade("Death");
                        break;
                    case GameConfig.ATTACK_GEISHA_DECOY:
                        geishaModelPrefab.animation.CrossFade("Idle1");
                        break;
                }
                break;
        }
    }

    public void Spawn(Vector3 position)
    {
    }

    public override void Reset(Vector3 position)
    {
        ResetCharacter(position);
    }

    /// <summary>
    /// Resets at the follow point behind the player.
    /// </summary>
    public void Reset()
    {
        Reset(StandardGameplayObjects.playerPhysicsBody.position
            + StandardGameplayObjects.playerPhysicsBody.forward * followDistance);
    }

    /// <summary>
    /// The object must be active before StartCoroutine, since a coroutine cannot start on an
    /// inactive object.
    /// </summary>
    public override void Activate()
    {
        gameObject.active = true;
        StartCoroutine(SpawnCycle(true));

        AudioManager.Instance.PlayAudio(AudioAssets.GEISHA_SUMMON);
    }

    private IEnumerator SpawnCycle(bool spawning)
    {
        spawnEffect.gameObject.active = true;
		spawnEffect.Play();
		// The spawn or despawn effect plays for one second before the state changes.
		yield return new WaitForSeconds(1.0f);
        if (spawning)
        {
            attributes.state = GeishaAttributes.GeishaState.Idle;
            // Only the attack type gets a timed expiry; GetTarget may already switch it to Active.
            if (attributes.storeObjectType == GameConfig.ATTACK_GEISHA_ATTACK)
            {
                GetTarget();
                expireTime = Time.time + attributes.lifeTime;
            }
            else
            {
                // Other types end through CheckHealth: on death, or after arriving somewhere and
                // running out their lifetime.
                expireTime = float.MaxValue;
            }

            // Counts one use per spawn in the player's special stats.
            PlayerProgress.GetInstance().AddSpecialStat(GameConfig.SPECIAL_STAT_GEISHAS_USED, 1, false);
        }
        else
        {
            StandardGameplayObjects.player.GetComponent<PlayerControl>().OnGeishaComplete();
            if (attributes.storeObjectType == GameConfig.ATTACK_GEISHA_DECOY)
            {
                // Ending a decoy hands enemy targeting back to the player.
                StandardGameplayObjects.enemyTarget = StandardGameplayObjects.playerPhysicsBody;
            }
            else if (attributes.storeObjectType == GameConfig.ATTACK_GEISHA_SHADOW)
            {
                // Every enemy within attackRange is stopped and damaged with a direction pointing
                // away from this body; each hit collider needs a NavMeshAgent and an EnemyControl
                // on its parent.
                Collider[] colliders = Physics.OverlapSphere(physicsBody.transform.position,
                    attributes.attackRange, StandardGameplayObjects.enemyLayerMask);
                for (int j = 0; j < colliders.Length; j++)
                {
                    colliders[j].gameObject.GetComponent<NavMeshAgent>().Stop();
                    Vector3 dir = colliders[j].transform.position - physicsBody.transform.position;
                    dir.Normalize();
                    colliders[j].transform.parent.gameObject.GetComponent<EnemyControl>().TakeDamage(
                        attributes.damage, attributes.attackRange, dir, CharacterControl.DamageType.SHADOW_GEISHA);
                }

                // Same pass for bosses, whose parents must carry BasicBossControl.
                colliders = Physics.OverlapSphere(physicsBody.transform.position,
                    attributes.attackRange, StandardGameplayObjects.bossLayerMask);
                for (int j = 0; j < colliders.Length; j++)
                {
                    colliders[j].gameObject.GetComponent<NavMeshAgent>().Stop();
                    Vector3 dir = colliders[j].transform.position - physicsBody.transform.position;
                    dir.Normalize();
                    colliders[j].transform.parent.gameObject.GetComponent<BasicBossControl>().TakeDamage(
                        attributes.damage, attributes.attackRange, dir, CharacterControl.DamageType.SHADOW_GEISHA);
                }

                // The explosion is placed 15 units from the body toward the main camera.
                Instantiate(ResourceLoader.Load("Effects/Explode06"),
                    physicsBody.transform.position - StandardGameplayObjects.mainCamera.transform.forward * 15f,
                    Quaternion.identity);
            }
        }
        // Keeps the hierarchy active after a spawn and hides it after a despawn.
        gameObject.SetActiveRecursively(spawning);
    }

    public bool GetTarget()
    {
        CharacterControl closestEnemy = null;
        // Only on-screen enemies with an active physics body count; the smallest GetDistance wins
        // and ties keep the first one found.
        foreach (EnemyControl e in StandardGameplayObjects.FindObjectsOfType<EnemyControl>())
        {
            if (closestEnemy == null)
            {
                if (e.IsOnScreen() && e.GetPhysicsBody().active)
                {
                    closestEnemy = e;
                }
            }
            else if (e.IsOnScreen() && e.GetPhysicsBody().active)
            {
                if (e.GetDistance() < closestEnemy.GetDistance())
                {
                    closestEnemy = e;
                }
            }
        }
        // Bosses compete with the best enemy found so far, so a closer boss replaces it.
        foreach (BasicBossControl b in StandardGameplayObjects.FindObjectsOfType<BasicBossControl>())
        {
            if (closestEnemy == null)
            {
                if (b.IsOnScreen() && b.GetPhysicsBody().active)
                {
                    closestEnemy = b;
                }
            }
            else if (b.IsOnScreen() && b.GetPhysicsBody().active)
            {
                if (b.GetDistance() < closestEnemy.GetDistance())
                {
                    closestEnemy = b;
                }
            }
        }

        // The state changes here as a side effect, so callers such as Move and SpawnCycle also
        // switch Idle and Active through this.
        if (closestEnemy == null)
        {
            attributes.state = GeishaAttributes.GeishaState.Idle;
            return false;
        }
        else
        {
            attributes.state = GeishaAttributes.GeishaState.Active;
            currentTarget = closestEnemy.GetPhysicsBody().transform;
            return true;
        }
    }

    public bool SetTarget(Vector3 target)
    {
        // Ignored while the body is inactive; returns whether the order was taken.
        if (physicsBody.active)
        {
            attributes.state = GeishaAttributes.GeishaState.Active;
            if (attributes.storeObjectType == GameConfig.ATTACK_GEISHA_DECOY)
            {
                // A moving decoy becomes the target for enemies until SpawnCycle hands it back on
                // despawn.
                StandardGameplayObjects.enemyTarget = physicsBody.transform;

                AudioManager.Instance.PlayAudio(AudioAssets.GEISHA_DECOY_MOVE);
            }
            else if (attributes.storeObjectType == GameConfig.ATTACK_GEISHA_SHADOW)
            {
                AudioManager.Instance.PlayAudio(AudioAssets.GEISHA_SHADOW_MOVE);
            }

            nvAgent.destination = target;
            // Starts the one-second grace that CheckHealth uses before treating a stop as arrival.
            activationTime = Time.time;
            return true;
        }
        return false;
    }

    void OnDrawGizmos()
    {
        // Only in play mode, where nvAgent has been set up.
        if (Application.isPlaying)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(nvAgent.destination, 2f);
        }
    }
}
