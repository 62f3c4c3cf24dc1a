/*
 * Checks single gameplay mechanics on the Forest level. Fresh resets the scene and fills the first
 * inventory slots before Load, so the HUD builds from them. Each test places zombies with
 * GameplayScene.Enemy, drives input and time through Scene and Host, and reads the private
 * attributes of the player and the zombies through GameplayScene.Field. Values derived from config
 * are checked against the formulas written in the asserts.
 */
using UnityEngine;
using Xunit;

public class GameplayTests
{
	const string Forest = "CAMPAIGN_LEVEL_FOREST";

	static PlayerProgress Fresh(params string[] slotItems)
	{
		Scene.Fresh();
		PlayerProgress progress = PlayerProgress.GetInstance();
		for (int i = 0; i < slotItems.Length; i++)
			progress.itemSlots[GameConfig.INVENTORY_SLOT_TAG + i] = new PlayerProgress.ItemSlot { unlocked = true, itemName = slotItems[i] };
		return progress;
	}

	static PlayerAttributes Stats(PlayerControl player) => GameplayScene.Field<PlayerAttributes>(player);
	static float Health(EnemyControl zombie) => GameplayScene.Field<EnemyAttributes>(zombie).health;
	static Vector3 Near(float x, float z) => GameplayScene.PlayerAt + new Vector3(x, 0, z);
	/// <summary>
	/// Slot tests treat an enabled collider as meaning the slot can still be tapped.
	/// </summary>
	static bool Usable(int slot) => GameObject.Find(GameConfig.INVENTORY_SLOT_TAG + slot).collider.enabled;

	[Fact]
	public void BootstrapBuildsTheLevelAndSpawnsTheSelectedNinja()
	{
		// Slot 0 holds tea, slot 1 holds speed demon, Aki is selected with health stat level 2,
		// and music is switched off.
		PlayerProgress progress = Fresh("STORE_OBJECT_TEA_2", GameConfig.STORE_OBJECT_SPEED_DEMON);
		string aki = GameConfig.MAIN_CHARACTER_AKI;
		progress.currentSelectedMainCharacter = aki;
		progress.GetCharacterStatLevel(aki).statLevel[GameConfig.CHARACTER_STAT_HEALTH] = 2;
		Settings.GetInstance().musicVolume = false;
		GameConfig config = GameConfig.GetInstance();

		PlayerControl player = GameplayScene.Load(Forest, 0, 1);

		Assert.Empty(Host.exceptions);
		// The expected difficulty-1 headcount is written as 75 / 3 + 40, which is 65.
		Assert.Equal("0/" + (75 / 3 + 40), StandardGameplayObjects.killCounter.text);
		// At difficulty 1 the pools hold fast zombies and the attack-geisha decoy; the last test
		// checks that easy level 0 has no fast ones.
		Assert.NotNull(StandardGameplayObjects.GetCharacter("ENEMY_TYPE_FAST", false));
		Assert.NotNull(StandardGameplayObjects.GetCharacter(GameConfig.ATTACK_GEISHA_DECOY, false));
		Assert.Equal(GameObject.Find("PlayerStart").transform.position, GameplayScene.PlayerAt);
		Assert.True(GameObject.Find(GameConfig.INVENTORY_SLOT_TAG + 0).transform.FindChild("STORE_OBJECT_TEA_2(Clone)").renderer.enabled);
		Assert.False(GameObject.Find("Music").GetComponent<AudioSource>().enabled);
		Assert.True(GameObject.Find("Ambient").GetComponent<AudioSource>().enabled);
		Assert.True(StandardGameplayObjects.playerPhysicsBody.FindChild("Aki(Clone)").gameObject.activeInHierarchy);
		Assert.Equal(1f, GameObject.Find("HealthBarScale").transform.localScale.x);
		PlayerAttributes stats = Stats(player);
		// Max health, damage and speed are derived from Aki's configured stats with the factors
		// written here.
		Assert.Equal(6 + config.GetMainCharacterStat(aki, GameConfig.CHARACTER_STAT_HEALTH), stats.maxHealth);
		Assert.Equal(config.GetMainCharacterStat(aki, GameConfig.CHARACTER_STAT_DAMAGE) / 4.5f, stats.damage, 4);
		Assert.Equal((10 + config.GetMainCharacterStat(aki, GameConfig.CHARACTER_STAT_SPEED)) * 1.25f, stats.movementSpeed, 4);
		// A fresh ninja starts with 3 shurikens.
		Assert.Equal("3", GameObject.Find("ShurikenText").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void DrawnPathMovesTheNinjaAndAttacksWhatItTouches()
	{
		Fresh();
		PlayerControl player = GameplayScene.Load(Forest, 0, 1);
		Vector3 start = GameplayScene.PlayerAt;
		EnemyControl zombie = GameplayScene.Enemy(Near(0, 5));
		Host.Step();
		float before = Health(zombie);
		PlayerAttributes stats = Stats(player);

		// The drag runs from the ninja through the zombie at z 5 to z 12. Within a second the
		// zombie is hurt, attack time has drained and the ninja has moved more than 8 units.
		Scene.Drag(start, Near(0, 3), Near(0, 6), Near(0, 9), Near(0, 12));
		Host.RunFor(1f);
		Assert.True(Health(zombie) < before);
		Assert.True(stats.attackTimeRemaining < stats.maxAttackTimeRemaining);
		Assert.True(GameplayScene.PlayerAt.z > start.z + 8);
		// Ten seconds later attack time has refilled exactly to its maximum.
		Host.RunFor(10f);
		Assert.Equal(stats.maxAttackTimeRemaining, stats.attackTimeRemaining);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TappingAZombieThrowsShurikensUntilTheyRunOut()
	{
		Fresh();
		PlayerControl player = GameplayScene.Load(Forest, 0, 1);
		EnemyControl zombie = GameplayScene.Enemy(Near(4, 4));
		EnemyControl other = GameplayScene.Enemy(Near(-4, 4));
		Host.Step();
		float before = Health(zombie);

		// Tapping one unit above the zombie's body throws a star at once, dropping the count from
		// 3 to 2.
		Scene.Tap(zombie.GetPhysicsBody().transform.position + Vector3.up);
		Assert.Equal(2, player.GetShurikenCount());
		Host.Run(3);
		Assert.True(Health(zombie) < before);
		Scene.Tap(zombie.GetPhysicsBody().transform.position + Vector3.up);
		// The two further taps use up the stars and kill the zombie, which counts as one shuriken
		// kill.
		Scene.Tap(zombie.GetPhysicsBody().transform.position + Vector3.up);
		Host.Run(3);
		Assert.Equal(0, player.GetShurikenCount());
		Assert.Equal(1, GameplayScene.Stat(GameConfig.SPECIAL_STAT_SHURIKEN_KILLS));

		before = Health(other);
		// With no stars left, the tap deals no damage and plays the error effect on the shuriken
		// slot.
		Scene.Tap(other.GetPhysicsBody().transform.position + Vector3.up);
		Host.Step();
		Assert.Equal(before, Health(other));
		Assert.True(GameObject.Find("ShurikenSlot").transform.FindChild("ErrorEffect").GetComponent<HTSpriteSheet>().IsPlaying());
		// After 4 seconds one star has come back.
		Host.RunFor(4f);
		Assert.Equal(1, player.GetShurikenCount());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DoubleTappingTheNinjaThrowsTheKunaiRingWithinRangeAndCooldown()
	{
		Fresh();
		PlayerControl player = GameplayScene.Load(Forest, 0, 1);
		EnemyControl near = GameplayScene.Enemy(Near(5, 0));
		EnemyControl far = GameplayScene.Enemy(Near(0, 13));
		Host.Step();
		float nearBefore = Health(near), farBefore = Health(far);

		// A double tap on the ninja uses one special. It hurts the zombie 5 units away and leaves
		// the one 13 away untouched.
		Scene.Tap(GameplayScene.PlayerAt + Vector3.up, 2);
		Assert.Equal(2, player.GetSpecialCount());
		Assert.True(Health(near) < nearBefore);
		Assert.Equal(farBefore, Health(far));
		// An immediate second double tap is ignored; after half a second another one goes through.
		Scene.Tap(GameplayScene.PlayerAt + Vector3.up, 2);
		Assert.Equal(2, player.GetSpecialCount());
		Host.RunFor(0.5f);
		Scene.Tap(GameplayScene.PlayerAt + Vector3.up, 2);
		Assert.Equal(1, player.GetSpecialCount());
		// After 5 seconds the count is back to 2.
		Host.RunFor(5f);
		Assert.Equal(2, player.GetSpecialCount());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HudSlotItemsRestoreTheNinjaAndCountDownTheirUses()
	{
		PlayerProgress progress = Fresh("STORE_OBJECT_TEA_2", "STORE_OBJECT_RICE_1", GameConfig.STORE_OBJECT_RAMEN_0, GameConfig.STORE_OBJECT_RAMEN_0);
		PlayerControl player = GameplayScene.Load(Forest, 0, 1);
		PlayerAttributes stats = Stats(player);

		// Tea refills attack time and its slot stays usable; rice refills health and empties its
		// slot.
		stats.attackTimeRemaining = 0;
		GameplayScene.TapHud(GameConfig.INVENTORY_SLOT_TAG + 0);
		Assert.Equal(stats.maxAttackTimeRemaining, stats.attackTimeRemaining);
		Assert.True(Usable(0));
		stats.health = 1;
		GameplayScene.TapHud(GameConfig.INVENTORY_SLOT_TAG + 1);
		Assert.Equal(stats.maxHealth, stats.health);
		Assert.False(Usable(1));

		// Ramen blocks damage at once. Five seconds later damage lands again, reduced by armour.
		GameplayScene.TapHud(GameConfig.INVENTORY_SLOT_TAG + 2);
		player.TakeDamage(5, CharacterControl.DamageType.REGULAR_ZOMBIE);
		Assert.Equal(stats.maxHealth, stats.health);
		Host.RunFor(5f);
		player.TakeDamage(5, CharacterControl.DamageType.REGULAR_ZOMBIE);
		Assert.Equal(stats.maxHealth - 5 * stats.armour, stats.health, 4);

		// SaveSlots writes the remaining uses back: tea 2 becomes tea 1, rice is cleared and the
		// untouched ramen in slot 3 is kept.
		player.SaveSlots();
		Assert.Equal("STORE_OBJECT_TEA_1", progress.itemSlots[GameConfig.INVENTORY_SLOT_TAG + 0].itemName);
		Assert.Equal(string.Empty, progress.itemSlots[GameConfig.INVENTORY_SLOT_TAG + 1].itemName);
		Assert.Equal(GameConfig.STORE_OBJECT_RAMEN_0, progress.itemSlots[GameConfig.INVENTORY_SLOT_TAG + 3].itemName);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PassiveItemsBoostTheNinjaAndCannotBeUsedUp()
	{
		Fresh(GameConfig.STORE_OBJECT_ELIXER_1, GameConfig.STORE_OBJECT_STAR_0, GameConfig.STORE_OBJECT_SHURIKEN_1, GameConfig.STORE_OBJECT_SPECIAL_BOOST_0);
		PlayerControl player = GameplayScene.Load(Forest, 0, 1);
		PlayerAttributes stats = Stats(player);
		GameConfig.MainCharacter ryu = GameConfig.GetInstance().mainCharacters[GameConfig.MAIN_CHARACTER_RYU];
		// The passive items set special range to 1.25 times Ryu's and the shuriken charge rate to
		// 3.2.
		Assert.Equal(ryu.specialRange * 1.25f, stats.specialRange, 4);
		Assert.Equal(3.2f, stats.shurikenChargeRate, 4);
		// Recovery follows 1.5 * ((stat - 4) * 0.25 + 0.5); a stat of 6 gives 1.5.
		Assert.Equal(1.5f * ((GameConfig.GetInstance().GetMainCharacterStat(GameConfig.MAIN_CHARACTER_RYU, GameConfig.CHARACTER_STAT_RECOVERY) - 4) * 0.25f + 0.5f), stats.attackRecoveryRate, 4);

		// Tapping a passive slot leaves it usable.
		GameplayScene.TapHud(GameConfig.INVENTORY_SLOT_TAG + 0);
		Assert.True(Usable(0));
		EnemyControl zombie = GameplayScene.Enemy(Near(4, 4));
		Host.Step();
		Scene.Tap(zombie.GetPhysicsBody().transform.position + Vector3.up);
		Host.RunFor(0.5f);
		// One tap kills the zombie, and half a second later the count already stands at 2.
		Assert.Equal(2, player.GetShurikenCount());
		Assert.Equal(1, GameplayScene.Stat(GameConfig.SPECIAL_STAT_SHURIKEN_KILLS));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GeishaCompanionsAttackDecoyAndExplode()
	{
		Fresh("STORE_OBJECT_ATTACK_GEISHA_ATTACK", "STORE_OBJECT_ATTACK_GEISHA_DECOY", "STORE_OBJECT_ATTACK_GEISHA_SHADOW", "STORE_OBJECT_ATTACK_GEISHA_DECOY_1");
		PlayerControl player = GameplayScene.Load(Forest, 0, 1);
		// The attack geisha must kill the zombie at (8, 6) within 15 seconds.
		GameplayScene.Enemy(Near(8, 6));
		GameplayScene.TapHud(GameConfig.INVENTORY_SLOT_TAG + 0);
		Host.RunFor(15f);
		Assert.Equal(1, GameplayScene.Stat(GameConfig.SPECIAL_STAT_ATTACK_GEISHA_KILLS));

		GameplayScene.Enemy(Near(-8, 8));
		GameplayScene.TapHud(GameConfig.INVENTORY_SLOT_TAG + 1);
		Host.RunFor(1.1f);
		// After the decoy has had 1.1 seconds, a tap places it. Enemies then target the geisha's
		// body, and 14 seconds later they target the player again.
		Scene.Tap(Near(6, -4));
		Host.Step();
		Transform decoy = StandardGameplayObjects.enemyTarget;
		Assert.NotNull(decoy.parent.GetComponent<GeishaControl>());
		Host.RunFor(14f);
		Assert.Same(StandardGameplayObjects.playerPhysicsBody, StandardGameplayObjects.enemyTarget);

		GameplayScene.TapHud(GameConfig.INVENTORY_SLOT_TAG + 2);
		Host.RunFor(1.1f);
		// The shadow geisha, placed the same way, gets one kill, bringing the geishas used to 3.
		Scene.Tap(Near(0, -2));
		Host.RunFor(12f);
		Assert.Equal(1, GameplayScene.Stat(GameConfig.SPECIAL_STAT_SHADOW_GEISHA_KILLS));
		Assert.Equal(3, GameplayScene.Stat(GameConfig.SPECIAL_STAT_GEISHAS_USED));

		Vector3 at = GameplayScene.PlayerAt;
		GameplayScene.TapHud(GameConfig.INVENTORY_SLOT_TAG + 3);
		// With the fourth item, a tap 5 units ahead moves the ninja more than 3 units forward
		// within a second.
		Scene.Tap(Near(0, 5));
		Host.RunFor(1f);
		Assert.True(GameplayScene.PlayerAt.z > at.z + 3);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void WandererChasesTheNinjaInFrontOfItButNotOneBehindIt()
	{
		Fresh();
		GameplayScene.Load(Forest);
		NavMeshAgent[] agents = new NavMeshAgent[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject wanderer = GameplayScene.Obj("Wanderer" + i, null, "Animation Rigidbody NavMeshAgent");
			GameplayScene.Obj("Model", wanderer.transform, "MeshRenderer");
			wanderer.transform.position = Near(0, 10);
			// Both wanderers stand 10 units ahead of the player. The first faces back toward the
			// player and the second faces away.
			wanderer.transform.rotation = Quaternion.LookRotation(i == 0 ? -Vector3.forward : Vector3.forward);
			wanderer.AddComponent<EnemyWander>();
			agents[i] = wanderer.GetComponent<NavMeshAgent>();
		}
		Host.Step();
		Assert.Empty(Host.exceptions);
		// After one step only the wanderer facing the player has the player's position as its
		// destination.
		Assert.Equal(GameplayScene.PlayerAt, agents[0].destination);
		Assert.NotEqual(GameplayScene.PlayerAt, agents[1].destination);
	}

	[Fact]
	public void DamageIsScaledByArmourAndHeldOffByCooldownStateAndGodMode()
	{
		Fresh();
		PlayerControl player = GameplayScene.Load(Forest, 0, 2);
		EnemyControl zombie = GameplayScene.Enemy(Near(10, 10));
		Host.Step();
		EnemyAttributes z = GameplayScene.Field<EnemyAttributes>(zombie);
		float health = z.health;
		// At difficulty 2 zombie armour is 0.8.
		Assert.Equal(0.8f, z.armour, 4);
		zombie.TakeDamage(1, CharacterControl.DamageType.NORMAL_ATTACK);
		// Two normal hits in a row remove only 0.8, so the second falls within the cooldown. The
		// shuriken hit with true still lands, for a total of 1.6.
		zombie.TakeDamage(1, CharacterControl.DamageType.NORMAL_ATTACK);
		Assert.Equal(health - 0.8f, z.health, 4);
		zombie.TakeDamage(1, CharacterControl.DamageType.SHURIKEN, true);
		Assert.Equal(health - 1.6f, z.health, 4);
		// Once the player's cooldown plus 0.1 seconds has passed, a normal hit lands again, for a
		// total of 2.4.
		Host.RunFor(player.GetCooldown() + 0.1f);
		zombie.TakeDamage(1, CharacterControl.DamageType.NORMAL_ATTACK);
		Assert.Equal(health - 2.4f, z.health, 4);

		PlayerAttributes stats = Stats(player);
		// Player armour is 1 - 0.05 * the armour stat; a stat of 4 gives 0.8.
		Assert.Equal(1 - 0.05f * GameConfig.GetInstance().GetMainCharacterStat(GameConfig.MAIN_CHARACTER_RYU, GameConfig.CHARACTER_STAT_ARMOUR), stats.armour, 4);
		stats.state = PlayerAttributes.PlayerState.Attacking;
		// Damage taken while Attacking is ignored. Idle damage is scaled by armour, and god mode
		// blocks further damage.
		player.TakeDamage(3, CharacterControl.DamageType.REGULAR_ZOMBIE);
		Assert.Equal(stats.maxHealth, stats.health);
		stats.state = PlayerAttributes.PlayerState.Idle;
		player.TakeDamage(3, CharacterControl.DamageType.REGULAR_ZOMBIE);
		Assert.Equal(stats.maxHealth - 3 * stats.armour, stats.health, 4);
		player.TurnOnGodMode();
		player.TakeDamage(3, CharacterControl.DamageType.REGULAR_ZOMBIE);
		Assert.Equal(stats.maxHealth - 3 * stats.armour, stats.health, 4);
	}

	[Fact]
	public void OneTimeUpgradesRaiseLimitsAndStarsRefillOneEveryFourSecondsUpToThem()
	{
		PlayerProgress progress = Fresh();
		// Owning one pouch and one heavy kunai lifts the limits to 5 stars and 3 specials with
		// special damage 2. The HUD keeps only the heavy kunai icon.
		progress.inventory[GameConfig.STORE_OBJECT_SHURIKEN_POUCH].count = 1;
		progress.inventory[GameConfig.STORE_OBJECT_HEAVY_KUNAI].count = 1;
		PlayerControl player = GameplayScene.Load(Forest, 0, 1);
		PlayerAttributes stats = Stats(player);
		Assert.Equal(5, player.GetShurikenCount());
		Assert.Equal(3, player.GetSpecialCount());
		Assert.Equal(2f, stats.specialDamage);
		Assert.Null(GameObject.Find("HUDLightKunai"));
		Assert.NotNull(GameObject.Find("HUDHeavyKunai"));

		stats.shurikenCount = 3;
		// Starting from 3 stars, none return by 3.9 seconds and one arrives by 4.1. Eight more
		// seconds fill the stars to 5 and update the text.
		Host.RunFor(3.9f);
		Assert.Equal(3, player.GetShurikenCount());
		Host.RunFor(0.2f);
		Assert.Equal(4, player.GetShurikenCount());
		Host.RunFor(8f);
		Assert.Equal(5, player.GetShurikenCount());
		Assert.Equal("5", GameObject.Find("ShurikenText").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void EasyEarlyLevelsDropHeavyAndFastZombiesAndLowerTheHeadcount()
	{
		Fresh();
		GameplayScene.Load(Forest, 0, 0);
		Assert.Null(StandardGameplayObjects.GetCharacter("ENEMY_TYPE_FAST", false));
		int pooled = 0;
		// Each object taken is activated so the next call returns a different one, which counts
		// the standard pool until it runs out.
		for (GameObject go; (go = StandardGameplayObjects.GetCharacter("ENEMY_TYPE_STANDARD", false)) != null; pooled++) go.active = true;
		// 10 * 3 / 4 is 7 in integer arithmetic, and the headcount drops to 25.
		Assert.Equal(10 * 3 / 4, pooled);
		Assert.Equal("0/25", StandardGameplayObjects.killCounter.text);
	}
}
