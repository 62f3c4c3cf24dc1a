using UnityEngine;

/// <summary>
/// Scene changes and the end of a run. As a component it is the exit of a campaign sub-level: the
/// player reaching it goes on to the next sub-level through the load screen, or wins the level at
/// the last one.
/// </summary>
public class LevelTrigger : MonoBehaviour
{
	private const float FADE_TIME = 2f;

	void OnTriggerEnter(Collider other)
	{
		if (!other.tag.Contains("Player"))
		{
			return;
		}
		gameObject.active = false;
		PlayerProgress progress = PlayerProgress.GetInstance();
		GameConfig config = GameConfig.GetInstance();
		// The same choice of the next sub-level as LoadScreenControl.GetNextLevel.
		int next = progress.currentLevelNumber + 1;
		while (progress.currentLevelDifficulty < 2 && config.easySkipLevels.Contains(progress.currentLevelName + "_" + next))
		{
			next++;
		}
		if (next < config.campaignSublevelCounts[progress.currentLevelName])
		{
			SaveSubLevel(progress);
			PlayerProgress.SaveInstance();
			FadeToLoadScreen(false);
		}
		else
		{
			TriggerGameplayOver(true, true, false);
		}
	}

	public static void FadeToScreen(bool fadeIn, string scene)
	{
		CameraFade.StartAlphaFade(Color.black, fadeIn, FADE_TIME, 0f, delegate { Application.LoadLevel(scene); });
	}

	/// <summary>
	/// A scene given starts a new run of it: the load screen loads it (or its first sub-level).
	/// </summary>
	public static void FadeToLoadScreen(bool fadeIn, string scene = null)
	{
		if (scene != null)
		{
			PlayerProgress.GetInstance().currentLevelName = scene;
			PlayerProgress.GetInstance().currentLevelNumber = -1;
		}
		FadeToScreen(fadeIn, GameConfig.LOAD_SCREEN);
	}

	/// <summary>
	/// Ends the run and goes on through the load screen. A won campaign level is credited with the
	/// currency collected, its reward once per difficulty, and unlocks the next level and its arena,
	/// if the data holds one. An arena run keeps its kills as its board's local high score.
	/// </summary>
	public static void TriggerGameplayOver(bool success, bool displayScore, bool died)
	{
		PlayerProgress progress = PlayerProgress.GetInstance();
		LevelStat stat = progress.playHistory.Peek();
		stat.success = success;
		progress.ClearDisplayScore();
		stat.displayScore = displayScore;
		SaveSubLevel(progress);
		// The run went up at its start; the upload on the way to the menu sends it again, finished.
		progress.lastPlayHistoryUploadLength = System.Math.Min(progress.lastPlayHistoryUploadLength, progress.playHistory.Count - 1);
		string level = progress.currentLevelName;
		if (level == GameConfig.TUTORIAL_GAMEPLAY_SCREEN)
		{
			progress.neverRunBefore = false;
		}
		else if (level.Contains(GameConfig.ARENA_LEVEL_TAG))
		{
			string board = GameConfig.GetInstance().GetLeaderboardID(level);
			// GetLocalHighscore makes the board's entry when it has none.
			progress.GetLocalHighscore(level);
			PlayerProgress.Highscore highscore = progress.localHighscore[board];
			highscore.Score = stat.zombiesKilled;
			GameCenterSingleton.Instance.ReportScore(highscore.Score, board, delegate(bool sent, string id) { if (sent) { highscore.Dirty = false; } });
		}
		else if (success)
		{
			GameConfig config = GameConfig.GetInstance();
			GameConfig.CampaignLevel levelConfig = config.campaignLevels[level];
			int difficulty = progress.currentLevelDifficulty;
			int koku = stat.kokuCollected + stat.kokuChallenges;
			int gold = stat.goldCollected;
			if (!progress.GetCampaigns(level).completed[difficulty])
			{
				koku += new int[] { levelConfig.rewardEasyKoku, levelConfig.rewardNormalKoku, levelConfig.rewardEvilKoku }[difficulty];
				gold += new int[] { levelConfig.rewardEasyGold, levelConfig.rewardNormalGold, levelConfig.rewardEvilGold }[difficulty];
			}
			progress.SetCompleted(level, difficulty);
			progress.koku += koku;
			progress.kokuLifetime += koku;
			progress.gold += gold;
			progress.goldLifetime += gold;
			string nextLevel = config.GetNextLevel(level);
			if (nextLevel != null)
			{
				progress.GetCampaigns(nextLevel).unlocked = true;
			}
			string arena = level == GameConfig.CAMPAIGN_LEVEL_GARDEN ? GameConfig.ARENA_LEVEL_GARDENS : nextLevel == null ? GameConfig.ARENA_LEVEL_SUPERARENA : config.GetCurrentArenaLevel(level);
			if (config.arenaLevels.ContainsKey(arena))
			{
				progress.GetArenas(arena).unlocked = true;
			}
		}
		PlayerProgress.SaveInstance();
		FadeToLoadScreen(false);
	}

	/// <summary>
	/// Keeps the slots' remaining uses and the health for the next sub-level, and the kills.
	/// </summary>
	private static void SaveSubLevel(PlayerProgress progress)
	{
		PlayerControl player = FindObjectOfType(typeof(PlayerControl)) as PlayerControl;
		if (player != null)
		{
			player.SaveSlots();
			progress.SetKillCount(PlayerControl.kills);
		}
	}
}
