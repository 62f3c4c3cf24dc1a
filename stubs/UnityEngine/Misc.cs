// Part of the plain stand-in for the Unity engine: time, input, logging, application, resources, bundles, settings, device info and gizmos.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal static float unscaledDeltaTime;
		public static float time => (float)now;
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// This counts stepped time given to Advance, not the wall-clock time that Unity reports.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			now += deltaTime;
			realtimeSinceStartup += dt;
		}

		internal static void Reset()
		{
			now = 0;
			unscaledDeltaTime = deltaTime = realtimeSinceStartup = 0f;
			timeScale = 1f;
		}
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public Touch(Vector2 position, TouchPhase phase, int fingerId = 0, int tapCount = 1)
		{
			this.position = position;
			this.phase = phase;
			this.fingerId = fingerId;
			this.tapCount = tapCount;
		}
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum KeyCode { F5 = 286 }

	public static class Input
	{
		internal static Touch[] touchList = new Touch[0];

		public static Touch[] touches => (Touch[])touchList.Clone();
		public static int touchCount => touchList.Length;
		public static Touch GetTouch(int index) => touchList[index];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		internal static void Clear()
		{
			touchList = new Touch[0];
			keys.Clear();
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild => false;
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public enum RuntimePlatform { Android = 11 }

	public static class Application
	{
		public static bool isPlaying => true;
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static int targetFrameRate { get; set; } = -1;

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "unity-persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// A name with no registered scene still clears the current scene here and leaves an empty
		/// one with loadedLevel -1. Unity instead logs an error and keeps the current level.
		/// </summary>
		public static void LoadLevel(string name) => Host.RequestLoad(name);
		public static AsyncOperation LoadLevelAsync(string levelName) => Host.RequestLoad(levelName);
		public static void Quit() => Host.quit = true;
	}

	public class TextAsset : Object
	{
		internal TextAsset(byte[] bytes) { this.bytes = bytes; }
		public byte[] bytes { get; }
		public string text => Encoding.UTF8.GetString(bytes);
	}

	// Registered assets first, then files under Resources/ beside the build output (as TextAssets), then blank placeholders for art.
	public static class Resources
	{
		public static Object Load(string path) => Load(path, null);

		public static Object Load(string path, Type type)
		{
			if (Host.resources.TryGetValue(path, out var found) && (type == null || type.IsInstanceOfType(found))) return found;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file != null && type == null)
				return Host.resources[path] = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			// A missing Audio/ or Material path yields a blank placeholder object, where Unity's
			// Resources.Load gives null.
			type ??= path.StartsWith("Audio/") ? typeof(AudioClip) : path.Contains("Material") ? typeof(Material) : null;
			if (type != typeof(AudioClip) && type != typeof(Material)) return null;
			var placeholder = (Object)Activator.CreateInstance(type, true);
			placeholder.name = Path.GetFileName(path);
			return Host.resources[path] = placeholder;
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static void UnloadUnusedAssets() { }
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets;
		public AssetBundle(Dictionary<string, Object> assets) { this.assets = assets; }
		public Object Load(string name) => assets.TryGetValue(name, out var o) ? o : null;
		public Object Load(string name, Type type) => Load(name) is Object o && type.IsInstanceOfType(o) ? o : null;
	}

	public static class QualitySettings
	{
		public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		/// <summary>
		/// The index is ignored here, while Unity switches to that quality level.
		/// </summary>
		public static void SetQualityLevel(int index) { }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; } = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(
			File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName))).ToLowerInvariant();
		public static string deviceModel => Environment.MachineName;
		public static string operatingSystem => RuntimeInformation.OSDescription;
	}
}
