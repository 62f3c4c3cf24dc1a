/*
 * Checks that player progress and settings survive a save and a fresh load, that a missing or
 * truncated save or Reset falls back to the built-in defaults, that level lookups match the level
 * data, and that the resource loader prefers loaded bundles. Restart acts as quitting and
 * relaunching on the same save folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
	// A fresh start of the game on the same save folder: engine emptied, cached progress and settings dropped.
	static void Restart(string dir)
	{
		Scene.Fresh();
		// Set after Scene.Fresh, so that the earlier folder is used rather than the one Fresh
		// gives.
		System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
	}

	static LevelStat Stat(string name, int kills)
	{
		// A single played sub-level holding the given kill count.
		return new LevelStat { name = name, subLevelStats = new[] { new LevelStat.SubLevelStat { zombiesKilled = kills, played = true } } };
	}

	[Fact]
	public void SavedProgressComesBackInAFreshLoad()
	{
		string dir = Scene.Fresh();
		PlayerProgress progress = PlayerProgress.GetInstance();
		progress.koku = 1234;
		progress.gold = 56;
		progress.inventory[GameConfig.STORE_OBJECT_ONE_TEA].count = 7;
		progress.playHistory.Push(Stat(GameConfig.CAMPAIGN_LEVEL_HARBOUR, 1));
		progress.playHistory.Push(Stat(GameConfig.CAMPAIGN_LEVEL_FOREST, 2));
		progress.playHistory.Push(Stat(GameConfig.ARENA_LEVEL_SHORES, 3));
		progress.currentSelectedArenaCharacters.Enqueue(GameConfig.MAIN_CHARACTER_AKI);
		progress.currentSelectedArenaCharacters.Enqueue(GameConfig.MAIN_CHARACTER_MAE);
		progress.GetCharacterStatLevel(GameConfig.MAIN_CHARACTER_RYU).statLevel[GameConfig.CHARACTER_STAT_SPEED] = 2;
		PlayerProgress.SaveInstance();

		Restart(dir);
		PlayerProgress loaded = PlayerProgress.GetInstance();
		Assert.NotSame(progress, loaded);
		Assert.Equal(1234, loaded.koku);
		Assert.Equal(56, loaded.gold);
		Assert.Equal(7, loaded.inventory[GameConfig.STORE_OBJECT_ONE_TEA].count);
		// playHistory is a stack: the last push, SHORES with 3 kills, is the last level stat, and
		// enumeration goes newest first.
		Assert.Equal(3, loaded.GetLastLevelStat().zombiesKilled);
		Assert.Equal(new[] { GameConfig.ARENA_LEVEL_SHORES, GameConfig.CAMPAIGN_LEVEL_FOREST, GameConfig.CAMPAIGN_LEVEL_HARBOUR },
			loaded.playHistory.Select(s => s.name).ToArray());
		// The arena queue keeps its order.
		Assert.Equal(GameConfig.MAIN_CHARACTER_AKI, loaded.currentSelectedArenaCharacters.Dequeue());
		Assert.Equal(GameConfig.MAIN_CHARACTER_MAE, loaded.currentSelectedArenaCharacters.Dequeue());
		// The speed level saved for RYU is read back through GameConfig after the reload.
		Assert.Equal(2, GameConfig.GetInstance().GetMainCharacterStatLevel(GameConfig.MAIN_CHARACTER_RYU, GameConfig.CHARACTER_STAT_SPEED));
	}

	[Fact]
	public void MissingOrCorruptSaveFallsBackToInternalDefault()
	{
		string dir = Scene.Fresh();
		// With no save present, the defaults are 500 koku and RYU.
		Assert.Equal(500, PlayerProgress.GetInstance().koku);
		Assert.Equal(GameConfig.MAIN_CHARACTER_RYU, Settings.GetInstance().currentSelectedMainCharacter);

		PlayerProgress.GetInstance().koku = 1;
		PlayerProgress.SaveInstance();
		Settings.GetInstance().currentSelectedMainCharacter = GameConfig.MAIN_CHARACTER_AKI;
		Settings.GetInstance().SaveInstance();
		// There is one file each for progress and settings; keeping only their first 40 bytes
		// leaves both unreadable.
		Assert.Equal(2, Directory.GetFiles(dir).Length);
		foreach (string file in Directory.GetFiles(dir))
			File.WriteAllBytes(file, File.ReadAllBytes(file).Take(40).ToArray());

		Restart(dir);
		// Both saves fall back to the defaults instead of failing.
		Assert.Equal(500, PlayerProgress.GetInstance().koku);
		Assert.Equal(GameConfig.MAIN_CHARACTER_RYU, Settings.GetInstance().currentSelectedMainCharacter);
	}

	[Fact]
	public void ResetReturnsToInternalDefault()
	{
		Scene.Fresh();
		PlayerProgress progress = PlayerProgress.GetInstance();
		progress.koku = 1;
		progress.playHistory.Push(Stat(GameConfig.CAMPAIGN_LEVEL_HARBOUR, 1));
		// After Reset, GetInstance gives the defaults: 500 koku and an empty history.
		progress.Reset();
		Assert.Equal(500, PlayerProgress.GetInstance().koku);
		Assert.Empty(PlayerProgress.GetInstance().playHistory);
	}

	[Fact]
	public void LevelLookupsFollowTheDataFile()
	{
		Scene.Fresh();
		GameConfig config = GameConfig.GetInstance();
		PlayerProgress progress = PlayerProgress.GetInstance();
		// FOREST leads to ROADWAY, CASTLE leads nowhere, and FOREST's arena BAMBOOZLED has an
		// entry in progress.
		Assert.Equal(GameConfig.CAMPAIGN_LEVEL_ROADWAY, config.GetNextLevel(GameConfig.CAMPAIGN_LEVEL_FOREST));
		Assert.Null(config.GetNextLevel(GameConfig.CAMPAIGN_LEVEL_CASTLE));
		Assert.Equal(GameConfig.ARENA_LEVEL_BAMBOOZLED, config.GetCurrentArenaLevel(GameConfig.CAMPAIGN_LEVEL_FOREST));
		Assert.True(progress.arenas.ContainsKey(GameConfig.ARENA_LEVEL_BAMBOOZLED));
		progress.currentLevelName = GameConfig.CAMPAIGN_LEVEL_DOJO;
		// With DOJO as the current level, the level index is 6.
		Assert.Equal(6, config.GetLevelIndex());
		Assert.Equal(25, config.GetSubLevelNonBossCount(GameConfig.CAMPAIGN_LEVEL_FOREST));
		progress.currentLevelDifficulty = 1;
		// The total enemy count for FOREST depends on currentLevelDifficulty, set to 1 just above.
		Assert.Equal(195, config.GetTotalLevelEnemyCounts(GameConfig.CAMPAIGN_LEVEL_FOREST));
	}

	[Fact]
	public void ResourceLoaderPrefersTheHeldBundle()
	{
		Scene.Fresh();
		GameObject resource = new GameObject("Resource");
		Host.RegisterResource("Effects/ShuriContainer", resource);
		// With no bundles held, the registered resource is returned.
		Assert.Same(resource, ResourceLoader.Load("Effects/ShuriContainer"));

		GameObject bundled = new GameObject("Bundled");
		AudioClip clip = new AudioClip();
		// Once bundles are held, the scenes bundle wins for the same path, with or without a type,
		// and audio comes from the audio bundle.
		BundleHolder.Instance.scenesBundle = new AssetBundle(new Dictionary<string, Object> { { "Effects/ShuriContainer", bundled } });
		BundleHolder.Instance.audiosBundle = new AssetBundle(new Dictionary<string, Object> { { "Audio/Hit", clip } });
		try
		{
			Assert.Same(bundled, ResourceLoader.Load("Effects/ShuriContainer"));
			Assert.Same(bundled, ResourceLoader.Load("Effects/ShuriContainer", typeof(GameObject)));
			Assert.Same(clip, ResourceLoader.Load("Audio/Hit", typeof(AudioClip)));
		}
		finally
		{
			// Cleared in finally so that a failed assert does not leave the bundles held for later
			// loads.
			BundleHolder.Instance.scenesBundle = BundleHolder.Instance.audiosBundle = null;
		}
	}
}
