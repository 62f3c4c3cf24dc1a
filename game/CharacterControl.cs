/*
 * Base for characters moved by a NavMeshAgent found among their children. SetConfig copies size
 * and movement values onto that agent, picks up an optional spawn effect, then passes the config
 * on to the base class. DoSlowUpdate runs SlowUpdate at most once per SlowUpdateCooldown seconds.
 */
using UnityEngine;

public abstract partial class CharacterControl : BasicCharacterControl {
	public enum DamageType{ REGULAR_ZOMBIE, BOSS_ZOMBIE, NORMAL_ATTACK, SHURIKEN, KUNAI, ATTACK_GEISHA, SHADOW_GEISHA}
	
	protected CharacterAttributes characterAttributes;
	protected NavMeshAgent nvAgent;
	protected bool touching;
	protected HTSpriteSheet spawnEffect;
	
	protected Animation bloodAnimation;
	
	private float lastSlowUpdate;
	public float SlowUpdateCooldown = 1f;
	
	public abstract void TakeDamage(float damage, DamageType damageType, bool ignoreCooldown=false);
	
	public abstract void ApplyDamage();

    public abstract void Activate();

    public abstract bool IsAlive();
	
	void Awake(){
		base.Awake();
		nvAgent = GetComponentInChildren<NavMeshAgent>();
		// Starting the timer here delays the first SlowUpdate by one full cooldown.
		lastSlowUpdate = Time.time;
	}
	
	protected void SetConfig(GameConfig.Character config){
		nvAgent.radius = config.radius;
		nvAgent.speed = config.movementSpeed;
		nvAgent.acceleration = config.acceleration;
		nvAgent.height = config.height;
		nvAgent.angularSpeed = config.angularSpeed;
		
		// The spawn effect is optional; without a child named SpawnEffect the field keeps its
		// previous value.
		if(physicsBody.transform.FindInChildren("SpawnEffect") != null){
			spawnEffect = physicsBody.transform.FindInChildren("SpawnEffect").GetComponent<HTSpriteSheet>();
		}
		base.SetConfig(config);
	}
	
	public virtual void TakeDamage(float damage, float distance, Vector3 direction, DamageType damageType){
		
	}
	
	public virtual void Pause(){
		
	}
	
	public virtual void Unpause(){
		
	}
	
	protected void ResetCharacter(Vector3 position){
		ResetBasicCharacter(position);
		touching = false;
	}
	
	public GameObject GetPhysicsBody(){
		return physicsBody;
	}
    
    public void Bleed() {
		
    }
	
	public void DoSlowUpdate(){
		// With cooldown 1 and lastSlowUpdate 10, a call at time 11 does nothing because the test
		// is strict. A call at 11.2 runs SlowUpdate and moves the mark to 11.2.
		if(lastSlowUpdate + SlowUpdateCooldown < Time.time){
			lastSlowUpdate = Time.time;
			SlowUpdate();
		}
	}
}
