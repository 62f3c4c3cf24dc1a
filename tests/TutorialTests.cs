/*
 * Plays the whole tutorial level from the load screen to the main menu by tapping, dragging and
 * advancing Shinji's speech. Build creates the level's objects when the host loads the tutorial
 * scene. The test reads the Tutorial component's private state and texts through Field, so each
 * step checks both the sequence name and the line shown. At the end it checks that the first run
 * is recorded and that the expected scenes were loaded in order.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GameplayScene;

public class TutorialTests
{
	static readonly string Level = GameConfig.TUTORIAL_GAMEPLAY_SCREEN;
	static readonly Vector3 Bubble = new Vector3(0, -3, 10);
	static Vector3 At(float x, float z) => new Vector3(x, 0, z);

	static GameObject Body(Transform parent, string layer, string components)
	{
		// Bodies are trigger capsules centred one unit up, so taps and overlaps land on the
		// standing figure and not on the ground.
		GameObject body = Obj("PhysicsBody", parent, "NavMeshAgent CapsuleCollider " + components, layer);
		body.collider.isTrigger = true;
		body.GetComponent<CapsuleCollider>().center = Vector3.up;
		return body;
	}

	static void Enemy(Transform root, int i, Vector3 at)
	{
		Transform enemy = Obj("TutorialEnemy" + i, root, "TutorialEnemy").transform;
		Transform body = Body(enemy, "Enemy", "TutorialEnemyTouch").transform;
		Obj("ModelPrefab", body, "Animation");
		Obj("Neck", body);
		// A 2 by 4 by 2 touch box centred 2 units up, so a tap at height 2 over an enemy hits it.
		BoxCollider touch = Obj("TouchCollider", body, "BoxCollider", "EnemyTouch").GetComponent<BoxCollider>();
		touch.size = new Vector3(2, 4, 2);
		touch.center = new Vector3(0, 2, 0);
		Obj("BloodPuddlePrefab", enemy, "Animation");
		for (int k = 0; k < 3; k++) Obj("BloodSplatter" + k, enemy, "HTSpriteSheet");
		enemy.position = at;
	}

	/// <summary>The tutorial scene: a beach with four triggers, zombie 0 up ahead, 1 coming to feed, 2-6 around the feeding spot, 7-14 beyond.</summary>
	static void Build()
	{
		Transform root = Obj("GameplayObject", null, "SpeechBubble Tutorial").transform;
		Obj("AudioSourcePool", root, "AudioSourcePool");
		Obj("AudioEffect", root, "AudioSource");
		GameObject ground = Obj("Ground", root, "BoxCollider", "Ground");
		// A 500 by 500 ground whose top surface is at y = 0.
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.GetComponent<BoxCollider>().size = new Vector3(500, 1, 500);
		Transform player = Obj("Player", root, "TutorialPlayer").transform;
		Transform body = Body(player, "Player", "TutorialPlayerTouch").transform;
		// Speed 10 lets the walks between triggers finish within the short waits used below.
		body.GetComponent<NavMeshAgent>().speed = 10;
		Obj("Ryu", body, "Animation");
		Transform cam = Obj("Main Camera", Obj("Camera Controller", root, "TutorialCamera").transform, "Camera").transform;
		cam.gameObject.tag = "MainCamera";
		cam.localPosition = new Vector3(0, 20, -15);
		cam.localRotation = Quaternion.LookRotation(-cam.localPosition);
		Obj("WhiteRingPrefab", Obj("StartMarker", root).transform, "MeshRenderer");
		Transform end = Obj("EndMarker", root).transform;
		Obj("WhiteRingPrefab", end, "MeshRenderer");
		Obj("PathTrail", end, "TimedTrailRenderer").transform.localPosition = new Vector3(0, -2, 0);
		foreach (string n in new[] { "ShurikenThrown", "MovementMarker", "DeadVillager", "TouchDisabler0", "TouchDisabler1", "TouchDisabler2" }) Obj(n, root);
		Obj("NinjaHand", Obj("GameHand", root, "TrailRenderer").transform, "Animation");
		Transform hud = Obj("HUD", root, "TutorialHUD BoxCollider", "HUDSlots").transform;
		// The HUD collider is centred at Bubble relative to the HUD, which Next taps through the
		// HUD camera.
		hud.GetComponent<BoxCollider>().center = Bubble;
		hud.GetComponent<BoxCollider>().size = new Vector3(10, 2, 1);
		Obj("HUDCam", hud, "Camera");
		Obj("HUDHand", hud);
		Obj("EnergyBar", Obj("EnergyBarScale", hud).transform);
		for (int i = 0; i < 2; i++)
		{
			Obj("S_Slot" + i, hud, "HTSpriteSheet");
			Obj("S_Slot" + i + "_text", hud, "TextMesh MeshRenderer");
		}
		Transform overlay = Obj("ShinjiTutorialOverlay", hud).transform;
		for (int i = 0; i < 5; i++) Obj("TextLine" + i, overlay, "TextMesh");
		for (int i = 0; i < 4; i++)
		{
			Obj("HUDLocation" + i, hud);
			Obj("HUDGlow" + i, hud);
		}
		hud.position = HudOrigin;
		// Spots are the hand locations; the first four also hold the tutorial triggers.
		Vector3[] spots = { At(0, 10), At(0, 20), At(0, 25), At(0, 40), At(3, 46) };
		for (int i = 0; i < 5; i++)
		{
			Obj("HandLocation" + i, root).transform.position = spots[i];
			if (i < 4) Obj("TutorialTrigger" + i, root, "TutorialTrigger").transform.position = spots[i];
		}
		Vector3[] enemies = { At(0, 35), At(6, 40), At(-6, 34), At(-6, 46), At(6, 34), At(6, 46), At(0, 48) };
		// Enemies 0 to 6 take fixed positions. From 7 on, x = 4 * (i % 4) - 6, so i = 7 gives 6
		// and i = 8 gives -6; 7 to 10 stand at z = 48 and 11 to 14 at z = 51.
		for (int i = 0; i < 15; i++) Enemy(root, i, i < 7 ? enemies[i] : At(4 * (i % 4) - 6, i < 11 ? 48 : 51));
	}

	/// <summary>
	/// Joins TextLine0 to 3 and trims the ends; a missing line contributes an empty string through
	/// the null check.
	/// </summary>
	static string Said() => string.Join(" ", Enumerable.Range(0, 4).Select(i => GameObject.Find("TextLine" + i)?.GetComponent<TextMesh>().text)).Trim();

	/// <summary>Taps the HUD under Shinji's speech bubble through the HUD camera.</summary>
	static void Next(int taps = 1)
	{
		for (int i = 0; i < taps; i++) Scene.Tap(HudOrigin + Bubble, 1, GameObject.Find("HUD/HUDCam").camera);
	}

	[Fact]
	public void TutorialTeachesMoveThrowDrawnAttackAndSpecialThenEndsTheFirstRunAtTheMenu()
	{
		Scene.Fresh();
		Scene.LoadScreen();
		PlayerProgress progress = PlayerProgress.GetInstance();
		progress.currentLevelName = Level;
		progress.currentLevelNumber = 0;
		progress.playHistory.Push(new LevelStat { name = Level, success = true, subLevelStats = new[] { new LevelStat.SubLevelStat() } });
		foreach (string s in new[] { "LightShuriken", "LightKunai" }) Obj("Trail", Prefab("Effects/" + s, "MeshRenderer").transform, "TrailRenderer");
		Prefab("Effects/ShuriContainer");
		Host.RegisterScene(Level, Build);
		Application.LoadLevel(Level);
		Host.Step();
		Tutorial tutorial = Object.FindObjectOfType(typeof(Tutorial)) as Tutorial;
		string[] texts = Field<string[]>(tutorial, "shinjiTexts");
		// The state must match by name, and a text index of -1 skips the speech check for steps
		// that show no new line.
		System.Action<string, int> step = (state, text) =>
		{
			Assert.Equal(state, Field<object>(tutorial, "state").ToString());
			if (text >= 0) Assert.Equal(texts[text], Said());
		};
		Host.RunFor(2.5f);
		step("Sequence0", 0);
		Next();
		step("Sequence1", 1);
		// The taps at (0, 10) and (0, 20) are the positions of the first two triggers.
		Scene.Tap(At(0, 10));
		Host.RunFor(1);
		step("Sequence2", -1);
		Scene.Tap(At(0, 20));
		Host.RunFor(1.5f);
		step("Sequence3", 2);
		// A tap at height 2 at z = 35 hits zombie 0's touch box.
		Scene.Tap(new Vector3(0, 2, 35));
		Host.RunFor(0.5f);
		step("Sequence4", 3);
		// The HUD slot shows 2 at this point.
		Assert.Equal("2", GameObject.Find("S_Slot0_text").GetComponent<TextMesh>().text);
		Next();
		Host.RunFor(1.5f);
		step("Sequence7", 4);
		// The drawn path ends at (3, 46), the last hand location.
		Scene.Drag(At(0, 26), At(3, 31), At(3, 36), At(3, 41), At(3, 46));
		Host.RunFor(2);
		step("Sequence8", 5);
		Next(4);
		step("Sequence10", 9);
		Host.RunFor(1);
		// A tap with a second argument of 2 on the player triggers the special attack.
		Scene.Tap(GameObject.Find("Player/PhysicsBody").transform.position + Vector3.up, 2);
		Host.RunFor(0.5f);
		step("Sequence11", 10);
		Next(2);
		step("Sequence12", -1);
		Host.RunFor(2);
		Scene.Tap(GameObject.Find("Player/PhysicsBody").transform.position + Vector3.up, 2);
		Host.RunFor(0.5f);
		step("Sequence13", 12);
		Next();
		// Fifteen seconds lets the end of the run pass through the load screen to the main menu.
		Host.RunFor(15);
		Assert.False(progress.neverRunBefore);
		Assert.Equal(new[] { Level, GameConfig.LOAD_SCREEN, GameConfig.MAIN_MENU_SCREEN }, Host.loadedScenes);
		Assert.Empty(Host.exceptions);
	}
}
