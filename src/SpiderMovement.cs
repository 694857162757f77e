/*
 * Same tuning fields as CymbalMonkeyMovement, but it has no Awake registering itself with
 * EntityData.
 */
using UnityEngine;

public class SpiderMovement : Movement 
{
	public EnemyPathFinder.Direction startDirection;
	public Vector2 idleDurationRange = new Vector2(0.5f, 2.0f);
	public Vector2 walkRange = new Vector2(3f, 5f);
	
	public SpiderMovement() : base() { }
}
