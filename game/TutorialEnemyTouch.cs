/*
 * Calls Attack on the parent object's TutorialEnemy whenever a Player-layer collider enters this
 * trigger, and again on every physics step it stays inside.
 */
using UnityEngine;

public class TutorialEnemyTouch : MonoBehaviour {
	TutorialEnemy enemy;

	// Use this for initialization
	void Start ( )
	{
		enemy = transform.parent.gameObject.GetComponent< TutorialEnemy > ( );
	}
	
	void OnTriggerStay ( Collider other )
	{
		if ( other.gameObject.layer == LayerMask.NameToLayer ( "Player" ) )
		{
			enemy.Attack ( );
		}
	}

	void OnTriggerEnter ( Collider other )
	{
		if ( other.gameObject.layer == LayerMask.NameToLayer ( "Player" ) )
		{
			enemy.Attack ( );
		}
	}
}
