// Stands in for the HTSpriteSheet sprite-sheet animator: Play() runs its tilesX*tilesY frames over
// `duration` seconds; Play(progress) shows the frame at that 0..1 progress.
using System;
using UnityEngine;

public class HTSpriteSheet : MonoBehaviour
{
	public int tilesX = 1, tilesY = 1;
	public float duration = 1f;
	public int frame;
	float startTime = float.NegativeInfinity;

	public void Play()
	{
		startTime = Time.time;
		Show(0f);
	}

	public void Play(float progress)
	{
		startTime = float.NegativeInfinity;
		Show(progress);
	}

	public bool IsPlaying()
	{
		return Time.time < startTime + duration;
	}

	void Update()
	{
		if (IsPlaying())
			Show((Time.time - startTime) / duration);
	}

	void Show(float progress)
	{
		int frames = tilesX * tilesY;
		frame = Math.Max(0, Math.Min(frames - 1, (int)(progress * frames)));
	}
}
