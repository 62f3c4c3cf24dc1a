/*
 * Runs the game's screen flow end to end on a stepped host: the continue button and the comic, the
 * load screen's choice of next sub-level, the upload of play history, rewards and unlocks for a
 * won level, and arena highscores. Fresh starts each case with an upload folder, Playing sets the
 * current level and pushes a history entry, and Host.loadedScenes, which lists the scenes loaded
 * in order, is what most asserts compare. A level number of -1 means no sub-level has been played
 * yet.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class FlowTests
{
	const string Harbour = "CAMPAIGN_LEVEL_HARBOUR", Cemetery = "CAMPAIGN_LEVEL_CEMETERY", Arena = "ARENA_LEVEL_FOREST";
	static readonly string Load = GameConfig.LOAD_SCREEN, Menu = GameConfig.MAIN_MENU_SCREEN;

	/// <summary>A fresh game with the load screen's scene; uploads go to the folder returned, or else fail at once.</summary>
	static string Fresh(bool uploads = true)
	{
		string upload = Path.Combine(Scene.Fresh(), "upload");
		Directory.CreateDirectory(upload);
		// A file URI to the folder makes the upload write a file there; with null no upload
		// address is set.
		Environment.SetEnvironmentVariable("UPLOAD_URL", uploads ? new Uri(upload).AbsoluteUri : null);
		Scene.LoadScreen();
		return upload;
	}

	static PlayerProgress Playing(string level, int number, int difficulty = 0, bool success = true)
	{
		PlayerProgress progress = PlayerProgress.GetInstance();
		progress.currentLevelName = level;
		progress.currentLevelNumber = number;
		progress.currentLevelDifficulty = difficulty;
		// A negative number pushes no stat; the load screen makes its own on a fresh start.
		if (number >= 0) progress.playHistory.Push(Stat(level, success));
		return progress;
	}

	static LevelStat Stat(string name, bool success = true)
	{
		// Three empty sub-level stats, one for each sub-level.
		return new LevelStat { name = name, success = success, subLevelStats = Enumerable.Range(0, 3).Select(i => new LevelStat.SubLevelStat()).ToArray() };
	}

	static void Swipe(float fromX, float toX)
	{
		// The touch begins and ends at height 300; equal x values make a tap, and a move left from
		// 600 to 300 turns the page forward.
		Host.SetTouches(new Touch(new Vector2(fromX, 300), TouchPhase.Began));
		Host.Step();
		Host.SetTouches(new Touch(new Vector2(toX, 300), TouchPhase.Ended));
		Host.RunFor(0.6f);
	}

	/// <summary>Loads the load screen and lets frames take real time until its upload is over.</summary>
	static void LoadScreenUpload()
	{
		Application.LoadLevel(Load);
		Host.Run(2);
		// Each try sleeps 10 ms of real time but advances game time by only 0.001 s, so the upload
		// gets up to about 30 seconds while the load screen barely moves.
		for (int i = 0; i < 3000 && !FTPTest.done; i++)
		{
			Thread.Sleep(10);
			Host.Step(0.001f);
		}
		Assert.True(FTPTest.done);
	}

	[Fact]
	public void ContinueResetsAndOpensComicOnFirstRunElseGoesThroughLoadScreenToMenu()
	{
		foreach (bool first in new[] { true, false })
		{
			Fresh();
			PlayerProgress.GetInstance().neverRunBefore = first;
			PlayerProgress.GetInstance().koku = 1;
			Scene.MainCamera();
			GameObject button = Scene.Button("ContinueButton");
			Scene.Make("DeviceConfirmation").AddComponent<DeviceConfirmation>();
			Host.Step();
			Scene.Tap(button);
			Host.RunFor(15);
			// On a first run, Continue resets progress, so koku is no longer 1, and opens the
			// comic; otherwise progress is kept and the load screen leads to the menu.
			Assert.Equal(first ? new[] { GameConfig.COMIC_SCREEN } : new[] { Load, Menu }, Host.loadedScenes);
			Assert.Equal(first, PlayerProgress.GetInstance().koku != 1);
			Assert.Empty(Host.exceptions);
		}
	}

	[Fact]
	public void ComicTurnsPagesBySwipeAndTapAndLeavesAfterLastPage()
	{
		foreach (bool first in new[] { true, false })
		{
			Fresh();
			PlayerProgress.GetInstance().neverRunBefore = first;
			GameObject comic = Scene.Make("Comic");
			MeshRenderer[] pages = new MeshRenderer[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject page = Scene.Make("Page" + i, comic.transform);
				page.AddComponent<Animation>();
				pages[i] = Scene.Make("Mesh", page.transform).AddComponent<MeshRenderer>();
			}
			comic.AddComponent<ComicControl>();
			Host.RunFor(3);
			Swipe(600, 300);
			// A left swipe shows comic_0_1 on Page1, a right swipe brings back comic_0_0 on Page0,
			// and three taps reach comic_0_3, the last page, on Page1 without leaving.
			Assert.Equal("comic_0_1", pages[1].sharedMaterial.name);
			Swipe(300, 600);
			Assert.Equal("comic_0_0", pages[0].sharedMaterial.name);
			for (int tap = 0; tap < 3; tap++) Swipe(480, 480);
			Assert.Equal("comic_0_3", pages[1].sharedMaterial.name);
			Assert.Empty(Host.loadedScenes);
			// A tap past the last page leaves the comic: to the load screen and then the tutorial
			// on a first run, otherwise straight to the menu.
			Swipe(480, 480);
			Host.RunFor(15);
			Assert.Equal(first ? new[] { Load, GameConfig.TUTORIAL_GAMEPLAY_SCREEN } : new[] { Menu }, Host.loadedScenes);
			Assert.Empty(Host.exceptions);
		}
	}

	static string LoadScreenAfter(string level, int number, int difficulty = 0, bool success = true)
	{
		Fresh();
		Playing(level, number, difficulty, success);
		Application.LoadLevel(Load);
		Host.RunFor(15);
		// Exactly one history entry must exist afterwards, whether Playing pushed it or the load
		// screen made it.
		Assert.Single(PlayerProgress.GetInstance().playHistory);
		Assert.Empty(Host.exceptions);
		return Host.loadedScenes.Last();
	}

	[Fact]
	public void LoadScreenPicksNextSubLevelSkipsEasyLevelsAndEndsAtMenu()
	{
		// From -1 the load screen starts HARBOUR at _0 and pushes a successful stat with sub-level
		// 0 played.
		Assert.Equal(Harbour + "_0", LoadScreenAfter(Harbour, -1));
		LevelStat stat = PlayerProgress.GetInstance().playHistory.Peek();
		Assert.True(stat.success && stat.name == Harbour && stat.subLevelStats[0].played);
		// After CEMETERY's sub-level 0 at difficulty 0 it jumps to _2, marking sub-level 0
		// finished and leaving 2 unfinished; at difficulty 2 it goes to _1.
		Assert.Equal(Cemetery + "_2", LoadScreenAfter(Cemetery, 0));
		stat = PlayerProgress.GetInstance().playHistory.Peek();
		Assert.True(stat.subLevelStats[0].timestampFinish > 0 && stat.subLevelStats[2].timestampFinish == 0);
		Assert.Equal(Cemetery + "_1", LoadScreenAfter(Cemetery, 0, 2));
		// After the last sub-level, or after a failed one, the load screen ends at the menu.
		Assert.Equal(Menu, LoadScreenAfter(Harbour, 2));
		Assert.Equal(Menu, LoadScreenAfter(Harbour, 0, 0, false));
	}

	[Fact]
	public void UploadSendsOnlyNewHistoryAndAFailureStillLetsTheLoadScreenGoOn()
	{
		string upload = Fresh();
		PlayerProgress progress = PlayerProgress.GetInstance();
		progress.playHistory.Push(Stat("SENT_BEFORE"));
		progress.playHistory.Push(Stat("NEW_RUN"));
		// One entry counts as already sent, so only NEW_RUN goes up and the count becomes 2.
		progress.lastPlayHistoryUploadLength = 1;
		LoadScreenUpload();
		Host.RunFor(4);
		Assert.Equal(new[] { Load, Menu }, Host.loadedScenes);
		string json = File.ReadAllText(Directory.GetFiles(upload).Single());
		Assert.Contains("NEW_RUN", json);
		Assert.DoesNotContain("SENT_BEFORE", json);
		Assert.Equal(2, progress.lastPlayHistoryUploadLength);

		progress.playHistory.Push(Stat("UNSENT"));
		// A folder that does not exist makes the upload fail, yet the load screen still reaches
		// the menu, nothing throws, and the count stays 2, so UNSENT is not counted as sent.
		Environment.SetEnvironmentVariable("UPLOAD_URL", new Uri(Path.Combine(upload, "missing")).AbsoluteUri);
		LoadScreenUpload();
		Host.RunFor(4);
		Assert.Equal(new[] { Load, Menu, Load, Menu }, Host.loadedScenes);
		Assert.Empty(Host.exceptions);
		Assert.Equal(2, progress.lastPlayHistoryUploadLength);
	}

	[Fact]
	public void WonLevelCreditsRewardOnceAndUnlocksNextLevelAndArenaAndTheExitGoesToTheNextSubLevel()
	{
		Fresh();
		GameConfig.CampaignLevel level = GameConfig.GetInstance().campaignLevels[Harbour];
		// Sub-level 2, the last one, at difficulty 1.
		PlayerProgress progress = Playing(Harbour, 2, 1);
		int koku = progress.koku, gold = progress.gold;
		Assert.False(progress.GetCampaigns("CAMPAIGN_LEVEL_FOREST").unlocked || progress.GetArenas("ARENA_LEVEL_HARBOUR").unlocked);
		for (int run = 0; run < 2; run++)
		{
			LevelStat stat = Stat(Harbour);
			stat.kokuCollected = 10;
			stat.goldCollected = 1;
			progress.playHistory.Push(stat);
			// The level is won twice: each run's 10 koku and 1 gold are credited, but the level's
			// normal reward only once, and completed[1] records difficulty 1.
			LevelTrigger.TriggerGameplayOver(true, true, false);
		}
		Assert.Equal(koku + 20 + level.rewardNormalKoku, progress.koku);
		Assert.Equal(gold + 2 + level.rewardNormalGold, progress.gold);
		Assert.True(progress.GetCampaigns(Harbour).completed[1]);
		Assert.True(progress.GetCampaigns("CAMPAIGN_LEVEL_FOREST").unlocked && progress.GetArenas("ARENA_LEVEL_HARBOUR").unlocked);

		Fresh();
		Playing(Harbour, 0);
		// When the exit of a level started at sub-level 0 is entered, the flow goes through the
		// load screen to _1.
		Exit();
		Host.RunFor(15);
		Assert.Equal(new[] { Load, Harbour + "_1" }, Host.loadedScenes);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>A sub-level's exit with the ninja already standing in it.</summary>
	static void Exit()
	{
		GameObject exit = Scene.Make("Exit");
		exit.AddComponent<BoxCollider>().isTrigger = true;
		exit.AddComponent<LevelTrigger>();
		Scene.Make("Ninja", null, "Player").AddComponent<BoxCollider>();
	}

	[Fact]
	public void WinningTheGardenAndTheCastleThroughTheirExitsUnlocksTheGardensAndTheSuperArenaOnly()
	{
		Fresh(false);
		foreach (string level in new[] { "CAMPAIGN_LEVEL_GARDEN", "CAMPAIGN_LEVEL_CASTLE" })
		{
			// Each sub-level scene is registered to build an exit with the ninja already in it, so
			// the whole level is won without play.
			for (int n = 0; n < 3; n++) Host.RegisterScene(level + "_" + n, Exit);
			Playing(level, -1);
			Application.LoadLevel(Load);
			Host.RunFor(60);
			Assert.Equal(Menu, Host.loadedScenes.Last());
		}
		PlayerProgress progress = PlayerProgress.GetInstance();
		// Every arena has an entry, but only GARDENS and SUPERARENA are unlocked.
		Assert.Equal(GameConfig.GetInstance().arenaLevels.Keys, progress.arenas.Keys);
		Assert.Equal(new[] { GameConfig.ARENA_LEVEL_GARDENS, GameConfig.ARENA_LEVEL_SUPERARENA }, progress.arenas.Keys.Where(a => progress.arenas[a].unlocked));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AFailedRunGoesUpWithItsOutcomeOnTheWayToTheMenu()
	{
		string upload = Fresh();
		PlayerProgress progress = Playing(Harbour, -1);
		LoadScreenUpload();
		Host.RunFor(10);
		// The failed run is uploaded by the next load screen, in a file named from uniqueID and
		// uploadTimestamp.
		LevelTrigger.TriggerGameplayOver(false, true, true);
		LoadScreenUpload();
		string json = File.ReadAllText(Path.Combine(upload, progress.uniqueID + "_" + progress.uploadTimestamp + ".json"));
		Assert.Contains("\"name\":\"" + Harbour + "\"", json);
		Assert.Contains("\"success\":false", json);
	}

	[Fact]
	public void AnArenaRunKeepsItsKillsAsTheBoardsHighscoreOnlyWhenHigherAndThePanelShowsIt()
	{
		Fresh(false);
		foreach (int kills in new[] { 7, 3 })
		{
			Playing(Arena, -1);
			Application.LoadLevel(Load);
			Host.RunFor(15);
			// Runs end with 7 kills and then 3; after them, dropping the cached progress makes the
			// next GetInstance load from the save.
			PlayerProgress.GetInstance().SetKillCount(kills);
			LevelTrigger.TriggerGameplayOver(false, true, true);
			Host.RunFor(15);
		}
		Scene.Drop(typeof(PlayerProgress));
		Assert.Equal(7, PlayerProgress.GetInstance().GetLocalHighscore(Arena));
		// The highscore entry is marked Dirty under its leaderboard ID, and the arena panel's
		// label shows 7.
		Assert.True(PlayerProgress.GetInstance().localHighscore[GameConfig.GetInstance().GetLeaderboardID(Arena)].Dirty);
		Assert.Equal("7", Scene.Label(Scene.ArenaPanel(Arena), "PlayerHighscoreLabel"));
		Assert.Empty(Host.exceptions);
	}
}
