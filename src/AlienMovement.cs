/*
 * Alien movement settings that, on Awake, install themselves as the Movement of an EntityData on
 * the same object when there is one.
 */
using UnityEngine;

public class AlienMovement : Movement 
{
	public EnemyPathFinder.Direction startDirection;	
	public Vector2 idleDurationRange = new Vector2(0.5f, 2f);
	public Vector2 walkRange = new Vector2(3f, 5f);
	
	#region Unity Events
	
	void Awake()
	{
		// Hook self up to data
		EntityData data = this.gameObject.GetComponent<EntityData>();
		if(data != null)
		{
			data.Movement = this;
		}
	}
	#endregion
}
