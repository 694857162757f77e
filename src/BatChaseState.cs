/*
 * Chase state that moves the bat each frame toward a point 1.5 units above its target, at runSpeed
 * through MovePosition. It falls back to Patrol as soon as the target is null.
 */
using UnityEngine;

public class BatChaseState : BaseEnemyState
{
	protected Vector3 offset = new Vector3(0f,1.5f,0f);
	
	protected override void OnEnter()
	{
		base.OnEnter();
	}

	protected override void OnExit()
	{
		base.OnExit();
	}

	public override void Update()
	{
		if(movement.target != null)
		{
			Transform playerTransform = movement.target.transform;
			Vector3 position = playerTransform.position + offset;

			rigidbody.MovePosition(transform.position + (position - transform.position).normalized * movement.runSpeed * Time.deltaTime);
		}
		else
		{
			data.State = ((int)EnemyState.Patrol);
		}
	}
}
