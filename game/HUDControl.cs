/*
 * Sizes the HUD health and energy bars from the selected main character's health and attack-time
 * stat levels, on Start and whenever UpdatePlayerHUD is called again; each level picks a width
 * from SCALES and moves end caps onto matching marker objects.
 */
using UnityEngine;

public class HUDControl : MonoBehaviour {

	/// <summary>
	/// Indexed by stat level, so only levels 0 to 2 are valid; level 1 gives bars at three-quarter
	/// width.
	/// </summary>
	readonly float[] SCALES = { .5f, .75f, 1f};
	
	private void Start () {
		UpdatePlayerHUD();
	}
	
	public void UpdatePlayerHUD() {
		int healthLevel = GameConfig.GetInstance().GetMainCharacterStatLevel(PlayerProgress.GetInstance().currentSelectedMainCharacter, GameConfig.CHARACTER_STAT_HEALTH);
		int energyLevel = GameConfig.GetInstance().GetMainCharacterStatLevel(PlayerProgress.GetInstance().currentSelectedMainCharacter, GameConfig.CHARACTER_STAT_ATTACK_TIME);
		
		// Turn off glows because of the scaler
		GameObject.Find("HealthBarGlow").GetComponent<MeshRenderer>().enabled = false;
		GameObject.Find("EnergyBarGlow").GetComponent<MeshRenderer>().enabled = false;

		
		// Scale the health bar
		GameObject.Find("HealthBarScale").transform.localScale = new Vector3( SCALES[healthLevel], 1, 1);
		// Markers are named by level plus one: level 2 moves the left cap onto the object named
		// LHealthCap3x.
		GameObject.Find("LHealthCap").transform.position = GameObject.Find("LHealthCap" + (healthLevel + 1) + "x").transform.position;
		GameObject.Find("RHealthCap").transform.position = GameObject.Find("RHealthCap" + (healthLevel + 1) + "x").transform.position;
		GameObject.Find("HealthBarGlow").transform.localScale = new Vector3( SCALES[healthLevel], 1, 1);
		
		// Scale the energy bar
		GameObject.Find("EnergyBarScale").transform.localScale = new Vector3( SCALES[energyLevel], 1, 1);
		GameObject.Find("LEnergyCap").transform.position = GameObject.Find("LEnergyCap" + (energyLevel + 1) + "x").transform.position;
		GameObject.Find("REnergyCap").transform.position = GameObject.Find("REnergyCap" + (energyLevel + 1) + "x").transform.position;
		GameObject.Find("EnergyBarGlow").transform.localScale = new Vector3( SCALES[energyLevel], 1, 1);
	}
}
