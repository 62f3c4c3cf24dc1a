/*
 * Marks this position in the editor with a raised green gizmo sphere.
 */
using UnityEngine;

public class PlayerStart : MonoBehaviour {
	
	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(transform.position+Vector3.up*3f, 3f);
	}
}
