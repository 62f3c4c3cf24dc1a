// Stands in for the TimedTrailRenderer trail script: once the game has started a trail with its
// first point, each time this object has moved minVertexDistance over the ground from the last
// point it adds a point at its position.
using System.Collections.Generic;
using UnityEngine;

public class TimedTrailRenderer : MonoBehaviour
{
	public List<Point> points = new List<Point>();
	public Color color = Color.white;
	public float minVertexDistance = 1f;

	void Update()
	{
		if (points.Count == 0)
			return;
		Vector3 position = transform.position;
		Vector3 moved = position - points[points.Count - 1].position;
		moved.y = 0f;
		if (moved.magnitude < minVertexDistance)
			return;
		Point point = new Point();
		point.position = position;
		point.timeCreated = Time.time;
		points.Add(point);
	}

	public float Length()
	{
		float length = 0f;
		for (int i = 1; i < points.Count; i++)
			length += Vector3.Distance(points[i - 1].position, points[i].position);
		return length;
	}
}
