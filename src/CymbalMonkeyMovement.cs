/*
 * Tuning data read by the generic enemy states. Awake registers this component as the entity's
 * movement when an EntityData is present.
 */
using UnityEngine;

public class CymbalMonkeyMovement : Movement 
{
	public EnemyPathFinder.Direction startDirection;
	/// <summary>
	/// x and y are the minimum and maximum idle seconds handed to Random.Range by the idle state.
	/// </summary>
	public Vector2 idleDurationRange = new Vector2(0.5f, 2.0f);
	public Vector2 walkRange = new Vector2(3f, 5f);
	
	public CymbalMonkeyMovement() : base() { }
	
	private void Awake() {
		var data = gameObject.GetComponent<EntityData>();
		if (data != null) {
            data.Movement = this;
        }
	}
}
