/*
 * Each frame writes the player's shuriken count into this object's TextMesh as "x N", using
 * references cached in Start.
 */
using UnityEngine;

public class ShurikenTextUpdate : MonoBehaviour {
	
	private PlayerControl playerControl;
	
	private TextMesh textMesh;
	
	void Start () {
		playerControl = StandardGameplayObjects.player.GetComponent<PlayerControl>();
		textMesh = GetComponent<TextMesh>();
	}
	
	void Update () {
		textMesh.text = "x " + playerControl.GetShurikenCount().ToString();
	}
}
