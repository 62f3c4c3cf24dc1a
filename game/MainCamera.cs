/*
 * Moves the camera rig. It stays idle until the player is spawned, then follows the player's
 * physics body, and during a boss intro it glides toward the boss spawner. On top of that it
 * jitters the main camera's local position for a shake and puts it back when the shake ends. A
 * static instance lets other code start shakes.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {

	private enum CameraState {IDLE, CINEMATIC, GAMEPLAY, BOSS_INTRO}

	private CameraState cameraState;
	private GameObject player;
	private Camera mainCamera;
	private float cinematicVelocity = 5;

	private float shakeDecay;
	private Vector3 originalCamPos;
	private float shakeIntensity;
	private float shakeTimeEnd;
	private static MainCamera instance;

	// Use this for initialization
	void Start () {
		cameraState = CameraState.IDLE;

		player = StandardGameplayObjects.playerPhysicsBody.gameObject;
		gameObject.transform.position = player.transform.position;
		mainCamera = StandardGameplayObjects.mainCamera;

		// A prevHealth of float.MinValue means the fade runs first and the player is spawned in
		// its callback; otherwise the player is spawned before the fade. SpawnPlayer tests the
		// same value to choose its Activate flag.
		if (PlayerProgress.GetInstance().prevHealth == float.MinValue) {
			CameraFade.StartAlphaFade( Color.black, true, 3f, 0.5f, delegate
			                          { SpawnPlayer();} );

		} else {
			SpawnPlayer();
			CameraFade.StartAlphaFade( Color.black, true, 3f, 0.5f, delegate {} );
		}

		shakeDecay = 0.2f;
		shakeIntensity = 0.0f;

		// StaticShakeCamera goes through this instance, so it works only after Start has run.
		instance = this;
	}

	void LateUpdate () {
		switch (cameraState) {
		case CameraState.IDLE:

			break;
		case CameraState.CINEMATIC:

			break;
		case CameraState.GAMEPLAY:
			gameObject.transform.position = player.transform.position;
			break;
		case CameraState.BOSS_INTRO:
			if(Vector3.SqrMagnitude(StandardGameplayObjects.bossSpawner.transform.position - transform.position) > 0.1f){
				Vector3 destinationVector = Vector3.Normalize(StandardGameplayObjects.bossSpawner.transform.position - transform.position);
				transform.position += destinationVector*cinematicVelocity*Time.deltaTime;
			}
			break;
		}

		// Shaking is skipped while paused. Once the shake is over the camera goes back to where
		// it stood.
		if (Time.time < shakeTimeEnd && Time.timeScale != 0) {
			mainCamera.transform.localPosition = originalCamPos + Random.insideUnitSphere * shakeIntensity;
			// Intensity drops by 0.2 per second, so a 1.2 shake lasting 3 seconds ends near 0.6.
			shakeIntensity -= Time.deltaTime * shakeDecay;

			// Reaching zero ends the shake early, and the next frame restores the resting
			// position.
			if(shakeIntensity <= 0.0f)
				shakeTimeEnd = Time.time;

		} else if (shakeTimeEnd != 0.0f && Time.time >= shakeTimeEnd) {
			mainCamera.transform.localPosition = originalCamPos;
			shakeTimeEnd = 0.0f;
		}
	}

	public void ShakeCamera(float intensity, float duration) {
		// A shake started during another keeps the resting position as its origin.
		if (shakeTimeEnd == 0.0f)
			originalCamPos = mainCamera.transform.localPosition;
		shakeIntensity = intensity;
		shakeTimeEnd = Time.time + duration;
	}

	public static void StaticShakeCamera(float intensity, float duration) {
		instance.ShakeCamera(intensity, duration);
	}

	public void TriggerBossIntro(){
		cameraState = CameraState.BOSS_INTRO;
		// The speed is set so the glide covers the distance in about 3 seconds, matching the
		// 3-second shake.
		cinematicVelocity = Vector3.Distance(StandardGameplayObjects.bossSpawner.transform.position, transform.position)/3;
		ShakeCamera(1.2f, 3);
	}

	public void EndBossIntro(){
		cameraState = CameraState.GAMEPLAY;
	}

	private void SpawnPlayer(){
		player.transform.rotation = Quaternion.AngleAxis(GameConfig.GetInstance().playerAngles[SceneNameID.staticSceneName], Vector3.up);

		if (PlayerProgress.GetInstance().prevHealth == float.MinValue) {
			StandardGameplayObjects.player.GetComponent<PlayerControl>().Activate(true, 0);

		} else {
			StandardGameplayObjects.player.GetComponent<PlayerControl>().Activate(false, 0);
		}
		cameraState = CameraState.GAMEPLAY;
	}
}
