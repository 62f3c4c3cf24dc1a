/*
 * Holds one sampled position, the time it was created and a line-break flag.
 */
using UnityEngine;

public class Point
{
	public float timeCreated;
	public Vector3 position;
	public bool lineBreak;
}
