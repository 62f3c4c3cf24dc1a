/*
 * Hides every renderer of an object when it enters this trigger and shows them again when it
 * leaves, keeping the store's sold-out icon correct.
 */
using UnityEngine;

public class DisplayBoundaryScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerExit(Collider collider){
				Renderer[] renderers = collider.gameObject.GetComponentsInChildren<Renderer>();
				foreach( Renderer rend in renderers ) {
						rend.enabled = true;
				}
				// Re-enabling all renderers also lights the sold-out icon, so it is switched back
				// off for one-time items the player owns none of.
				if(GameConfig.GetInstance().storeObjects[collider.gameObject.name].oneTimePurchase && PlayerProgress.GetInstance().inventory[collider.gameObject.name].count < 1){
						collider.gameObject.transform.FindChild("SoldOutIcon").GetComponent<Renderer>().enabled = false;
				}
		}
		
	void OnTriggerEnter(Collider collider){
				Renderer[] renderers = collider.gameObject.GetComponentsInChildren<Renderer>();
				foreach( Renderer rend in renderers ) {
						rend.enabled = false;
				}
		}
}
