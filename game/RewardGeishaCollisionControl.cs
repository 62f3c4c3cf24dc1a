/*
 * Trigger on a child of a rescue companion: when a collider whose tag contains Player enters, it
 * applies the parent's reward once and deactivates itself so it cannot fire again.
 */
using UnityEngine;

public class RewardGeishaCollisionControl : MonoBehaviour
{
    private RewardGeishaControl parentControl;

	// Use this for initialization
	private void Start ()
    {
        // Must sit directly under an object that carries RewardGeishaControl.
        parentControl = transform.parent.GetComponent<RewardGeishaControl>();
	}
	
	private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Contains("Player"))
        {
	        parentControl.ApplyReward();
            gameObject.active = false;
        }
    }
}
