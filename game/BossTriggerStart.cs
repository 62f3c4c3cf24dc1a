using UnityEngine;

/// <summary>
/// Sits on "BossTrigger" and starts the campaign boss cinematic once: either when the player walks
/// into it, or, for HeadCount, when PlayerControl reaches the headcount and calls it with null.
/// </summary>
public class BossTriggerStart : MonoBehaviour
{
	public enum TriggerType { HeadCount, Enter }

	public TriggerType triggerType;

	private bool triggered;

	public void OnTriggerEnter(Collider other)
	{
		if(triggered || (other != null && (triggerType == TriggerType.HeadCount || other.gameObject.layer != LayerMask.NameToLayer("Player"))))
			return;
		triggered = true;

		StandardGameplayObjects.playerControl.TriggerBossIntro(StandardGameplayObjects.playerPhysicsBody.position);
		StandardGameplayObjects.playerControl.FaceSpawner();
		StandardGameplayObjects.mainCameraController.TriggerBossIntro();
		PlayerProgress.GetInstance().AddSpecialStat(GameConfig.SPECIAL_STAT_BOSS_ACTIVATED, 1);
		StandardGameplayObjects.GetBoss(string.Empty).GetComponent<BasicBossControl>().Activate();
	}
}
