/*
 * Drives each campaign boss through its attack cycle in a fresh engine and checks states, timings
 * and damage against the shared game config. Fight builds the bones the boss controls look up,
 * loads the boss's level, fires the headcount trigger and waits out the intro with the ninja at
 * the origin, so a point given by Z is a distance straight ahead of him. Hold pins the boss at a
 * spot while frames run, and Hurt and Kunai measure the health the ninja or the boss loses across
 * one action. Every test ends by checking that no frame threw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using State = BasicBossAttributes.BasicBossState;

public class BossTests
{
	/// <summary>
	/// Maps each boss config key to the level suffix that Fight appends to CAMPAIGN_LEVEL_TAG;
	/// BOSS_HOJO, for instance, loads the DOJO level.
	/// </summary>
	static readonly Dictionary<string, string> Levels = new Dictionary<string, string>
	{
		{ "BOSS_HAMATCHI", "HARBOUR" }, { "BOSS_HOJO", "DOJO" }, { "BOSS_KABUKI", "THEATRE" }, { "BOSS_DAIMYO", "CASTLE" },
		{ "BOSS_GARDEN", "GARDEN" }, { "BOSS_SHIZO", "CEMETERY" }, { "BOSS_TANGO", "MARKET" },
	};
	static PlayerControl Player => StandardGameplayObjects.playerControl;
	static PlayerAttributes Ninja => GameplayScene.Field<PlayerAttributes>(Player);
	static BasicBossAttributes Stats(BasicBossControl boss) => GameplayScene.Field<BasicBossAttributes>(boss);
	static GameConfig.Boss Config(string key) => GameConfig.GetInstance().bosses[key];
	static Transform Body(BasicBossControl boss) => boss.GetPhysicsBody().transform;
	/// <summary>
	/// A point on the z axis; with the ninja at the origin after Fight, Z(10) is ten units from
	/// him.
	/// </summary>
	static Vector3 Z(float z) => new Vector3(0, 0, z);

	/// <summary>
	/// Walks the slash-separated path from the parent, reusing a child that FindChild finds and
	/// creating one otherwise, so the same path given twice adds no second node. All the
	/// space-separated component names go on the last node only; empty entries are dropped, so the
	/// default adds none.
	/// </summary>
	static void Child(GameObject parent, string path, string components = "")
	{
		Transform t = parent.transform;
		foreach (string part in path.Split('/')) t = t.FindChild(part) ?? GameplayScene.Obj(part, t).transform;
		foreach (string c in components.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) t.gameObject.AddComponent(c);
	}

	/// <summary>The bones and effects the boss controls look up in their models, registered before the scene's plain prefabs.</summary>
	static void Models()
	{
		Child(GameplayScene.Prefab("Bosses/Hojo", "Animation"), "LHeel/LToe");
		Child(GameplayScene.Prefab("Bosses/Kabuki", "Animation"), "Trail", "TrailRenderer");
		Child(GameplayScene.Prefab("Bosses/Daimyo", "Animation"), "LWrist/LWeaponJoint");
		Child(GameplayScene.Prefab("Bosses/DaimyoDeath", "Animation"), "skin_DaimyoDeathRig", "SkinnedMeshRenderer");
		GameObject spikes = GameplayScene.Prefab("BossEffect/GardenBossSpikes", "Animation");
		Child(spikes, "GardenBossSpikeJoint1", "SkinnedMeshRenderer");
		Child(spikes, "SmokePuffs", "ParticleSystem");
		Child(spikes, "GroundRockHit", "ParticleSystem");
		GameObject tango = GameplayScene.Prefab("Bosses/Tango", "Animation");
		for (int i = 0; i < 5; i++) Child(tango, "MarketBossKnife" + i, "MeshRenderer TangoKnifeControl");
		Child(tango, "LFinger");
	}

	/// <summary>A campaign level with its boss, started by the headcount trigger; returns once the intro is over, with the ninja moved to the origin.</summary>
	static BasicBossControl Fight(string key, int difficulty = 0)
	{
		Scene.Fresh();
		// Must come after Scene.Fresh, which empties the engine, and before Load.
		Models();
		GameplayScene.Load(GameConfig.CAMPAIGN_LEVEL_TAG + Levels[key], 0, difficulty, false, true);
		Player.TriggerBoss();
		// Steps at most 300 frames while the intro lasts, so an intro that never ends stops the
		// wait instead of hanging the test.
		for (int i = 0; i < 300 && Player.GetState() == PlayerAttributes.PlayerState.BossIntro; i++) Host.Step();
		StandardGameplayObjects.playerPhysicsBody.position = Vector3.zero;
		return GameObject.Find("BossShell").GetComponent<BasicBossControl>();
	}

	/// <summary>Keeps the boss at the point, as a ninja keeping his distance would, until its state changes or the time is up; returns the time taken.</summary>
	static float Hold(BasicBossControl boss, Vector3 at, float seconds = 10)
	{
		// The state at entry is the one waited on; any change at all ends the loop.
		State state = Stats(boss).state;
		float start = Time.time;
		while (Stats(boss).state == state && Time.time < start + seconds)
		{
			// Set again before every step, since the boss may move itself between frames.
			Body(boss).position = at;
			Host.Step();
		}
		// Includes the whole last step, so the result can pass the moment of change by up to one
		// frame; the Hojo test allows 5 to 5.2 seconds for this.
		return Time.time - start;
	}

	/// <summary>The damage the ninja took during the action, before his armour.</summary>
	static float Hurt(System.Action act)
	{
		float before = Player.GetHealth();
		act();
		// Dividing by the armour turns health lost back into raw damage: with armour 0.5, a drop
		// of 10 health reads as 20.
		return (before - Player.GetHealth()) / Ninja.armour;
	}

	/// <summary>The health the boss loses to a kunai ring thrown with it at the point.</summary>
	static float Kunai(BasicBossControl boss, Vector3 at)
	{
		// Health is read before the boss is moved, so the result is only what the tap removed.
		float before = Stats(boss).health;
		Body(boss).position = at;
		Scene.Tap(Vector3.up, 2);
		return before - Stats(boss).health;
	}

	static void StepWhile(System.Func<bool> condition)
	{
		// The 300-frame cap stops a condition that never turns false from hanging the test;
		// callers assert the outcome afterwards.
		for (int i = 0; i < 300 && condition(); i++) Host.Step();
	}

	[Fact]
	public void ZombieChasesHitsTheNinjaAndDiesToHisDrawnAttack()
	{
		Scene.Fresh();
		GameplayScene.Load("CAMPAIGN_LEVEL_FOREST");
		Vector3 start = GameplayScene.PlayerAt;
		// The zombie starts eight units behind the ninja and must walk to him before it can
		// strike.
		EnemyControl zombie = GameplayScene.Enemy(start + Z(-8));
		// Hurt spans only the frames up to the first loss of health, so it measures one hit, which
		// must equal the zombie's own damage to four decimals.
		Assert.Equal(GameplayScene.Field<EnemyAttributes>(zombie).damage, Hurt(() => StepWhile(() => Player.GetHealth() == Ninja.maxHealth)), 4);
		Assert.True(Vector3.Distance(zombie.GetPhysicsBody().transform.position, start) < 2);
		// The drawn attack is a drag that starts at the ninja and passes through three points,
		// ending nine units behind him.
		Scene.Drag(start, start + Z(-3), start + Z(-6), start + Z(-9));
		Host.RunFor(1);
		Assert.False(zombie.IsAlive());
		// Hits by kunai and by shuriken on the dead zombie must not count as special kills, so
		// both stats stay at zero.
		zombie.TakeDamage(1, 1, Vector3.forward, CharacterControl.DamageType.KUNAI);
		zombie.TakeDamage(1, CharacterControl.DamageType.SHURIKEN, true);
		Assert.Equal(0, GameplayScene.Stat(GameConfig.SPECIAL_STAT_KUNAI_KILLS) + GameplayScene.Stat(GameConfig.SPECIAL_STAT_SHURIKEN_KILLS));
		// The counter reads the kills so far, one, over the level's non-boss count.
		Assert.Equal("1/" + StandardGameplayObjects.nonBossCount, StandardGameplayObjects.killCounter.text);
		Host.RunFor(7);
		Assert.False(zombie.gameObject.active);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HeadcountStartsTheBossIntroOnce()
	{
		Scene.Fresh();
		GameplayScene.Load("CAMPAIGN_LEVEL_HARBOUR", 0, 0, false, true);
		Assert.Null(GameObject.Find("BossShell"));
		// No boss exists yet. This leaves the ninja one kill short of the headcount, and the tap
		// then kills the enemy three units to his side, which reaches it.
		PlayerControl.kills = StandardGameplayObjects.nonBossCount - 1;
		GameplayScene.Enemy(GameplayScene.PlayerAt + new Vector3(3, 0, 0));
		Scene.Tap(GameplayScene.PlayerAt, 2);
		Host.RunFor(0.5f);
		Assert.Equal("Headcount Achieved!", InGameMessage.GetInstance().GetComponent<TextMesh>().text);
		Assert.Equal(PlayerAttributes.PlayerState.BossIntro, Player.GetState());
		BasicBossControl boss = GameObject.Find("BossShell").GetComponent<BasicBossControl>();
		// During the intro the boss waits Idle and has no health bar yet.
		Assert.Equal(State.Idle, Stats(boss).state);
		Assert.Null(GameObject.Find("BossHealthBar"));
		Host.RunFor(5);
		// Five seconds later the intro is over: the camera is at (0, 20, -15), the boss is moving,
		// its health bar is up and the ninja is Idle again.
		Assert.Equal(new Vector3(0, 20, -15), StandardGameplayObjects.mainCamera.transform.localPosition);
		Assert.Equal(State.Moving, Stats(boss).state);
		Assert.NotNull(GameObject.Find("BossHealthBar"));
		Assert.Equal(PlayerAttributes.PlayerState.Idle, Player.GetState());
		// A further kill and a second trigger must not start the intro again, and the activation
		// stat stays at one.
		Player.IncreaseKillCount();
		Player.TriggerBoss();
		Host.Step();
		Assert.Equal(PlayerAttributes.PlayerState.Idle, Player.GetState());
		Assert.Equal(1, GameplayScene.Stat(GameConfig.SPECIAL_STAT_BOSS_ACTIVATED));
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData("BOSS_HAMATCHI")] [InlineData("BOSS_HOJO")] [InlineData("BOSS_KABUKI")] [InlineData("BOSS_DAIMYO")]
	[InlineData("BOSS_GARDEN")] [InlineData("BOSS_SHIZO")] [InlineData("BOSS_TANGO")]
	public void KunaiHitsEachBossThroughItsArmourAndItsDeathCountsAKillAndOnlyTheDaimyosWinsTheLevel(string key)
	{
		// The config object is changed in place, so its armour is set to 0.5 for this run and
		// restored in finally even when an assert fails.
		GameConfig.Boss config = Config(key);
		float armour = config.armour;
		config.armour = 0.5f;
		try
		{
			BasicBossControl boss = Fight(key);
			BasicBossAttributes stats = Stats(boss);
			// A kunai ring thrown with the boss four units ahead removes the ninja's special
			// damage times the 0.5 armour.
			Body(boss).position = Z(4);
			Scene.Tap(Vector3.up, 2);
			Assert.Equal(config.health - Ninja.specialDamage * 0.5f, stats.health, 4);
			// A quarter of the special damage is less than the half that one ring removes, so the
			// second ring kills: with special damage 40, health 10 meets a hit of 20.
			stats.health = Ninja.specialDamage * 0.25f;
			Host.RunFor(0.5f);
			Scene.Tap(Vector3.up, 2);
			Host.Run(3);
			Assert.False(boss.IsAlive());
			Assert.False(Body(boss).gameObject.active);
			Assert.Equal(1, PlayerControl.kills);
			// Hits after death must not add to the single kunai kill already counted.
			boss.TakeDamage(1, 1, Vector3.forward, CharacterControl.DamageType.KUNAI);
			boss.TakeDamage(1, CharacterControl.DamageType.KUNAI, true);
			Assert.Equal(1, GameplayScene.Stat(GameConfig.SPECIAL_STAT_KUNAI_KILLS));
			Host.RunFor(3);
			// Only the Daimyo's death completes its level at difficulty index 0; every other boss
			// leaves completed[0] false.
			Assert.Equal(key == "BOSS_DAIMYO", PlayerProgress.GetInstance().GetCampaigns(GameConfig.CAMPAIGN_LEVEL_TAG + Levels[key]).completed[0]);
			Assert.Empty(Host.exceptions);
		}
		finally { config.armour = armour; }
	}

	[Fact]
	public void HamatchiChasesAndHitsOnContact()
	{
		BasicBossControl boss = Fight("BOSS_HAMATCHI");
		// The first hit on the ninja at the origin is the boss's contact damage, and by then the
		// boss is within three units of him.
		Assert.Equal(Config("BOSS_HAMATCHI").damage, Hurt(() => StepWhile(() => Player.GetHealth() == Ninja.maxHealth)), 4);
		Assert.True(Body(boss).position.magnitude < 3);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DojoShocksAfterFiveSecondsNearAndItsToeKnocksTheNinjaDown()
	{
		BasicBossControl boss = Fight("BOSS_HOJO");
		// Held ten units off, the boss leaves Moving after five seconds; the range allows 0.2
		// seconds of frame overshoot.
		Assert.InRange(Hold(boss, Z(10)), 5f, 5.2f);
		Assert.Equal(State.EndSpecial, Stats(boss).state);
		// Calling SpecialTrigger(1) by hand lands the shock, which deals the full special damage
		// and knocks the ninja down.
		Assert.Equal(Config("BOSS_HOJO").specialDamage, Hurt(() => boss.SpecialTrigger(1)), 4);
		Assert.Equal(PlayerAttributes.PlayerState.Knockdown, Player.GetState());
		boss.EndSpecial();
		Assert.Equal(State.Moving, Stats(boss).state);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void KabukiDashesFromMidRangeOnlyOnceEngagedAndHitsAtHalfDamageBelowHard()
	{
		BasicBossControl boss = Fight("BOSS_KABUKI");
		// At twenty units the boss, not yet engaged, keeps moving for a full second.
		Hold(boss, Z(20), 1);
		Assert.Equal(State.Moving, Stats(boss).state);
		// 0.05 seconds at ten units engages it, and back at twenty units it dashes within a
		// second.
		Hold(boss, Z(10), 0.05f);
		Hold(boss, Z(20), 1);
		Assert.Equal(State.Special, Stats(boss).state);
		// At difficulty 0 the dash hits for half the config's special damage; stepping stops when
		// the Special state ends.
		Assert.Equal(Config("BOSS_KABUKI").specialDamage / 2, Hurt(() => StepWhile(() => Stats(boss).state == State.Special)), 4);
		Assert.Equal(State.EndSpecial, Stats(boss).state);
		boss.EndSpecial();
		Assert.Equal(State.Moving, Stats(boss).state);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DaimyoCannotBeHurtWhileDashingAndHitsWhenTheDashEnds()
	{
		BasicBossControl boss = Fight("BOSS_DAIMYO");
		// A moment at twenty units engages it, and twenty-seven units then sets off the dash
		// within a second.
		Hold(boss, Z(20), 0.05f);
		Hold(boss, Z(27), 1);
		Assert.Equal(State.Special, Stats(boss).state);
		float health = Stats(boss).health;
		// A normal attack during the dash leaves its health unchanged.
		boss.TakeDamage(5, CharacterControl.DamageType.NORMAL_ATTACK);
		Assert.Equal(health, Stats(boss).health);
		// The dash itself deals nothing; the hit comes only with EndSpecial.
		Assert.Equal(0f, Hurt(() => StepWhile(() => Stats(boss).state == State.Special)));
		Assert.Equal(State.EndSpecial, Stats(boss).state);
		Assert.Equal(Config("BOSS_DAIMYO").specialDamage, Hurt(() => boss.EndSpecial()), 4);
		Assert.Equal(State.Moving, Stats(boss).state);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GardenSpikesStrikeWhereTheNinjaStoodAfterTheDelayAndRootAgainAfterTheCooldown()
	{
		BasicBossControl boss = Fight("BOSS_GARDEN");
		Hold(boss, Z(10), 1); // engages; its close attack starts at once and ends by the clip's event
		boss.EndSpecial();
		// After its close attack is ended by hand, holding it twenty units off brings on the spike
		// attack, whose state is EndSpecial.
		Hold(boss, Z(20), 1);
		Assert.Equal(State.EndSpecial, Stats(boss).state);
		boss.SpecialTrigger(1);
		// The spikes are set off while the ninja is at the origin, and he then steps five units
		// aside, so the strike 0.6 seconds later misses.
		StandardGameplayObjects.playerPhysicsBody.position = new Vector3(5, 0, 0);
		Assert.Equal(0f, Hurt(() => Host.RunFor(0.6f)));
		// SpecialTrigger(4) and EndSpecial close the attack; the next one roots after a 3-second
		// cooldown, with a 0.2-second margin.
		boss.SpecialTrigger(4);
		boss.EndSpecial();
		Assert.InRange(Hold(boss, Z(20)), 3f, 3.2f);
		boss.SpecialTrigger(1);
		// This time the ninja has stayed at (5, 0, 0) since the spikes were set off, so they hit
		// for the full special damage and knock him down.
		Assert.Equal(Config("BOSS_GARDEN").specialDamage, Hurt(() => Host.RunFor(0.6f)), 4);
		Assert.Equal(PlayerAttributes.PlayerState.Knockdown, Player.GetState());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ShizoRollsThroughTheNinjaIntoAWallIsStunnedAndEasierToHurtThenSmashes()
	{
		// Difficulty 1, unlike the other boss tests.
		BasicBossControl boss = Fight("BOSS_SHIZO", 1);
		BasicBossAttributes stats = Stats(boss);
		float damage = Config("BOSS_SHIZO").specialDamage;
		// The wall is centred at z -6 and two units deep, so its near face is at z -5, beyond the
		// ninja from the boss's side.
		GameObject wall = GameplayScene.Obj("Wall", null, "BoxCollider", "Obstacle");
		wall.transform.position = new Vector3(0, 1, -6);
		wall.GetComponent<BoxCollider>().size = new Vector3(10, 4, 2);
		Hold(boss, Z(20), 0.5f);
		Assert.Equal(State.Moving, stats.state);
		// A kunai hit taken while the boss has its normal armour, kept for comparison with the
		// stunned boss.
		float healthy = Kunai(boss, Z(4));
		// 2.1 seconds at ten units and then twenty units set off the roll.
		Hold(boss, Z(10), 2.1f);
		Hold(boss, Z(20), 0.5f);
		Assert.Equal(State.Special, stats.state);
		// The roll passes through the ninja for the special damage and stops against the wall at z
		// -3.5, 1.5 short of its near face.
		Assert.Equal(damage, Hurt(() => StepWhile(() => stats.state == State.Special)), 4);
		Assert.Equal(State.EndSpecial, stats.state);
		Assert.Equal(-3.5f, Body(boss).position.z, 3);
		// While stunned, its armour is CalcArmour(2).
		Assert.Equal(stats.CalcArmour(2), stats.armour);
		float start = Time.time;
		StepWhile(() => Player.GetState() == PlayerAttributes.PlayerState.Knockdown);
		// Once the ninja is up again, a kunai takes more health than the one thrown before the
		// roll.
		Assert.True(Kunai(boss, Body(boss).position) > healthy);
		// The smash that ends the stun deals the special damage again, 4.2 to 4.4 seconds after
		// the stun began, and the armour returns to the config value.
		Assert.Equal(damage, Hurt(() => StepWhile(() => stats.state == State.EndSpecial)), 4);
		Assert.InRange(Time.time - start, 4.2f, 4.4f);
		Assert.Equal(Config("BOSS_SHIZO").armour, stats.armour);
		// With the wall gone, nothing stops the same roll, and the boss is moving again within 1.5
		// seconds.
		wall.active = false;
		Hold(boss, Z(10), 2.1f);
		Hold(boss, Z(20), 0.5f);
		Host.RunFor(1.5f);
		Assert.Equal(State.Moving, stats.state);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TangoThrowsAKnifeFanAndHitsIfTheNinjaIsStillInTheCone()
	{
		BasicBossControl boss = Fight("BOSS_TANGO");
		Hold(boss, Z(20), 1);
		Assert.Equal(State.Special, Stats(boss).state);
		// The trigger shows all five knives that Models added.
		boss.SpecialTrigger();
		MeshRenderer[] knives = Object.FindObjectsOfType(typeof(TangoKnifeControl)).Cast<TangoKnifeControl>().Select(k => k.mRender).ToArray();
		Assert.Equal(5, knives.Count(k => k.enabled));
		// The knives deal nothing for 0.4 seconds and then all hide; the hit comes with
		// EndSpecial, since the ninja stayed in the cone at the origin.
		Assert.Equal(0f, Hurt(() => Host.RunFor(0.4f)));
		Assert.DoesNotContain(knives, k => k.enabled);
		Assert.Equal(Config("BOSS_TANGO").specialDamage, Hurt(() => boss.EndSpecial()), 4);
		// The state reads Moving only after one more frame.
		Host.Step();
		Assert.Equal(State.Moving, Stats(boss).state);
		Assert.Empty(Host.exceptions);
	}
}
