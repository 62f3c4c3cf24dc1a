/*
 * Handles a confirmation screen with continue and quit buttons, which are matched by a substring
 * of their names.
 */
using UnityEngine;
using System.Collections;

public class DeviceConfirmation : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
		foreach (Touch touch in Input.touches) 
		{
			// Construct a ray from the current touch coordinates
			Ray ray = Camera.main.ScreenPointToRay (touch.position);
			RaycastHit hit;
			if (Input.touchCount == 1 && touch.phase == TouchPhase.Began && Physics.Raycast(ray, out hit)) 
			{
				if(hit.transform.name.Contains("ContinueButton"))
				{
					StartCoroutine(FadeOutAndLoad());
				}
				else if(hit.transform.name.Contains("QuitButton"))
				{
					Application.Quit();
				}
			} 
		}
	}
	
	IEnumerator FadeOutAndLoad()
	{
		yield return new WaitForSeconds(0.1f);
		// On a first run, progress is reset and the comic screen is shown. Otherwise the main menu
		// loads.
		if( PlayerProgress.GetInstance().neverRunBefore){
			PlayerProgress.GetInstance().Reset();
			LevelTrigger.FadeToScreen( false, GameConfig.COMIC_SCREEN );
			print("go to comic");
		}else{
			LevelTrigger.FadeToLoadScreen( false, GameConfig.MAIN_MENU_SCREEN );
			print("go to main menu");
		}
	}
}
