/*
 * Tests whether a point lies inside a collider by casting a ray from the point toward the bounds
 * centre. Striking the surface on the way means the point is outside.
 */
using UnityEngine;

public static class ColliderExtensions {

	public static bool ContainsPoint(this Collider collider, Vector3 point)
	{
		Vector3 closestPoint = collider.bounds.center;
		
		Vector3 distance = closestPoint - point;
		
		Ray ray = new Ray();
		ray.origin = point;
		ray.direction = distance;
		
		RaycastHit hit;
		
		// If the point sits exactly on the centre, the distance is zero, nothing is hit and the
		// point counts as inside.
		bool hitDetected = collider.Raycast(ray, out hit, distance.magnitude);
		return !hitDetected;
	}
}
