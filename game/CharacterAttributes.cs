/*
 * Extends the size data with combat and movement values read from a character config. The starting
 * health is kept as maxHealth, and an armour formula is added.
 */
using UnityEngine;

public class CharacterAttributes:BasicCharacterAttributes {

	public float health, movementSpeed, acceleration, damage, preDamageCooldown, postDamageCooldown;
	public Color color;
	public float attackRange, maxHealth;

	public CharacterAttributes(GameConfig.Character config, string configKey) : base(config, configKey) {
		ResetAttributes(config);
		this.movementSpeed = config.movementSpeed;
		this.damage = config.damage;
		this.configKey = configKey;
		this.heightOffset = new Vector3(0, config.height, 0);
		this.preDamageCooldown = config.preDamageCooldown;
		this.postDamageCooldown = config.postDamageCooldown;
		this.color = new Color(config.colorR, config.colorG, config.colorB);
		this.attackRange = config.attackRange;
		this.maxHealth = config.health;
	}

	public virtual void ResetAttributes(GameConfig.Character config) {
		health = config.health;
		movementSpeed = config.movementSpeed;
		acceleration = config.acceleration;
		damage = config.damage;
	}

	/// <summary>
	/// Returns a damage multiplier that falls by 0.05 per unit: 2 gives 0.9, 10 gives 0.5, and 20
	/// or more gives 0 or less.
	/// </summary>
	public virtual float CalcArmour(float statValue){
		return 1.0f-statValue*5/100;
	}
}
