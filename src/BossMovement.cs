/*
 * Adds a start direction and Vector2 ranges for idle duration and walking.
 */
using LANROTO.PathFinding;
using UnityEngine;

public class BossMovement : Movement
{
	public EnemyPathFinder.Direction startDirection;

	public Vector2 idleDurationRange = new Vector2(0.5f, 2f);
	public Vector2 walkRange = new Vector2(3f, 5f);

}
