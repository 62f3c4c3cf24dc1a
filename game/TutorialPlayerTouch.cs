/*
 * Forwards every trigger enter and stay on this collider to the parent's TutorialPlayer, whose
 * KillEnemy decides whether damage applies.
 */
using UnityEngine;

public class TutorialPlayerTouch : MonoBehaviour
{
	private TutorialPlayer player;
	
	private void Start ()
	{
		player = transform.parent.gameObject.GetComponent<TutorialPlayer>();
	}

	private void OnTriggerStay (Collider other)
	{
		player.KillEnemy(other);
	}
	
	private void OnTriggerEnter (Collider other)
	{
		player.KillEnemy(other);
	}
}
