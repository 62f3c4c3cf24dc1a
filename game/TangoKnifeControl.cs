/*
 * Shows a knife and moves it from a start point to an end point in 0.3 seconds, then hides it. The
 * renderer's enabled flag also serves as the in-flight state.
 */
using UnityEngine;

public class TangoKnifeControl : MonoBehaviour {

	public MeshRenderer mRender;

	private static readonly float throwTime = 0.3f;
	private Vector3 velocity;
	private float throwTimeStamp;
	// Use this for initialization
	void Awake () {
		mRender = transform.GetComponent<MeshRenderer>();
		mRender.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (throwTimeStamp + throwTime <= Time.time) {
			mRender.enabled = false;
		}
		if (mRender.enabled) {
			transform.position += velocity * Time.deltaTime;
		}
	}

	public void Launch(Vector3 start, Vector3 finish) {
		mRender.enabled = true;
		transform.position = start;
		transform.rotation = Quaternion.FromToRotation(Vector3.forward, finish - start);
		// For example, a 30-unit throw gives a speed of 100 units per second.
		velocity = (finish - start) / throwTime;
		throwTimeStamp = Time.time;
	}
}
