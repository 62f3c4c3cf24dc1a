using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The one scene builder the tests share: a fresh engine and save folder, objects, taps.</summary>
public static class Scene
{
	/// <summary>Empties the engine, points the saved files at a new folder and drops the game's cached progress and settings.</summary>
	public static string Fresh()
	{
		Host.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
		Drop(typeof(PlayerProgress));
		Drop(typeof(Settings));
		return dir;
	}

	/// <summary>Drops the cached instance of the class, so the next GetInstance reads the saved file.</summary>
	public static void Drop(Type type)
	{
		foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
			if (f.FieldType == type) f.SetValue(null, null);
	}

	public static GameObject Make(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>A camera tagged MainCamera at the origin looking down +z.</summary>
	public static Camera MainCamera()
	{
		GameObject go = Make("Main Camera", null, "MainCamera");
		return go.AddComponent<Camera>();
	}

	/// <summary>A button with a box collider in front of the main camera, at x across the screen.</summary>
	public static GameObject Button(string name, float x = 0, string tag = null, Transform parent = null)
	{
		GameObject go = Make(name, parent, tag);
		go.transform.position = new Vector3(x, 0, 10);
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>Registers the load screen's scene with the objects LoadScreenControl looks up.</summary>
	public static void LoadScreen()
	{
		Host.RegisterScene(GameConfig.LOAD_SCREEN, delegate
		{
			foreach (string name in new[] { "LoadingText", "Image", "Shuriken", "MessageText" })
				Make(name).AddComponent<MeshRenderer>();
			GameObject.Find("MessageText").AddComponent<TextMesh>();
			Make("LoadScreen").AddComponent<LoadScreenControl>();
		});
	}

	/// <summary>The arena panel with the labels ArenaLevel fills, showing the arena.</summary>
	public static GameObject ArenaPanel(string arena)
	{
		GameObject panel = Make("ArenaPanel");
		foreach (string label in new[] { "TitleLabel", "ARENA_LEVEL", "Description", "FirstPlaceLabel", "FirstPlaceStaticLabel", "PlayerRankLabel", "PlayerHighscoreLabel", "GameCenterLabel" })
			Make(label, panel.transform).AddComponent<TextMesh>().gameObject.AddComponent<MeshRenderer>();
		panel.AddComponent<ArenaLevel>().SetInformation(arena);
		return panel;
	}

	public static string Label(GameObject panel, string name) => panel.transform.FindInChildren(name).GetComponent<TextMesh>().text;

	public static Vector2 ScreenPoint(Vector3 world, Camera cam = null)
	{
		Vector3 v = (cam ?? Camera.main).WorldToViewportPoint(world);
		return new Vector2(v.x * Screen.width, v.y * Screen.height);
	}

	/// <summary>One finger at a world point, as the camera (else the main one) sees it, for one frame.</summary>
	public static void Touch(Vector3 world, TouchPhase phase, int tapCount = 1, Camera cam = null)
	{
		Host.SetTouches(new Touch(ScreenPoint(world, cam), phase, 0, tapCount));
		Host.Step();
	}

	/// <summary>Touches the point for one frame, then lifts the finger the next.</summary>
	public static void Tap(Vector3 world, int tapCount = 1, Camera cam = null)
	{
		Touch(world, TouchPhase.Began, tapCount, cam);
		Touch(world, TouchPhase.Ended, tapCount, cam);
	}

	public static void Tap(GameObject target, int tapCount = 1) => Tap(target.transform.position, tapCount);

	/// <summary>Touches down on the first point, moves through the others and lifts on the last.</summary>
	public static void Drag(params Vector3[] points)
	{
		Touch(points[0], TouchPhase.Began);
		for (int i = 1; i < points.Length; i++) Touch(points[i], TouchPhase.Moved);
		Touch(points[points.Length - 1], TouchPhase.Ended);
	}
}
