/*
 * Transform helpers: a depth-first search by name and a setter for local x.
 */
using UnityEngine;

public static class Extensions {
    public static Transform FindInChildren(this Transform target, string name) {
		
		// The target itself is checked first, then its children in order, so the first depth-first
		// match wins; no match returns null.
		if(target.name == name) return target;
		
        for (int i = 0; i < target.childCount; i++) {
			
			Transform t = FindInChildren(target.GetChild(i), name);	            
			if( t != null) return t;			
		}
		
		return null;		
    }	
	
	/** Sets the local x position of the transform **/
	public static void LocalMoveToX(this Transform target, float x)
	{
		target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z);
	}
}
