/*
 * Limits each placed group of rescuable companions to the number the player's items allow and
 * removes groups already collected in the current level. On each group's Start, a static master
 * assigns IDs to every group in the scene from level number, difficulty and discovery order, and
 * clears out any group whose ID is in the campaign's collected set. The group then counts its
 * allowance from the item slots, keeps that many children with a random reward and its group ID,
 * and destroys the rest. The IDs depend on the order FindObjectsOfType returns groups, so that
 * order must stay stable between loads for the collected set to match.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardGeishaGroupControl : MonoBehaviour
{
    private PlayerProgress progress;
    private int geishasAllowed;
    private int groupID;
    /// <summary>
    /// Static, so one master serves every group and outlives any single group.
    /// </summary>
    static RewardGeishaGroupMaster groupMaster;
    
	// Use this for initialization
	private void Start ()
    {
        if (groupMaster == null)
        {
            groupMaster = new RewardGeishaGroupMaster();
        }

        // Runs on every group's Start, reassigning every group's ID each time with the same
        // result.
        groupMaster.CheckGroups();

	    progress = PlayerProgress.GetInstance();

        // 1 by default, 2 with GEISHA_0, 4 with GEISHA_1; when slots hold both, GEISHA_1 decides.
        geishasAllowed = 1;
        foreach (PlayerProgress.ItemSlot s in progress.itemSlots.Values)
        {
            if (s.itemName.Contains(GameConfig.STORE_OBJECT_GEISHA_0))
            {
                geishasAllowed = Mathf.Max(geishasAllowed, 2);
            }
            else if (s.itemName.Contains(GameConfig.STORE_OBJECT_GEISHA_1))
            {
                geishasAllowed = 4;
            }
        }
        // Runs after the allowance is known, since DestroyChildren keeps the first geishasAllowed
        // children.
        DestroyChildren();
	}
    
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, 8);
    }

    private string GetRandomReward()
    {
        // Uniform pick; needs a non-empty rewardGeishaRewards array.
        return StandardGameplayObjects.gameConfig.rewardGeishaRewards[
            Random.Range(0, StandardGameplayObjects.gameConfig.rewardGeishaRewards.Length)];
    }

    private void DestroyChildren(bool destroyAll = false)
    {
        // Destroy takes effect at the end of the frame, so childCount and GetChild indices stay
        // stable through this loop.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i < geishasAllowed && !destroyAll)
            {
                transform.GetChild(i).GetComponent<RewardGeishaControl>().SetAttributes(
                    GetRandomReward(), groupID);
            }
            else
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }
    }

    private class RewardGeishaGroupMaster
    {
        public RewardGeishaGroupMaster()
        {
        }

        public void CheckGroups()
        {
            int i = 0;
            PlayerProgress progress = PlayerProgress.GetInstance();
            foreach (RewardGeishaGroupControl r in FindObjectsOfType(typeof(RewardGeishaGroupControl)))
            {
                // E.g. level 3, difficulty 2, third group found (i = 2) gives 3,002,002; IDs stay
                // distinct only while difficulty and group count stay below 1000.
                r.groupID = progress.currentLevelNumber * 1000000
                    + progress.currentLevelDifficulty * 1000 + i;

                // The collected set is created on first use, so the Contains check below is never
                // made on null.
                if (progress.GetCampaigns(progress.currentLevelName).geishaGroupsCollected == null)
                {
                    progress.GetCampaigns(
                        progress.currentLevelName).geishaGroupsCollected = new HashSet<int>();
                }

                if (progress.GetCampaigns(progress.currentLevelName).geishaGroupsCollected.Contains(r.groupID))
                {
                    // A collected group loses all its children, so none can be rescued again.
                    r.DestroyChildren(true);
                }
                i++;
            }
        }
		
	}
}
