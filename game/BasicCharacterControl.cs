/*
 * Holds a character's size data and the base behaviour that sizes its capsule collider from config
 * and places its physics body. Subclasses supply Reset and SetTouching and may override the empty
 * touch hooks.
 */
using UnityEngine;

public class BasicCharacterAttributes {
	public float height;
	public float radius;
	public Vector3 heightOffset;
	public string configKey;

	public BasicCharacterAttributes(GameConfig.BasicCharacter config, string configKey){
		this.height = config.height;
		this.radius = config.radius;
		this.heightOffset = new Vector3(0, config.height, 0);
	}
}

public abstract class BasicCharacterControl : MonoBehaviour {

	protected BasicCharacterAttributes attributes;
	protected CapsuleCollider physicsCollider;
	protected GameObject physicsBody;

	protected void Awake(){
		// Awake must run before SetConfig, because SetConfig writes to the collider found here.
		physicsBody = transform.FindChild("PhysicsBody").gameObject;
		physicsCollider = GetComponentInChildren<CapsuleCollider>();
	}

	protected void SetConfig(GameConfig.BasicCharacter config){
		// A centre at half the height puts the capsule's base at the collider's local origin:
		// height 2 gives centre y 1, spanning 0 to 2.
		physicsCollider.center = new Vector3(0, config.height/2, 0);
		physicsCollider.radius = config.radius;
		physicsCollider.height = config.height;
	}

	public virtual void TouchEnter (Collider other) {}

	public virtual void TouchStay (Collider other) {}

	public virtual void TouchExit (Collider other) {}

	protected void ResetBasicCharacter(Vector3 position){
		physicsBody.transform.position = position;
	}

	public abstract void Reset (Vector3 position);
	public abstract void SetTouching(bool touching, Collider other);
}
