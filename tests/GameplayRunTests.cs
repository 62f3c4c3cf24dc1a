/*
 * Runs whole gameplay sessions end to end. Each test resets with Scene.Fresh, loads a level
 * through GameplayScene.Load, then drives it with taps, direct damage calls and simulated time
 * through Host. It then checks the run record on top of PlayerProgress.playHistory, the HUD and
 * message text, and the special stats. The static properties look the singletons up again on every
 * read, so they always reflect the run pushed by the latest Load. Every test that simulates play
 * ends by asserting that Host recorded no exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Dmg = CharacterControl.DamageType;

public class GameplayRunTests
{
	/// <summary>
	/// Load chooses campaign setup by whether the name contains GameConfig.CAMPAIGN_LEVEL_TAG, so
	/// these two names take the campaign and arena paths respectively.
	/// </summary>
	const string Forest = "CAMPAIGN_LEVEL_FOREST", Arena = "ARENA_LEVEL_FOREST";
	static PlayerProgress Progress => PlayerProgress.GetInstance();
	/// <summary>
	/// Peek returns the LevelStat pushed last, so after a second Load in the same test this is the
	/// new run rather than the first one.
	/// </summary>
	static LevelStat Run => Progress.playHistory.Peek();
	static string Message => InGameMessage.GetInstance().GetComponent<TextMesh>().text;
	/// <summary>
	/// Only enemies whose private attributes report health above zero count, so dead zombies that
	/// are still in the scene are left out.
	/// </summary>
	static EnemyControl[] Enemies() => Object.FindObjectsOfType(typeof(EnemyControl)).Cast<EnemyControl>()
		.Where(e => GameplayScene.Field<EnemyAttributes>(e).health > 0).ToArray();

	[Fact]
	public void PauseButtonFreezesTimeResumeRestoresItAndQuitEndsTheRun()
	{
		// The Yes button must not exist before pausing; pausing sets the time scale to zero and
		// labels Yes as RESUME, and tapping it restores a scale of 1 and removes the menu.
		Scene.Fresh();
		GameplayScene.Load(Forest);
		Assert.Null(GameObject.Find("YesButton"));
		GameplayScene.TapHud("PauseButton");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("RESUME", GameObject.Find("YesButton").GetComponent<TextMesh>().text);
		GameplayScene.TapHud("YesButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("YesButton"));
		GameplayScene.TapHud("PauseButton");
		// Choosing No in the pause menu turns it into a quit confirmation, whose Yes button reads
		// YES.
		GameplayScene.TapHud("NoButton");
		Assert.Equal("YES", GameObject.Find("YesButton").GetComponent<TextMesh>().text);
		GameplayScene.TapHud("YesButton");
		// The quit gets 2.5 simulated seconds to mark the run as quit and failed and to switch to
		// GameConfig.LOAD_SCREEN.
		Host.RunFor(2.5f);
		Assert.True(Run.playerQuit);
		Assert.False(Run.success);
		Assert.Equal(GameConfig.LOAD_SCREEN, Application.loadedLevelName);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DeathBringsInTheQueuedTeammateThenEndsTheRunFailed()
	{
		Scene.Fresh();
		// Queuing a teammate before the load is what lets the first lethal hit swap characters
		// instead of ending the run.
		Progress.currentSelectedArenaCharacters.Enqueue("MAIN_CHARACTER_AKI");
		PlayerControl player = GameplayScene.Load(Arena);
		EnemyControl near = GameplayScene.Enemy(GameplayScene.PlayerAt + new Vector3(2, 0, 2));
		// After the first lethal hit, the message announces the teammate, the queued name becomes
		// the selected main character and the queue is left empty.
		player.TakeDamage(1000, Dmg.REGULAR_ZOMBIE);
		Host.Step();
		Assert.Equal("Strike Force Teammate INCOMING!!", Message);
		Assert.Equal("MAIN_CHARACTER_AKI", Progress.currentSelectedMainCharacter);
		Assert.Empty(Progress.currentSelectedArenaCharacters);
		// Straight after the swap the new ninja has positive health, and another lethal hit leaves
		// it unchanged.
		float health = player.GetHealth();
		player.TakeDamage(1000, Dmg.REGULAR_ZOMBIE);
		Assert.True(health > 0 && player.GetHealth() == health);
		// The zombie placed 2 units away is still alive at the moment of the swap and dead 4.5
		// seconds later.
		Assert.True(near.IsAlive());
		Host.RunFor(4.5f);
		Assert.False(near.IsAlive());
		Host.RunFor(1f);
		// With the queue empty, a second lethal hit ends the run as failed with displayScore set,
		// and the killing damage type is stored as an int under SPECIAL_STAT_KILLED_BY.
		player.TakeDamage(1000, Dmg.BOSS_ZOMBIE);
		Host.RunFor(2.5f);
		Assert.False(Run.success);
		Assert.True(Run.displayScore);
		Assert.Equal((int)Dmg.BOSS_ZOMBIE, GameplayScene.Stat(GameConfig.SPECIAL_STAT_KILLED_BY));
		Assert.Equal(GameConfig.LOAD_SCREEN, Application.loadedLevelName);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Places the zombies on an arc 3 units from the player, 45 degrees apart and starting at -90.
	/// For 5 zombies the angles are -90, -45, 0, 45 and 90. It then double-taps the player to throw
	/// the kunai ring and runs half a second so the hits land.
	/// </summary>
	static void KunaiBlast(int enemies)
	{
		for (int i = 0; i < enemies; i++) GameplayScene.Enemy(GameplayScene.PlayerAt + Quaternion.Euler(0, 45 * i - 90, 0) * Vector3.forward * 3);
		Scene.Tap(GameplayScene.PlayerAt, 2);
		Host.RunFor(0.5f);
	}

	[Fact]
	public void KunaiKillsCountAsAComboAndCompleteChallengesAtTheDifficultysGoal()
	{
		Scene.Fresh();
		GameplayScene.Load(Forest);
		// The first blast puts 5 kills on the counter against nonBossCount, shows the combo
		// message and records 5 kunai kills and one 5-combo. The difficulty-0 combo challenge is
		// still open and no challenge koku has been paid.
		string combo = "CHALLENGE_TYPE_5_COMBO_KILLS";
		KunaiBlast(5);
		Assert.Equal("5/" + StandardGameplayObjects.nonBossCount, StandardGameplayObjects.killCounter.text);
		Assert.Equal("5 Kill Combo!", Message);
		Assert.Equal(5, GameplayScene.Stat(GameConfig.SPECIAL_STAT_KUNAI_KILLS));
		Assert.Equal(1, GameplayScene.Stat(GameConfig.SPECIAL_STAT_5_COMBO_KILLS));
		Assert.False(Progress.GetChallengeComplete(Forest, combo, 0));
		Assert.Equal(0, Run.kokuChallenges);
		Host.RunFor(7f);
		// After a 7-second wait, a second blast reaches 10 kills and completes both the combo and
		// kunai-kill challenges at difficulty 0. Their rewards add up to 150 + 100 in
		// kokuChallenges.
		KunaiBlast(5);
		Assert.Equal("10/" + StandardGameplayObjects.nonBossCount, StandardGameplayObjects.killCounter.text);
		Assert.True(Progress.GetChallengeComplete(Forest, combo, 0));
		Assert.True(Progress.GetChallengeComplete(Forest, "CHALLENGE_TYPE_KUNAI_KILLS", 0));
		Assert.Equal(150 + 100, Run.kokuChallenges);
		Assert.Equal("+150 Koku", Message);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>A reward geisha group of three as a campaign map places it; RewardGeishaControl finds PhysicsBody and Effect.</summary>
	static Transform GeishaGroup(Vector3 at)
	{
		// Loads each of the three geisha models from Resources and adds a SkinnedMeshRenderer to
		// any that lacks one.
		for (int i = 0; i < 3; i++)
		{
			GameObject model = (GameObject)Resources.Load("Geishas/Geisha" + i);
			if (model.GetComponent<SkinnedMeshRenderer>() == null) model.AddComponent<SkinnedMeshRenderer>();
		}
		// Builds a group holding three geishas spaced 3 units apart along z from the given point.
		// Each has a trigger sphere PhysicsBody with RewardGeishaCollisionControl and an Effect
		// sprite sheet.
		Transform group = GameplayScene.Obj("RewardGeishas", null, "RewardGeishaGroupControl").transform;
		for (int i = 0; i < 3; i++)
		{
			Transform geisha = GameplayScene.Obj("RewardGeisha", group, "RewardGeishaControl").transform;
			GameplayScene.Obj("PhysicsBody", geisha, "SphereCollider RewardGeishaCollisionControl").GetComponent<SphereCollider>().isTrigger = true;
			GameplayScene.Obj("Effect", geisha, "HTSpriteSheet");
			geisha.position = at + new Vector3(0, 0, 3 * i);
		}
		return group;
	}

	[Fact]
	public void RescuedGeishaPaysHerRewardAndHerGroupNeverRespawns()
	{
		Scene.Fresh();
		GameplayScene.Load(Forest, 1, 2);
		Transform group = GeishaGroup(new Vector3(8, 0, 0));
		// One step after the group is built, only one of its three geishas remains.
		Host.Step();
		Assert.Equal(1, group.childCount);
		// The reward string is read from a private field and must be one of the configured
		// rewardGeishaRewards.
		string reward = GameplayScene.Field<string>(group.GetChild(0).GetComponent<RewardGeishaControl>(), "rewardString");
		Assert.Contains(reward, GameConfig.GetInstance().rewardGeishaRewards);
		Scene.Tap(group.GetChild(0).position);
		Host.RunFor(2f);
		// The reward is a letter followed by an amount. A leading 'K' pays koku and anything else
		// pays gold, so "K50" would expect 50 koku collected and 0 gold.
		Assert.Equal(int.Parse(reward.Substring(1)), reward[0] == 'K' ? Run.kokuCollected : Run.goldCollected);
		Assert.Equal(0, reward[0] == 'K' ? Run.goldCollected : Run.kokuCollected);
		Assert.Equal(1, GameplayScene.Stat(GameConfig.SPECIAL_STAT_GEISHAS_RESCUED));
		// Rescuing the geisha records her group in the campaign's geishaGroupsCollected.
		Assert.Equal(new[] { 1002000 }, Progress.GetCampaigns(Forest).geishaGroupsCollected);

		// The second load of the same level runs with STORE_OBJECT_GEISHA_0 in slot 0. The group
		// at the collected spot comes back empty, while a new group elsewhere keeps two of its
		// three geishas.
		Progress.itemSlots[GameConfig.INVENTORY_SLOT_0].itemName = GameConfig.STORE_OBJECT_GEISHA_0;
		GameplayScene.Load(Forest, 1, 2);
		group = GeishaGroup(new Vector3(8, 0, 0));
		Transform second = GeishaGroup(new Vector3(-8, 0, 0));
		Host.Step();
		Assert.Equal(0, group.childCount);
		Assert.Equal(2, second.childCount);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ZombiesSpawnJustOutsideTheViewAtTheLevelsCadence()
	{
		Scene.Fresh();
		// Load has already run 5 seconds with the spawner on, so zombies already in play go into
		// seen and only later spawns are timed.
		GameplayScene.Load(Forest, 0, 0, true);
		var seen = Enemies().ToList();
		var times = new System.Collections.Generic.List<float>();
		// Steps until two new spawns are seen or the clock reaches 10 seconds; without two spawns,
		// times[1] throws.
		while (times.Count < 2 && Time.time < 10)
		{
			Host.Step();
			foreach (EnemyControl e in Enemies().Except(seen).ToList())
			{
				Vector3 view = StandardGameplayObjects.mainCamera.WorldToViewportPoint(e.GetPhysicsBody().transform.position);
				// Each new zombie must appear beyond a 0.1 viewport margin. A view x of 1.15
				// passes, while 1.05 with y inside the view fails.
				Assert.True(Mathf.Max(view.x, view.y) > 1.1f || Mathf.Min(view.x, view.y) < -0.1f, view.ToString());
				Assert.Equal(GameConfig.ENEMY_TYPE_STANDARD, e.name);
				seen.Add(e);
				times.Add(Time.time);
			}
		}
		// The gap between the first two spawns must fall between 1.25 and 1.3 seconds.
		Assert.InRange(times[1] - times[0], 1.25f, 1.3f);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>Kills every zombie in play as it comes until the condition holds.</summary>
	static void Fight(System.Func<bool> until)
	{
		// Gives up after 60 simulated seconds, so a condition that never holds fails the assert
		// below instead of hanging.
		for (float end = Time.time + 60; !until() && Time.time < end; Host.Step())
			foreach (EnemyControl e in Enemies()) e.TakeDamage(float.MaxValue, Dmg.SHURIKEN, true);
		Assert.True(until());
	}

	[Fact]
	public void ArenaWaveEndsAtItsHeadcountOnceTheLastZombieFalls()
	{
		Scene.Fresh();
		// Arena wave 0 shows a headcount of 10 from the start.
		GameplayScene.Load(Arena, 0, 0, true);
		Assert.Equal(PlayerControl.kills + "/10", StandardGameplayObjects.killCounter.text);
		Fight(() => PlayerControl.kills >= 10);
		// Reaching the headcount shows the finish message and hides the kill counter.
		Assert.Equal("Finish them off!", Message);
		Assert.False(StandardGameplayObjects.killCounterRenderer.enabled);
		// The zombies still alive at this point must all fall before the wave ends. The final kill
		// total must equal this sum, so no kill after the headcount comes from a new spawn.
		int kills = PlayerControl.kills + Enemies().Length;
		// The wave ends by moving to level number 1, recording sublevel 1 as complete and showing
		// a visible 0/15 counter.
		Fight(() => Progress.currentLevelNumber == 1);
		Assert.Equal(kills, PlayerControl.kills);
		Assert.Equal(1, Run.highestSublevelComplete);
		Assert.Equal("0/15", StandardGameplayObjects.killCounter.text);
		Assert.True(StandardGameplayObjects.killCounterRenderer.enabled);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ArenaBossWaveBringsABossWhoseDeathEndsTheWave()
	{
		Scene.Fresh();
		// Wave 4 shows the boss message after 30 kills, and one step later a live BasicBossControl
		// exists.
		GameplayScene.Load(Arena, 4, 0, true);
		Fight(() => PlayerControl.kills >= 30);
		Assert.Equal("Incoming Boss!", Message);
		Host.Step();
		BasicBossControl boss = (BasicBossControl)Object.FindObjectOfType(typeof(BasicBossControl));
		Assert.True(boss.IsAlive());
		boss.TakeDamage(float.MaxValue, Dmg.SHURIKEN, true);
		// Killing the boss and the remaining zombies moves the arena to wave 5 with a 0/60
		// counter. Six seconds later the boss object is inactive.
		Fight(() => Progress.currentLevelNumber == 5);
		Assert.Equal("0/60", StandardGameplayObjects.killCounter.text);
		Host.RunFor(6f);
		Assert.False(boss.gameObject.active);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ArenaHighscoreKeepsOnlyABetterScoreAndIsSaved()
	{
		// Needs no level load; the highscore lives only in PlayerProgress.
		Scene.Fresh();
		string board = GameConfig.GetInstance().GetLeaderboardID(Arena);
		Assert.Equal(0, Progress.GetLocalHighscore(Arena));
		PlayerProgress.Highscore best = Progress.localHighscore[board];
		best.Score = 500;
		// Setting 300 after 500 keeps 500, so Score only accepts a higher value.
		best.Score = 300;
		// After the PlayerProgress instance is dropped, the next Progress read goes through
		// GetInstance again and still sees 500 with Dirty set.
		Scene.Drop(typeof(PlayerProgress));
		Assert.Equal(500, Progress.GetLocalHighscore(Arena));
		Assert.True(Progress.localHighscore[board].Dirty);
	}

	[Fact]
	public void KillsCountUnderTheirDamageTypesStat()
	{
		Scene.Fresh();
		// Pushing a bare LevelStat gives the stat calls a run to write to without loading a level.
		Progress.playHistory.Push(new LevelStat());
		Progress.isCampaignLevel = false;
		var stats = new[] { (Dmg.SHURIKEN, GameConfig.SPECIAL_STAT_SHURIKEN_KILLS), (Dmg.KUNAI, GameConfig.SPECIAL_STAT_KUNAI_KILLS),
			(Dmg.ATTACK_GEISHA, GameConfig.SPECIAL_STAT_ATTACK_GEISHA_KILLS), (Dmg.SHADOW_GEISHA, GameConfig.SPECIAL_STAT_SHADOW_GEISHA_KILLS) };
		foreach (var (type, stat) in stats)
		{
			Progress.AddKillCount(type);
			Assert.Equal(1, GameplayScene.Stat(stat));
		}
		// A normal attack kill adds no special stat, so the count stays at the four written above.
		Progress.AddKillCount(Dmg.NORMAL_ATTACK);
		Assert.Equal(4, Run.specialStats.Count);
	}

	[Fact]
	public void ChallengeGoalAndRewardFollowTheDifficultyAndArePaidOnce()
	{
		Scene.Fresh();
		// Uses difficulty 2, where the combo challenge goal is 4.
		GameplayScene.Load(Forest, 0, 2);
		string combo = "CHALLENGE_TYPE_5_COMBO_KILLS";
		for (int i = 1; i <= 5; i++)
		{
			Progress.AddSpecialStat(GameConfig.SPECIAL_STAT_5_COMBO_KILLS, 1);
			// The challenge completes on the fourth increment and pays 3 koku once; the fifth
			// increment pays nothing more.
			Assert.Equal(i >= 4, Progress.GetChallengeComplete(Forest, combo, 2));
			Assert.Equal(i >= 4 ? 3 : 0, Run.kokuChallenges);
		}
		// Challenge progress is kept per difficulty, so only index 2 holds the count of 5 and
		// difficulty 0 stays incomplete.
		Assert.Equal(new[] { 0, 0, 5 }, Progress.GetCampaigns(Forest).challenges[combo]);
		Assert.False(Progress.GetChallengeComplete(Forest, combo, 0));
	}
}
