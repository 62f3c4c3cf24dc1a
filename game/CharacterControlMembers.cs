using UnityEngine;

public abstract partial class CharacterControl {

	/// <summary>
	/// Squared XZ distance from the body to the enemies' target, as EnemyControl keeps it.
	/// </summary>
	public virtual float GetDistance(){
		return MathHelper.XZSqrDistance(physicsBody.transform.position, StandardGameplayObjects.enemyTarget.position);
	}

	public virtual bool IsOnScreen(){
		Vector3 view = StandardGameplayObjects.mainCamera.WorldToViewportPoint(physicsBody.transform.position);
		return view.z > 0f && view.x >= 0f && view.x <= 1f && view.y >= 0f && view.y <= 1f;
	}

	public virtual void SlowUpdate(){
	}

	public virtual float GetHealth(){
		return 0f;
	}

	public virtual float GetHeight(){
		return physicsCollider.height;
	}
}
