/*
 * Finds the scene's Player object on Awake and, only in play mode, spawns the player prefab there
 * as its child.
 */
using UnityEngine;

#pragma warning disable 0168

[ExecuteInEditMode]
public class LightStandardObjects : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; Awake fills it before Start reads it.
    /// </summary>
    public static GameObject player;

    private void Awake()
    {
        player = GameObject.Find("Player");
    }

	private void Start()
	{
		// The component also runs in edit mode, where the prefab would be added again each time.
		if (!Application.isPlaying) return;
		GameObject playerPrefab = Instantiate(ResourceLoader.Load("Player/Ryu"), player.transform.position, Quaternion.identity) as GameObject;
		playerPrefab.name = "PlayerPrefab";
		playerPrefab.transform.parent = player.transform;
    }
}
