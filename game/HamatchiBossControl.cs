using UnityEngine;

/// <summary>
/// Simple chasing boss with no special moves; it starts its own intro when activated.
/// </summary>
public class HamatchiBossControl : BasicBossControl
{
	private Transform neckPos;

	public HamatchiBossControl()
	{
	}
	
	protected override void Start()
	{
		base.Start();
		target = StandardGameplayObjects.playerPhysicsBody;
		// Uses the player's cooldown as its damage-immunity window so each player attack lands at
		// most once.
		attributes.takeDamageCooldown = StandardGameplayObjects.player.GetComponent<PlayerControl>().GetCooldown();
	}
	
	protected override void Update()
	{
		// Base Update runs first; the state and Dead checks below see the state it leaves.
		base.Update();
		// if an enemy is in dying/despawn state, no need to run this Update anymore
		if(attributes.state == BasicBossAttributes.BasicBossState.Dead)
			return;
		
		UpdateZombieMarker();

		// if this zombie has no health, then it is a dying, it should be disabled from the level
		// This code is a failsafe, so it should never trigger because attributes.state
		//   should be Dead
		if(attributes.health <= 0)
		{
			attributes.health = 0;
			attributes.state = BasicBossAttributes.BasicBossState.Dead;
		}

	    switch(attributes.state) {
			case BasicBossAttributes.BasicBossState.Moving:	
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
	    }
		
		attributes.remainingCooldown -= Time.deltaTime;
	}
	
	public override void Activate()
	{
		base.Activate();
		// Starts the intro here on activation, after base setup.
		StartCoroutine(IntroSequence());
	}
}
