using UnityEngine;

public class LightCamera : MonoBehaviour {

	GameObject player;
	
	// Use this for initialization
	void Start () {
		player = LightStandardObjects.player;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// This runs in LateUpdate so the camera follows the player's final position for the frame.
		transform.position = player.transform.position;
	}
}
