/*
 * Holds the player character's stats and its per-run gauges and counts. The constructor turns raw
 * config stat values into gameplay numbers with the Calc helpers, then applies owned one-time
 * store upgrades to caps and multipliers. It then calls ResetAttributes to fill the current values
 * from those maxima. ResetAttributes can be called again to restore a fresh state without
 * recomputing stats.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAttributes : CharacterAttributes {

    public enum PlayerState {Idle, Moving, Attacking, Shuriken, Dead, BossIntro, Knockdown, Geisha};
	public enum GeishaState {Selected, Active, Inactive};

	public PlayerState state;
	public GeishaState geishaState;
	
	public string currentGeisha;
	public float specialRange;
	/* Attack Gauge */
	public float attackTimeRemaining;			//Remaining time on attack meter
	public float maxAttackTimeRemaining;		//Time at which the attack meter starts
	
	
	/* Special Attack Cooldown */
	public readonly float specialCooldown = 0.5f;
	public float specialCooldownRemaining;
	
	public float shurikenChargeProgress;
	public float shurikenChargeRate = 4f;
	public float specialChargeProgress;
	public readonly float specialChargeRate = 5f;
	
	public int shurikenCount;
	public int maxShurikenCount;
	public int specialCount;
	public int maxSpecialCount;
	
	public float specialDamage;
	public float shurikenDamage;
	/* Stats from experience tree */
	public float attackDecayRate;				//Rate at which the attack gauge goes down
	public float attackRecoveryRate;			//Rate at which the attack meter recovers while not attacking
	public float armour;
	
	public int attackDamageLevel = 1;
	public int shurikensPerTap = 1;

	public bool resurrectionEquipped = false;
	
	public PlayerAttributes (GameConfig.MainCharacter config, string configKey) : base(config, configKey) 
	{
		specialRange = config.specialRange;
		attackDecayRate = GameConfig.MainCharacter.attackDecayRate;
		// damage, movementSpeed, maxHealth and health are inherited fields that are overwritten
		// here with converted stat values.
		damage = CalcDamage(GameConfig.GetInstance().GetMainCharacterStat(configKey, GameConfig.CHARACTER_STAT_DAMAGE));
		armour = CalcArmour(GameConfig.GetInstance().GetMainCharacterStat(configKey, GameConfig.CHARACTER_STAT_ARMOUR));
		maxAttackTimeRemaining = CalcAttackTime(GameConfig.GetInstance().GetMainCharacterStat(configKey, GameConfig.CHARACTER_STAT_ATTACK_TIME));
		attackRecoveryRate = CalcRecoveryRate(GameConfig.GetInstance().GetMainCharacterStat(configKey, GameConfig.CHARACTER_STAT_RECOVERY));
		movementSpeed = CalcSpeed(GameConfig.GetInstance().GetMainCharacterStat(configKey, GameConfig.CHARACTER_STAT_SPEED));
		maxHealth = CalcHealth(GameConfig.GetInstance().GetMainCharacterStat(configKey, GameConfig.CHARACTER_STAT_HEALTH));
		
		specialDamage = 1.0f;
		shurikenDamage = 1.0f;

		// These defaults must be set before ApplyNonLoadoutUpgrades, which may raise them to 5.
		maxShurikenCount = 3;
		maxSpecialCount = 3;
		
		shurikensPerTap = 1;
		
		attackDamageLevel = GameConfig.GetInstance().GetMainCharacterStatLevel(configKey, GameConfig.CHARACTER_STAT_DAMAGE);
		
		ApplyNonLoadoutUpgrades();
		
		// Runs last so the counts fill to any upgraded maximum rather than the default 3.
		ResetAttributes(config);
	}
	
	public void ResetAttributes(GameConfig.MainCharacter config) 
	{
		state = PlayerState.Idle;
		
		// The attack gauge starts full and health starts at its maximum.
		attackTimeRemaining = maxAttackTimeRemaining;
		
		health = maxHealth;
		
		geishaState = GeishaState.Inactive;
		
		shurikenCount = maxShurikenCount;
		shurikenChargeProgress = 0;
		
		specialCount = maxSpecialCount;
		specialChargeProgress = 0;
	}
	
	private float CalcRecoveryRate(float statValue)
	{
		// A stat of 4 gives 0.5 and a stat of 6 gives 1.0; each point adds 0.25.
		return ((statValue - 4)* 0.25f) + 0.5f;
	}
	
	private float CalcHealth(float statValue)
	{
		// A stat of 4 gives 10 health.
		return 6 + statValue;
	}
	
	private float CalcSpeed(float statValue)
	{
		// A stat of 2 gives a speed of 12.
		return 10 + statValue;	
	}
	
	private float CalcAttackTime(float statValue)
	{	
		// Scales distance from 3.5 by 0.538; a stat of 5 gives 1.5 × 0.538 + 3.5 = 4.307.
		return ((statValue - 3.5f) * 0.538f + 3.5f);
	}
	
	private float CalcDamage(float statValue)
	{
		// A stat of 9 gives 2.
		return statValue/4.5f;	
	}
	
	private void ApplyNonLoadoutUpgrades()
	{
		foreach(KeyValuePair<string, GameConfig.StoreObject> kvp in GameConfig.GetInstance().storeObjects)
		{
			// Only one-time purchases that the player owns, with an inventory count above zero,
			// apply.
			if (kvp.Value.oneTimePurchase && PlayerProgress.GetInstance().inventory[kvp.Key].count > 0)
			{
				// Keys are matched by substring, and the else-if chain applies only the first
				// match for each key.
				if (kvp.Key.Contains(GameConfig.STORE_OBJECT_SHURIKEN_POUCH))
					maxShurikenCount = 5;
				else if (kvp.Key.Contains(GameConfig.STORE_OBJECT_KUNAI_POUCH))
					maxSpecialCount = 5;
				else if (kvp.Key.Contains(GameConfig.STORE_OBJECT_HEAVY_SHURIKEN))
					shurikenDamage *= 2f;
				else if (kvp.Key.Contains(GameConfig.STORE_OBJECT_HEAVY_KUNAI))
					specialDamage *= 2f;
			}
		}
	}
}
