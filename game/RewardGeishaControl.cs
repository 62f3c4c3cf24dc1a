/*
 * A rescuable companion that gives a reward when the player reaches it. Start spawns one of three
 * random models under its PhysicsBody child and places its effect toward the camera, rendering it
 * once through the AssetGPULoader. The owning group calls SetAttributes to set the reward and
 * group ID, and RewardGeishaCollisionControl calls ApplyReward on contact. ApplyReward hides the
 * model, plays the effect, applies the reward, counts the rescue and records the group ID in the
 * current level's campaign, which makes RewardGeishaGroupMaster remove the whole group on later
 * loads.
 */
using UnityEngine;

public class RewardGeishaControl : MonoBehaviour
{
    private string rewardString;
    private int groupID;
    private int rewardAmount;
    private GameObject modelPrefab;
    private HTSpriteSheet effect;
    private Transform physicsBody;
    
    private SkinnedMeshRenderer skinRenderer;

	// Use this for initialization
	private void Start ()
    {
        physicsBody = transform.FindChild("PhysicsBody");
        // Random.Range with ints excludes the upper bound, so Geisha0 to Geisha2 are chosen.
        modelPrefab = Instantiate(ResourceLoader.Load("Geishas/" + "Geisha" + Random.Range(0,3))) as GameObject;
        modelPrefab.transform.parent = physicsBody;

        modelPrefab.transform.localPosition = Vector3.zero;
        modelPrefab.transform.localRotation = Quaternion.identity;

        skinRenderer = modelPrefab.GetComponentInChildren<SkinnedMeshRenderer>();

        effect = transform.FindInChildren("Effect").GetComponent<HTSpriteSheet>();
        // The effect sits 4 units toward the camera and 3 units up, keeping it in front of the
        // model on screen.
        effect.transform.localPosition = -4f * StandardGameplayObjects.mainCamera.transform.forward + 
            Vector3.up * 3f;
        // Renders the effect once ahead of its first use.
        StandardGameplayObjects.assetGPULoader.PreLoadObject(effect.gameObject);
	}

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;

        // Draws the actual trigger
        SphereCollider scol = GetComponentInChildren<SphereCollider>();
        if (scol != null)
        {
            Gizmos.DrawSphere(transform.position + scol.center, scol.radius);
        }
    }
	
	public void ApplyReward()
    {
        effect.Play();
        modelPrefab.active = false;
        // The skinned renderer is also disabled directly, on top of deactivating the model.
        skinRenderer.enabled = false;
	    StandardGameplayObjects.playerProgress.ApplyReward(rewardString, 
            PlayerProgress.RewardType.RewardGeisha);

        // Adding to a HashSet is a no-op if the group is already there, so several rescues from
        // one group record it once.
        PlayerProgress.GetInstance().GetCampaigns(
            PlayerProgress.GetInstance().currentLevelName).geishaGroupsCollected.Add(groupID);
        Debug.Log(PlayerProgress.GetInstance().GetCampaigns(
            PlayerProgress.GetInstance().currentLevelName).geishaGroupsCollected.Count);
        PlayerProgress.GetInstance().AddSpecialStat(
            GameConfig.SPECIAL_STAT_GEISHAS_RESCUED, 1, false);
    }

    /// <summary>
    /// Called by RewardGeishaGroupControl; rewardString stays unset for a companion that group
    /// destroys or never configures.
    /// </summary>
    public void SetAttributes(string reward, int groupID)
    {
        this.rewardString = reward;
        this.groupID = groupID;
    }
}
