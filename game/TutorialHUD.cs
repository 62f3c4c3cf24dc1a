/*
 * Shows the tutorial player's shuriken and special-attack counts on the two HUD slot labels,
 * rewriting both every frame from TutorialPlayer; Start colors the labels black.
 */
using UnityEngine;

public class TutorialHUD : MonoBehaviour
{
	TextMesh textMesh1;
	TextMesh textMesh2;
	TutorialPlayer player;

	// Use this for initialization
	void Start ( )
	{
		player = GameObject.Find ( "GameplayObject/Player" ).GetComponent< TutorialPlayer >();
		textMesh1 = GameObject.Find ( "S_Slot0_text" ).GetComponent< TextMesh >();
		textMesh2 = GameObject.Find ( "S_Slot1_text" ).GetComponent< TextMesh >();
		GameObject.Find ( "S_Slot0_text" ).renderer.material.color = Color.black;
		GameObject.Find ( "S_Slot1_text" ).renderer.material.color = Color.black;
	}
	
	// Update is called once per frame
	void Update()
	{
		textMesh1.text = player.GetShurikenCount().ToString();

		textMesh2.text = player.GetSpecialCount().ToString();
	}
}
