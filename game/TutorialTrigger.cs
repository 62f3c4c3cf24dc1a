/*
 * Marks a tutorial spot with a sequence number and radius; InRange includes the boundary, and the
 * editor draws that sphere in green.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    public int  triggerSequence;
    public float radius     = 5.0f;

    public bool InRange (Vector3 input)
    {
        return( Vector3.Distance(input, this.transform.position) <= radius );
    }

    void OnDrawGizmos ()
    {
        Gizmos.color = Color.green;
        	
        Gizmos.DrawWireSphere(this.transform.position, radius);
    }
}
