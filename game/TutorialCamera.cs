/*
 * Parents the camera to the player's physics body at zero offset, so it follows the player's
 * position. LateUpdate resets the world rotation each frame to a fixed yaw from GameConfig, and
 * Start also starts a black alpha fade.
 */
using UnityEngine;

public class TutorialCamera : MonoBehaviour
{
	GameObject player;
	Quaternion angle;

	// Use this for initialization
	void Start ( )
	{
		angle = Quaternion.Euler ( 0.0f, GameConfig.GetInstance().cameraAngles[ GameConfig.TUTORIAL_GAMEPLAY_SCREEN ], 0.0f  );
		player = GameObject.Find ( "Player/PhysicsBody" );
		gameObject.transform.parent = player.transform;
		gameObject.transform.localPosition = Vector3.zero;
		CameraFade.StartAlphaFade ( Color.black, true, 3.0f, 0.5f );
	}
	
	// Update is called once per frame
	void Update ( )
	{
	}

	void LateUpdate ( )
	{
		gameObject.transform.rotation =  angle;
	}
}
