/*
 * Turns a single new touch on a comic button into a story choice. The touched object's name sets
 * the current level number to 0 or 1, a select sound plays, and LevelTrigger.FadeToScreen is
 * called with the comic screen. Touches are ignored while the menu ray caster reports a plane
 * selected.
 */
using UnityEngine;

public class Comic : MonoBehaviour
{

	public GameObject soundEffect;
	private SoundEffect soundEffectSource;
	private MenuSystemRayCast menuRayCast;
	
	// Use this for initialization
	void Start ()
	{
		menuRayCast = FindObjectOfType(typeof(MenuSystemRayCast)) as MenuSystemRayCast;
		soundEffectSource = soundEffect.GetComponent<SoundEffect>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		foreach (Touch touch in Input.touches)
		{
			Ray ray = Camera.main.ScreenPointToRay(touch.position);
			RaycastHit hit;
			// Bit 14 is set and then inverted, so the raycast hits every layer except layer 14.
			int layerMask = 1 << 14;
			layerMask = ~layerMask;
			if (Input.touchCount == 1 && touch.phase == TouchPhase.Began && Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask) && hit.transform.tag == "ComicButton" && !menuRayCast.isPlaneSelected)
			{
				// Names are matched by substring, so a name holding both markers takes the STORY_1
				// branch.
				if (hit.transform.name.Contains("STORY_1"))
				{
					PlayerProgress.GetInstance().currentLevelNumber = 0;
					soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
					LevelTrigger.FadeToScreen(false, GameConfig.COMIC_SCREEN);
				}
				else if (hit.transform.name.Contains("STORY_2"))
				{
					PlayerProgress.GetInstance().currentLevelNumber = 1;
					soundEffectSource.PlaySoundEffect(SoundEffect.MenuSoundEffects.ButtonSelect);
					LevelTrigger.FadeToScreen(false, GameConfig.COMIC_SCREEN);
				}
			}
		}
	}
}
