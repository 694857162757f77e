/*
 * Chase state that moves the bee each frame toward 1.5 units above its target, at runSpeed through
 * MovePosition. It switches to Patrol when the target is null.
 */
using UnityEngine;

public class BeeChaseState : BaseEnemyState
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
