using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Predicts the flight of a jump: the body leaves start with velocity direction.normalized * speed
/// and moves as the physics step moves a rigidbody (gravity, then drag), one point per fixed step,
/// until a step meets a collider on the given layer; that hit point is the last point.
/// </summary>
public static class TrajectorySimulation {
	// The longest flight simulated, in seconds; a jump into nothing ends here.
	private const float maxFlightTime = 10f;

	public static List<Vector3> simulatePath(Vector3 start, Vector3 direction, float speed, float drag, int layer) {
		List<Vector3> points = new List<Vector3>();
		Vector3 position = start;
		Vector3 velocity = direction.normalized * speed;
		Vector3 next;
		RaycastHit hit;
		float dt = Time.fixedDeltaTime;

		points.Add(position);
		for (float time = 0f; time < maxFlightTime; time += dt) {
			velocity += Physics.gravity * dt;
			velocity *= Mathf.Max(0f, 1f - drag * dt);
			next = position + velocity * dt;
			if (Physics.Linecast(position, next, out hit, 1 << layer)) {
				points.Add(hit.point);
				break;
			}
			points.Add(next);
			position = next;
		}
		return points;
	}
}
