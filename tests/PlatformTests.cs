/*
 * Checks platform-facing behaviour outside the menus: audio settings, Game Center without a
 * player, a character preview scene, tap-to-walk, a wandering enemy and the F5 window toggle. Each
 * test starts from Scene.Fresh. Scenes are built either by GameplayScene.Load for a real level or
 * object by object through GameplayScene.Obj, with component names given as a space-separated
 * string. Host advances frames and records exceptions and loaded scenes, which most tests require
 * to be empty at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlatformTests
{
	const string Forest = "CAMPAIGN_LEVEL_FOREST";

	[Fact]
	public void LevelMusicLoopsAndEffectsPlayUnlessSavedSettingsTurnThemOff()
	{
		// Runs once with default settings and once with music and effects saved as off.
		foreach (bool on in new[] { true, false })
		{
			Scene.Fresh();
			if (!on)
			{
				Settings saved = Settings.GetInstance();
				saved.musicVolume = saved.sfxVolume = false;
				// The settings are saved and then dropped, so the level load has to read them back
				// from storage.
				saved.SaveInstance();
				Scene.Drop(typeof(Settings));
			}
			GameplayScene.Load(Forest);
			AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
			Assert.Equal(Forest, music.clip.name);
			Assert.True(music.isPlaying && music.loop);
			// Music loops at volume 0.4 either way; the saved setting only changes mute and
			// enabled.
			Assert.Equal(0.4f, music.volume);
			Assert.Equal(!on, music.mute);
			Assert.Equal(on, music.enabled);

			EnemyControl zombie = GameplayScene.Enemy(GameplayScene.PlayerAt + new Vector3(0, 0, 6));
			Host.Step();
			// The tap lands 2 units above the zombie's physics body, which is expected to throw a
			// shuriken and play its effect.
			Scene.Tap(zombie.GetPhysicsBody().transform.position + Vector3.up * 2);
			// Single throws unless exactly one pooled source holds the shuriken clip.
			AudioSource sfx = GameObject.Find("AudioSources").GetComponents<AudioSource>().Single(a => a.clip != null && a.clip.name == AudioAssets.WEAPON_SHURIKEN);
			Assert.Equal(!on, sfx.mute);
			Assert.Empty(Host.exceptions);
		}
	}

	[Fact]
	public void GameCenterWithNoSignedInPlayerReportsNothingAndTheArenaShowsTheLocalScore()
	{
		Scene.Fresh();
		GameCenterSingleton gc = GameCenterSingleton.Instance;
		// With no signed-in player both achievement calls return false.
		Assert.False(gc.ReportAchievementProgress(GameCenter.ACHI_FOREST_LEVEL, 100f));
		Assert.False(gc.AddAchievementProgress(GameCenter.ACHI_DEATH_SQUAD, 25f));

		string arena = GameConfig.GetInstance().arenaLevels.Keys.First();
		string board = GameConfig.GetInstance().GetLeaderboardID(arena);
		PlayerProgress progress = PlayerProgress.GetInstance();
		progress.GetLocalHighscore(arena);
		PlayerProgress.Highscore high = progress.localHighscore[board];
		high.Score = 12345;
		bool answered = false;
		// The callbacks are never invoked, so the score stays dirty and no leaderboard object is
		// created.
		gc.ReportScore(high.Score, board, (ok, id) => { answered = true; if (ok) high.Dirty = false; });
		gc.CreateLeaderboard(board, ok => answered = true);
		Assert.False(answered);
		Assert.True(high.Dirty);
		Assert.Null(gc.Leaderboard);

		GameObject panel = Scene.ArenaPanel(arena);
		// The arena panel shows the local score with a group separator, 12345 as "12,345".
		Assert.Equal("12,345", Scene.Label(panel, "PlayerHighscoreLabel"));
		Assert.Equal("COMING SOON", Scene.Label(panel, "FirstPlaceLabel"));
	}

	[Fact]
	public void ButtonEffectSceneAnimatesTheShownCharacterAndSwitchesInTurn()
	{
		Scene.Fresh();
		Scene.MainCamera();
		GameObject[] characters = { Scene.Make("Ryu"), Scene.Make("Mae") };
		foreach (GameObject c in characters)
		{
			Animation clips = c.AddComponent<Animation>();
			// ClampForever holds the last frame, so IsPlaying stays true after the clip ends and
			// the asserts do not depend on timing.
			clips["Death"].wrapMode = clips["Attack0"].wrapMode = WrapMode.ClampForever;
		}
		Scene.Make("Driver").AddComponent<ButtonEffectScript>().characters = characters;
		// The buttons stand at x = -3, 0 and 3; the test expects the Attack3 button to play the
		// Death clip.
		GameObject death = Scene.Button("Attack3", -3), attack = Scene.Button("Attack0", 0), next = Scene.Button("SwitchCharacter", 3);
		Host.Step();
		// Only the first character is shown at start; each SwitchCharacter tap moves to the next
		// in turn and wraps back to the first.
		Assert.True(characters[0].active && !characters[1].active);

		Scene.Tap(death);
		Assert.True(characters[0].animation.IsPlaying("Death"));
		Scene.Tap(next);
		Assert.True(characters[1].active && !characters[0].active);
		Scene.Tap(attack);
		Assert.True(characters[1].animation.IsPlaying("Attack0"));
		Scene.Tap(next);
		Assert.True(characters[0].active && !characters[1].active);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LightSceneWalksThePlayerToATappedGroundPointAndTheCamerasFollow()
	{
		Scene.Fresh();
		GameplayScene.Prefab("Player/Ryu", "Animation");
		GameObject player = GameplayScene.Obj("Player", null, "NavMeshAgent LightPlayerControl");
		GameObject ground = GameplayScene.Obj("Ground", null, "BoxCollider", "Ground");
		// A 200 by 200 box with height 1 centred at y = -0.5 puts the walkable top surface at y =
		// 0.
		ground.GetComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		ground.transform.position = new Vector3(0, -0.5f, 0);
		GameplayScene.Obj("Objects", null, "LightStandardObjects");
		Transform rig = GameplayScene.Obj("Rig", null, "LightCamera").transform;
		Camera cam = GameplayScene.Obj("Main Camera", rig, "Camera").GetComponent<Camera>();
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0, 20, -15);
		// The camera sits 20 up and 15 back and looks at the rig's origin.
		cam.transform.localRotation = Quaternion.LookRotation(-cam.transform.localPosition);
		CameraTest follower = GameplayScene.Obj("TestCamera", null, "CameraTest").GetComponent<CameraTest>();
		follower.player = player;
		Host.Step();
		Assert.NotNull(player.transform.FindChild("PlayerPrefab"));

		Vector3 target = new Vector3(6, 0, 8);
		Scene.Touch(target, TouchPhase.Began);
		Host.RunFor(5f);
		// After five seconds the player is within 0.1 units of the touched point, and both the rig
		// and the test camera sit on the player.
		Assert.True(Vector3.Distance(target, player.transform.position) < 0.1f);
		Assert.Equal(player.transform.position, rig.position);
		Assert.Equal(player.transform.position, follower.transform.position);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void WanderingEnemyWalksStopsWhenKilledAndWalksAgainTenSecondsLater()
	{
		Scene.Fresh();
		GameplayScene.Load(Forest);
		GameObject enemy = GameplayScene.Obj("Wanderer", null, "Animation Rigidbody NavMeshAgent");
		GameplayScene.Obj("Model", enemy.transform, "MeshRenderer");
		// The wanderer starts at (100, 0, 100), and moving more than one unit in two seconds shows
		// it is walking.
		enemy.transform.position = new Vector3(100, 0, 100);
		EnemyWander wander = enemy.AddComponent<EnemyWander>();
		Host.RunFor(2f);
		Vector3 walked = enemy.transform.position;
		Assert.True(Vector3.Distance(walked, new Vector3(100, 0, 100)) > 1f);

		// Once dead it keeps its position and all rigidbody axes are frozen.
		wander.Die();
		Host.RunFor(5f);
		Assert.Equal(walked, enemy.transform.position);
		Assert.Equal(RigidbodyConstraints.FreezeAll, enemy.GetComponent<Rigidbody>().constraints);
		// 5 + 5.5 = 10.5 seconds after Die, past the ten-second wait, it is alive again, unfrozen
		// and walking.
		Host.RunFor(5.5f);
		Assert.Equal(EnemyWander.EnemyState.Alive, wander.enemyState);
		Assert.Equal(RigidbodyConstraints.None, enemy.GetComponent<Rigidbody>().constraints);
		Assert.True(enemy.animation.IsPlaying("Walk"));
		Host.RunFor(2f);
		Assert.NotEqual(walked, enemy.transform.position);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void F5TogglesBetweenA720pWindowAndFullScreen()
	{
		Scene.Fresh();
		Scene.Make("Options").AddComponent<FullScreenOption>();
		Host.PressKey(KeyCode.F5);
		// Width is checked after one frame and height after the next.
		Host.Step();
		Assert.False(Screen.fullScreen);
		Assert.Equal(1280, Screen.width);
		Host.Step();
		Assert.Equal(720, Screen.height);
		Host.PressKey(KeyCode.F5);
		Host.Step();
		Assert.True(Screen.fullScreen);
	}
}
