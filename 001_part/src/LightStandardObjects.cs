using UnityEngine;

#pragma warning disable 0168

[ExecuteInEditMode]
public class LightStandardObjects : MonoBehaviour
{
    public static GameObject player;

    private void Awake()
    {
        player = GameObject.Find("Player");
    }

	private void Start()
	{
		GameObject playerPrefab = Instantiate(ResourceLoader.Load("Player/Ryu"), player.transform.position, Quaternion.identity) as GameObject;
		playerPrefab.name = "PlayerPrefab";
		playerPrefab.transform.parent = player.transform;
    }
}
