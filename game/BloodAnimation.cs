/*
 * Moves a hidden blood effect under the character's ModelPrefab, and on Reset places it at the
 * Neck bone with a random whole-degree yaw from 0 to 179.
 */
using UnityEngine;

public class BloodAnimation : MonoBehaviour
{
    private Transform neckPos;

    private void Start()
    {
        neckPos = Extensions.FindInChildren(transform.parent, "Neck");
        transform.parent = Extensions.FindInChildren(transform.parent, "ModelPrefab");
        GetComponent<MeshRenderer>().enabled = false;
    }

    private void Reset()
    {
        transform.position = neckPos.position;
        transform.rotation = Quaternion.AngleAxis(Random.Range(0, 180), Vector3.up);
    }
}
