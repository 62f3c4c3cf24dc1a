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

	static void Drop(Type type)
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

	public static Vector2 ScreenPoint(Vector3 world)
	{
		Vector3 v = Camera.main.WorldToViewportPoint(world);
		return new Vector2(v.x * Screen.width, v.y * Screen.height);
	}

	/// <summary>Touches the object on screen for one frame, then lifts the finger the next.</summary>
	public static void Tap(GameObject target, int tapCount = 1)
	{
		Vector2 p = ScreenPoint(target.transform.position);
		Host.SetTouches(new Touch(p, TouchPhase.Began, 0, tapCount));
		Host.Step();
		Host.SetTouches(new Touch(p, TouchPhase.Ended, 0, tapCount));
		Host.Step();
	}
}
