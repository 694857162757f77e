using System.Collections.Generic;
using UnityEngine;

public static class TrajectorySimulation {
	public static List<Vector3> simulatePath(Vector3 start, Vector3 direction, float speed, float drag, int layer) { throw new System.NotImplementedException("pending"); }
}
