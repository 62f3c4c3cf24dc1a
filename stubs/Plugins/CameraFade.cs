// Stands in for the CameraFade screen-fade script: nothing is drawn here; it keeps the fade's
// timing (delay + duration in game time) and then runs the caller's callback.
using System;
using System.Collections;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay)
	{
		StartAlphaFade(color, isFadeIn, duration, delay, null);
	}

	public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay, Action onFinish)
	{
		CameraFade fade = new GameObject("CameraFade").AddComponent<CameraFade>();
		fade.StartCoroutine(fade.Fade(delay + duration, onFinish));
	}

	IEnumerator Fade(float seconds, Action onFinish)
	{
		yield return new WaitForSeconds(seconds);
		if (onFinish != null)
			onFinish();
		Destroy(gameObject);
	}
}
