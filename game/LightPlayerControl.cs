/*
 * Moves this object's NavMeshAgent to the point where a single-finger tap lands on a Walkable,
 * T4MObj or Ground collider.
 */
using UnityEngine;
#pragma warning disable 0168

public class LightPlayerControl : MonoBehaviour
{	
	private Touch currentTouch;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{	
	    // Two or more fingers never move the agent.
	    if (Input.touchCount == 1)
	    {
	        Camera cam = Camera.mainCamera;
	        Ray ray;
	        RaycastHit hit;

	        Touch touch = Input.GetTouch(0);
	        ray = cam.ScreenPointToRay(touch.position);
			// Each layer adds one bit: with layers 8, 9 and 10 the mask is 256 + 512 + 1024 =
			// 1792.
			int layerMask = 1 << LayerMask.NameToLayer("Walkable");
			layerMask += 1 << LayerMask.NameToLayer("T4MObj");
			layerMask += 1 << LayerMask.NameToLayer("Ground");
			bool Hit = (Physics.Raycast (ray, out hit, Mathf.Infinity, layerMask));
			
			currentTouch = Input.GetTouch(0);
            if (Hit)
			{
				switch (currentTouch.phase)
				{
				// Only a touch's first frame sets a destination.
				case TouchPhase.Began:
					GetComponent<NavMeshAgent>().SetDestination(hit.point);
					print (hit.point);
					break;
					
				default:
					break;
				}
			}
	    }
	}
}
