/*
 * Sets up the level select map: campaign and arena buttons are activated when PlayerProgress marks
 * their level unlocked, using each button's GameObject name as the key. GetLatestCampaignButton
 * finds the last unlocked level in GameConfig's campaign order, moves the glow onto its button and
 * slides the camera along x toward it.
 */
using UnityEngine;

public class LevelButtons : MonoBehaviour
{
	public GameObject[] campaignButtons;
	public GameObject[] arenaButtons;
	
	public GameObject glowingEffect;
    public GameObject comic2Button;
	
	private MenuTweenSystem tweenSystem;
	
	// Use this for initialization
	private void Start ()
	{
		// Buttons for locked levels are left as they are; this loop only ever activates.
		for (int i = 0; i < campaignButtons.Length; i++)
		{
			if (PlayerProgress.GetInstance().GetCampaigns(campaignButtons[i].name).unlocked)
			{
				campaignButtons[i].SetActiveRecursively(true);
			}
		}
		UpdateArenaButtons();
		GetLatestCampaignButton();
	}
	
	// update campaign buttons
	public void UpdateCampaignButtons()
	{
		for (int i = 0; i < campaignButtons.Length; i++)
		{
			if (PlayerProgress.GetInstance().GetCampaigns(campaignButtons[i].name).unlocked)
			{
				campaignButtons[i].SetActiveRecursively(true);
			}
		}
	}
	
	public void GetLatestCampaignButton()
	{
		// Walks the configured order backwards, so the first unlocked entry found is the latest
		// one.
		for (int i = GameConfig.GetInstance().campaignLevelOrder.Length -1; i >= 0; i--)
		{
			if (PlayerProgress.GetInstance().campaigns.ContainsKey(GameConfig.GetInstance().campaignLevelOrder[i]))
			{
				if (PlayerProgress.GetInstance().GetCampaigns(GameConfig.GetInstance().campaignLevelOrder[i]).unlocked)
				{
					for (int pos = 0; pos < campaignButtons.Length; pos++)
					{
						// Matches by substring, so the button's name only has to contain the level
						// key.
						if (campaignButtons[pos].name.Contains(GameConfig.GetInstance().campaignLevelOrder[i]))
						{
							// move glowing effect
							glowingEffect.transform.position = new Vector3(campaignButtons[pos].transform.position.x, campaignButtons[pos].transform.position.y, campaignButtons[pos].transform.position.z + 10);
							
							// change camera position accordingly
							tweenSystem = FindObjectOfType(typeof(MenuTweenSystem)) as MenuTweenSystem;
							
							// The camera x follows the order index: 4 or more uses button 4, 3 and
							// 2 use their own button, and 0 or 1 leave the camera as it is.
							if (i >= 4)
							{
								Camera.main.transform.position = new Vector3(campaignButtons[4].transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
							}
							else if (i == 3)
							{
								Camera.main.transform.position = new Vector3(campaignButtons[3].transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
							}
							else if (i == 2)
							{
								Camera.main.transform.position = new Vector3(campaignButtons[2].transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
							}
							
							break;
						}
					}
					// Stops after the latest unlocked level even when no button name contained its
					// key.
					break;
				}	
			}
		}
	}
	
	// update arenas
	public void UpdateArenaButtons()
	{
		for (int i = 0; i < arenaButtons.Length; i++)
		{
			if (PlayerProgress.GetInstance().GetArenas(arenaButtons[i].name).unlocked)
			{
				arenaButtons[i].SetActiveRecursively(true);
			}
		}
	}
}
