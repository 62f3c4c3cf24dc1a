using UnityEngine;

/// <summary>
/// One part of an iTweenManager effect. Setting play pops the object up from nothing to its own
/// scale once and clears play.
/// </summary>
public class TweenAnimation : MonoBehaviour
{
	public bool play;

	private Vector3 scale;

	void Start()
	{
		scale = transform.localScale;
	}

	void Update()
	{
		if (play)
		{
			play = false;
			transform.localScale = Vector3.zero;
			iTween.ScaleTo(gameObject, iTween.Hash("scale", scale, "time", 1f, "easetype", iTween.EaseType.spring));
		}
	}
}
