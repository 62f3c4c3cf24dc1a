using UnityEngine;

/// <summary>
/// The two static work vectors are shared, so these helpers are not reentrant across threads.
/// </summary>
public static class MathHelper {

	static Vector2 v1;
	static Vector2 v2;

	/// <summary>
	/// X to Z pseudo 3D template. Y is assumed to be up.
	/// </summary>
	/// <returns>
	/// The distance with Y shadowed.
	/// </returns>
	/// <param name='vo1'>
	/// XYZ Vector.
	/// </param>
	/// <param name='vo2'>
	/// XYZ Vector.
	/// </param>
	public static float XZSqrDistance(Vector3 vo1, Vector3 vo2) {
		v1.x = vo1.x;	v1.y = vo1.z;
		v2.x = vo2.x;	v2.y = vo2.z;
		// Squared distance on the ground plane, e.g. (0,5,0) to (3,9,4) gives 9+16 = 25, height
		// ignored.
		return Vector2.SqrMagnitude(v1 - v2);
	}
	
	/// <summary>
	/// X to Z pseudo 3D template. Y is assumed to be up.
	/// </summary>
	/// <returns>
	/// The angle with Y shadowed.
	/// </returns>
	/// <param name='vo1'>
	/// XYZ Vector.
	/// </param>
	/// <param name='vo2'>
	/// XYZ Vector.
	/// </param>
	public static float XZAngle(Vector3 vo1, Vector3 vo2) {
		v1.x = vo1.x;	v1.y = vo1.z;
		v2.x = vo2.x;	v2.y = vo2.z;
		// Angle between the two vectors as directions from the origin in XZ, in degrees 0 to 180.
		return Vector2.Angle(v1, v2);
	}

}
