/*
 * Keeps the scene and audio asset bundles in one shared instance, created lazily.
 */
using UnityEngine;


public class BundleHolder
{
	static BundleHolder instance;
	
							// ASSET BUNDLES
	public AssetBundle scenesBundle;
	public AssetBundle audiosBundle;
	
	public BundleHolder ()
	{
		
	}
	
	public static BundleHolder Instance
	{
		get
		{
			// Built on first read; later reads return that same object.
			if (instance == null)
			{
				instance = new BundleHolder();
			}
			
			return instance;
		}
	}
}
