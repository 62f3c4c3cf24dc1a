using UnityEngine;

public class CameraTest : MonoBehaviour 
{
	public GameObject				player;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// Runs in LateUpdate so it follows the player after this frame's movement. Only the
		// position is copied, not the rotation.
		this.gameObject.transform.position					= player.transform.position;
	}
}
