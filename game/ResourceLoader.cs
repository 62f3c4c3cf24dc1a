using System;
using UnityEngine;

/// <summary>
/// Loads assets from the asset bundle the game holds (audio from the audio bundle, the rest from
/// the scenes bundle), or from Resources when no bundle is loaded.
/// </summary>
public class ResourceLoader
{
	public static UnityEngine.Object Load(string path)
	{
		AssetBundle bundle = BundleFor(path);
		return bundle != null ? bundle.Load(path) : Resources.Load(path);
	}

	public static UnityEngine.Object Load(string path, Type type)
	{
		AssetBundle bundle = BundleFor(path);
		return bundle != null ? bundle.Load(path, type) : Resources.Load(path, type);
	}

	static AssetBundle BundleFor(string path)
	{
		return path.StartsWith("Audio/") ? BundleHolder.Instance.audiosBundle : BundleHolder.Instance.scenesBundle;
	}
}
