using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the host's part: builds the first screen, the comic and the load screen as a Unity scene
/// would hold them, taps Continue, runs frames and prints each scene the game loads, until the
/// game reaches the tutorial or the menu.
/// </summary>
class Program
{
	static void Main()
	{
		if (Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") == null)
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "example-save"));
		}
		Host.RegisterScene(GameConfig.DEVICE_CONFIRMATION, delegate
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			Button("ContinueButton", new Vector3(-3, 0, 10));
			Button("QuitButton", new Vector3(3, 0, 10));
			new GameObject("DeviceConfirmation").AddComponent<DeviceConfirmation>();
		});
		Host.RegisterScene(GameConfig.COMIC_SCREEN, delegate
		{
			GameObject comic = new GameObject("Comic");
			for (int i = 0; i < 2; i++)
			{
				GameObject page = new GameObject("Page" + i);
				page.AddComponent<Animation>();
				page.transform.parent = comic.transform;
				new GameObject("Mesh").AddComponent<MeshRenderer>().transform.parent = page.transform;
			}
			comic.AddComponent<ComicControl>();
		});
		Host.RegisterScene(GameConfig.LOAD_SCREEN, delegate
		{
			foreach (string name in new string[] { "LoadingText", "Image", "Shuriken", "MessageText" })
			{
				new GameObject(name).AddComponent<MeshRenderer>();
			}
			GameObject.Find("MessageText").AddComponent<TextMesh>();
			new GameObject("LoadScreen").AddComponent<LoadScreenControl>();
		});
		Host.SceneLoaded += delegate(string scene) { Console.WriteLine("Scene loaded: " + scene); };

		Application.LoadLevel(GameConfig.DEVICE_CONFIRMATION);
		Host.Step();
		Vector3 point = Camera.main.WorldToViewportPoint(GameObject.Find("ContinueButton").transform.position);
		Host.SetTouches(new Touch(new Vector2(point.x * Screen.width, point.y * Screen.height), TouchPhase.Began));
		// The comic turns its pages on its own every 10 s.
		for (int frame = 0; frame < 30 * 120 && Application.loadedLevelName != GameConfig.TUTORIAL_GAMEPLAY_SCREEN
			&& Application.loadedLevelName != GameConfig.MAIN_MENU_SCREEN; frame++)
		{
			Host.Step();
		}
	}

	static void Button(string name, Vector3 position)
	{
		GameObject button = new GameObject(name);
		button.transform.position = position;
		button.AddComponent<BoxCollider>();
	}
}
