using UnityEngine;

/// <summary>
/// Each scene holds one, set to the scene's build index and name, so scripts can tell the scene.
/// </summary>
public class SceneNameID : MonoBehaviour
{
	public static int staticSceneID;
	public static string staticSceneName;

	public int sceneID;
	public string sceneName;

	void Awake()
	{
		staticSceneID = sceneID;
		staticSceneName = sceneName;
	}
}
