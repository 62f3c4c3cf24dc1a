/// <summary>
/// Data for the shared boss AI, built from the boss's GameConfig entry.
/// </summary>
public class BasicBossAttributes : CharacterAttributes
{
	public BasicBossState state;

	/// <summary>
	/// How long remains of takeDamageCooldown, during which regular hits do not land.
	/// </summary>
	public float remainingCooldown;
	public float takeDamageCooldown;

	/// <summary>
	/// Multiplier on the damage the boss takes: 1 takes hits in full, 0.5 halves them.
	/// </summary>
	public float armour;
	public float specialDamage;
	public float introWalkDelay;

	public BasicBossAttributes(GameConfig.Boss config, string configKey) : base(config, configKey)
	{
		armour = config.armour;
		specialDamage = config.specialDamage;
		introWalkDelay = config.introWalkDelay;
	}

	/// <summary>
	/// Idle is the state before the intro ends (or the arena activation).
	/// </summary>
	public enum BasicBossState
	{
		Idle,
		Moving,
		Attacking,
		Special,
		EndSpecial,
		Dead
	}
}
