/*
 * Keeps a health bar over its parent character and splits the remaining health across three bar
 * sprites by difficulty. Start caches the character, its physics body, a height offset and the
 * current health as the full value. Each Update projects the body position through the main camera
 * into viewport space, places the bar at that viewport point on the HUD camera, and rescales each
 * bar along X.
 */
using UnityEngine;

public class FloatingHealthBar : MonoBehaviour {

	private GameObject body;
	private Vector3 heightOffset;
	
	private float maxHealth;
	private CharacterControl control;
	
	private Vector3 worldtoview;
	private Vector3 viewtoworld;
	
	private GameObject[] healthbars;
	private float[] barWidths;
	private readonly int numBars = 3;
	
	private int difficulty;
	private readonly float oneOverThree = 1/3f;
	private readonly float twoOverThree = 2/3f;
	private float currentPercent;
	
	// Use this for initialization
	void Start () {
		control = transform.parent.gameObject.GetComponent<CharacterControl>();
		body = transform.parent.FindChild("PhysicsBody").gameObject;
		heightOffset = new Vector3(0, control.GetHeight() + 2, 0);
		
		// Health at Start is treated as 100%.
		maxHealth = control.GetHealth();
		
		difficulty = PlayerProgress.GetInstance().currentLevelDifficulty;
		
		healthbars = new GameObject[numBars];
		barWidths = new float[numBars];
		for(int i = 0; i < numBars; i++){
			healthbars[i] = transform.FindChild("EnemyHealthDepleted/Bar"+i).gameObject;
			barWidths[i] = 1f;
		}
	}
	
	// Update is called once per frame
	private void Update () {
		worldtoview = StandardGameplayObjects.mainCamera.WorldToViewportPoint(body.transform.position + heightOffset);
		viewtoworld = StandardGameplayObjects.hudCamera.ViewportToWorldPoint(new Vector3(worldtoview.x, worldtoview.y, 0f));
		transform.position = viewtoworld + new Vector3(0,0,-2);
		
		currentPercent = control.GetHealth()/maxHealth;
		
		// Difficulty 0 uses one bar, 1 splits health into halves and 2 into thirds, draining bar 0
		// first. For example, at difficulty 2 and 50% health, bar 0 is 0 and bar 1 is (0.5 −
		// 1/3)/(1/3) = 0.5.
		switch(difficulty)
		{
		case 0:	// level 1
			barWidths[0] = currentPercent;
			barWidths[1] = 0;
			barWidths[2] = 0;
			break;
		case 1:	// level 2
			if(currentPercent > 0.5f)
			{
				barWidths[0] = (currentPercent - 0.5f)/0.5f;
			}else{
				barWidths[0] = 0;
				barWidths[1] = currentPercent/0.5f;
			}
			barWidths[2] = 0;
			break;
		case 2:	// level 3
			if(currentPercent > twoOverThree)
			{
				barWidths[0] = (currentPercent - twoOverThree)/oneOverThree;
			}else if(currentPercent > oneOverThree)
			{
				barWidths[0] = 0;
				barWidths[1] = (currentPercent - oneOverThree)/oneOverThree;
			}else{
				barWidths[0] = 0;
				barWidths[1] = 0;
				barWidths[2] = currentPercent/oneOverThree;
			}
			break;
		}
		
		for(int i = 0; i < numBars; i++){
			// Clamping keeps every width within 0..1 even if health exceeds its Start value.
			barWidths[i] = Mathf.Clamp(barWidths[i], 0f, 1f);
			healthbars[i].transform.localScale = new Vector3(barWidths[i], 1, 1);
		}
	}
}
