/*
 * Runs between scenes: Start advances the player's level position, records timing in the play
 * history and picks the next scene in nextLevel. It then starts an FTPTest.UploadFile coroutine,
 * shows a random background, shuriken and message, and fades in. FadeOutAndLoad waits three
 * seconds, then waits until FTPTest.done is set or ftpTimeout has passed since ftpUploadStart, and
 * then loads nextLevel asynchronously. nextLevel must be set in Start before these coroutines read
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ionic.Zip;
using UnityEngine;

public class LoadScreenControl:MonoBehaviour
{
	
	private const int BACKGROUND_COUNT = 5;
	private const int SHURIKEN_COUNT = 2;
	
	private GameConfig config;
	private PlayerProgress progress;
	
	private string nextLevel;
	
	private const float ftpTimeout = 10f;
	private float ftpUploadStart;
	
	private void Start ()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
		
		progress = PlayerProgress.GetInstance();
		config = GameConfig.GetInstance();
		
		if (!progress.currentLevelName.Contains(GameConfig.MAIN_MENU_SCREEN))
		{
			// A level number of -1 means no sublevel has been played yet. The number is captured
			// here because GetNextLevel increments it.
			bool firstLevelStart = progress.currentLevelNumber == -1;
			int playedLevelNumber = progress.currentLevelNumber;
			GetNextLevel();
			
			if (firstLevelStart)
			{
				LevelStat stat = new LevelStat();
				stat.displayScore = false;
				stat.difficulty = progress.currentLevelDifficulty;
				stat.name = progress.currentLevelName;
				if (progress.currentLevelName.Contains(GameConfig.CAMPAIGN_LEVEL_TAG))
				{
					// Campaign levels get one SubLevelStat per sublevel. Other levels get a single
					// slot, with zombiesTotal set to -1.
					stat.subLevelStats = new LevelStat.SubLevelStat[GameConfig.GetInstance().campaignSublevelCounts[progress.currentLevelName]];
					stat.zombiesTotal = GameConfig.GetInstance().GetTotalLevelEnemyCounts(progress.currentLevelName);
				}
				else
				{
					stat.subLevelStats = new LevelStat.SubLevelStat[1];
					stat.zombiesTotal = -1;
				}
				
				for (int i = 0; i < stat.subLevelStats.Length; i++)
				{
					stat.subLevelStats[i] = new LevelStat.SubLevelStat();
				}
				
				stat.timestampStart = Time.time;
				stat.timestampStartUTC = PlayerInformation.getCurrentTimeInSeconds();
				stat.success = true;
				stat.gameVersion = GameConfig.VERSION_NUMBER;
				progress.playHistory.Push(stat);
				progress.prevHealth = Single.MinValue;
			}
			else
			{
				// Closes the sublevel just played, using its number from before the increment.
				progress.playHistory.Peek().subLevelStats[playedLevelNumber].timestampFinish = Time.time;
			}
			
			// A failed run overrides whatever GetNextLevel chose and returns to the main menu.
			if (!progress.playHistory.Peek().success)
			{
				nextLevel = GameConfig.MAIN_MENU_SCREEN;
			}
			
			if (nextLevel != GameConfig.MAIN_MENU_SCREEN)
			{
				// This uses the already advanced number. For example, after sublevel 0 of a
				// three-sublevel campaign, slot 1 is stamped.
				progress.playHistory.Peek().subLevelStats[progress.currentLevelNumber].timestampStart = Time.time;
				progress.playHistory.Peek().subLevelStats[progress.currentLevelNumber].played = true;
			}
			else
			{
				progress.playHistory.Peek().timestampFinish = Time.time;
			}
			PlayerProgress.SaveInstance();
		}
		else
		{
			// When coming from the main menu, the stored level name is loaded unchanged.
			nextLevel = progress.currentLevelName;
		}
		
		short qualityIndex;
		if (nextLevel.Contains(GameConfig.MAIN_MENU_SCREEN))
		{
			FTPTest.done = false;
			StartCoroutine(FTPTest.UploadFile());
			qualityIndex = 1;
		}
		else
		{
			qualityIndex = 0;
			// Outside the menu, an upload starts only if playHistory has grown past
			// lastPlayHistoryUploadLength. Otherwise done is set to true so FadeOutAndLoad does
			// not wait.
			if (progress.playHistory.Count > progress.lastPlayHistoryUploadLength)
			{
				FTPTest.done = false;
				StartCoroutine(FTPTest.UploadFile());
			}
			else
			{
				FTPTest.done = true;
			}
		}
		ftpUploadStart = Time.time;
		
		// Quality level 1 is used for the main menu and 0 for gameplay.
		QualitySettings.SetQualityLevel(qualityIndex);
		Debug.Log("Quality set to: "+QualitySettings.names[qualityIndex]);

		(GameObject.Find("LoadingText").GetComponent<MeshRenderer>()).enabled = true;
		
		GetRandomBackground();
		GetRandomShuriken();
		GetRandomMessage();
		
		CameraFade.StartAlphaFade(Color.black, true, 3f, 0f, delegate { });
		StartCoroutine(FadeOutAndLoad());
	}

	/// <summary>
	/// Arena and tutorial scenes play once, at number 0, then go to the menu. Only campaign levels
	/// walk numbered sublevels named "name_N". The tutorial branch leaves isCampaignLevel
	/// unchanged.
	/// </summary>
	private void GetNextLevel()
	{
		progress.currentLevelNumber ++;
		if (progress.currentLevelName.Contains(GameConfig.ARENA_LEVEL_TAG))
		{
			if (progress.currentLevelNumber > 0)
			{
				nextLevel = GameConfig.MAIN_MENU_SCREEN;
			}
			else
			{
				nextLevel = progress.currentLevelName;
			}
			progress.isCampaignLevel = false;
			return;
		}

		if (progress.currentLevelName.Contains(GameConfig.TUTORIAL_GAMEPLAY_SCREEN))
		{
			if (progress.currentLevelNumber > 0)
			{
				nextLevel = GameConfig.MAIN_MENU_SCREEN;
			}
			else
			{
				nextLevel = progress.currentLevelName;
			}
			return;
		}

		progress.isCampaignLevel = true;
		if (progress.currentLevelDifficulty < 2)
		{
			// Below difficulty 2, listed sublevels are skipped. For example, if "X_1" is in
			// easySkipLevels, the number moves from 1 to 2.
			while (config.easySkipLevels.Contains(progress.currentLevelName + "_" + progress.currentLevelNumber))
			{
				Debug.Log("Skipping: "+progress.currentLevelName + "_" + progress.currentLevelNumber);
				progress.currentLevelNumber ++;
			}
		}
		// With a sublevel count of 3, number 3 is greater than 2, so the menu is next.
		if (progress.currentLevelNumber > config.campaignSublevelCounts[progress.currentLevelName] - 1)
		{
			nextLevel = GameConfig.MAIN_MENU_SCREEN;
		}
		else
		{
			nextLevel = progress.currentLevelName + "_" + progress.currentLevelNumber;
		}
	}
	
	private IEnumerator FadeOutAndLoad ()
	{
		yield return new WaitForSeconds(3f);
		
		// ftpUploadStart was set in Start, before the three-second wait, so this loop adds at most
		// about seven more seconds.
		while (!FTPTest.done && Time.time<ftpUploadStart+ftpTimeout)
		{
			Debug.Log("Waiting for FTP");
			yield return new WaitForSeconds(0.1f);
		}
		Debug.Log ("Done waiting for FTP");
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(AsyncLoadLevel());
	}
	
	private void LoadLevel ()
	{
		Debug.Log("Loading: "+nextLevel);
		progress.previousSceneID = SceneNameID.staticSceneID;
		PlayerProgress.SaveInstance();
		Application.LoadLevel(nextLevel);
	}
	
	private IEnumerator AsyncLoadLevel()
	{
		Debug.Log("Loading async: "+nextLevel);
		progress.previousSceneID = SceneNameID.staticSceneID;
		PlayerProgress.SaveInstance();
		AsyncOperation async = Application.LoadLevelAsync(nextLevel);
		// Polls every 0.1 seconds until load progress reaches 0.95, then fades to black over two
		// seconds before yielding on the operation.
		while (async.progress < 0.95f)
		{
			yield return new WaitForSeconds (0.1f);
		}
		CameraFade.StartAlphaFade(Color.black, false, 2f, 0f, delegate { });
		yield return new WaitForSeconds (2f);
		yield return async;
	}
	
	private string GetRandomMessageText()
	{
		List<string> messages = new List<string>();
		string highestLevel = progress.GetHighestUnlockedLevel();
		// Pools messages from campaign levels in order, up to and including the highest unlocked
		// level, so messages for later levels stay hidden.
		foreach(string levelName in config.campaignLevelOrder)
		{
			if(config.loadingScreenMessages.ContainsKey(levelName))
			{
				messages.AddRange(config.loadingScreenMessages[levelName]);
			}
			if(highestLevel == levelName)
			{
				break;
			}
		}
		return messages[UnityEngine.Random.Range(0, messages.Count)];
	}
	
	private void GetRandomBackground()
	{
		(GameObject.Find("Image").GetComponent<MeshRenderer>()).enabled = true;
		(GameObject.Find("Image").GetComponent<MeshRenderer>()).material = ResourceLoader.Load("Materials/LoadScreen_" + UnityEngine.Random.Range(0, BACKGROUND_COUNT)) as Material;
	}
	
	private void GetRandomShuriken()
	{
		(GameObject.Find("Shuriken").GetComponent<MeshRenderer>()).enabled = true;
		(GameObject.Find("Shuriken").GetComponent<MeshRenderer>()).material = ResourceLoader.Load("Materials/Shuriken_" + UnityEngine.Random.Range(0, SHURIKEN_COUNT)) as Material;
	}
	
	private void GetRandomMessage()
	{
		(GameObject.Find("MessageText").GetComponent<MeshRenderer>()).enabled = true;
		(GameObject.Find("MessageText").GetComponent<TextMesh>()).text = GetRandomMessageText();
	}
}
