/*
 * Relays trigger contacts of this child collider to a control component on its parent, picked by
 * this object's layer (Enemy, Boss, Player or Geisha). Enter and stay report touching as true, and
 * exit reports it as false.
 */
using UnityEngine;

public class CharacterCollision : MonoBehaviour {
    private BasicCharacterControl characterControl;
	
    void Start() {
        SetControl();
    }
	
    private void SetControl() {
        // If the layer matches none of the four names, characterControl stays null, and the next
        // enter or stay looks it up again.
        if (gameObject.layer == LayerMask.NameToLayer("Enemy")) {
            characterControl = transform.parent.gameObject.GetComponent<EnemyControl>();
        } else if (gameObject.layer == LayerMask.NameToLayer("Boss")) {
            characterControl = transform.parent.gameObject.GetComponent<BasicBossControl>();
        } else if (gameObject.layer == LayerMask.NameToLayer("Player")) {
            characterControl = transform.parent.gameObject.GetComponent<PlayerControl>();
        } else if (gameObject.layer == LayerMask.NameToLayer("Geisha")) {
            characterControl = transform.parent.gameObject.GetComponent<GeishaControl>();
        }
    }
	
    void OnTriggerStay(Collider other) {
        if (characterControl == null) {
            SetControl();
        }
        characterControl.SetTouching(true, other);
    }
	
    void OnTriggerEnter(Collider other) {
        if (characterControl == null) {
            SetControl();
        }
        characterControl.SetTouching(true, other);
        characterControl.TouchEnter(other);
    }
	
    void OnTriggerExit(Collider other) {
        // Exit does not look the control up again; it uses the one found by Start or by an earlier
        // enter or stay.
        characterControl.SetTouching(false, other);
        characterControl.TouchExit(other);
    }
}
