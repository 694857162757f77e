/*
 * Dash phase of the bee. It launches the body at runSpeed toward 1.5 units above the last known
 * target position. It returns to patrol once speed drops below about 0.32.
 */
using UnityEngine;

public class BeeDashState : BaseEnemyState
{
	protected Vector3 startPosition;
	protected Vector3 direction;
	protected Vector3 offset = new Vector3(0f,1.5f,0f);

	protected override void OnEnter()
	{
		direction = (movement.lastKnownTargetPosition + offset - transform.position).normalized;
		
		rigidbody.velocity = direction * movement.runSpeed;
		
		base.OnEnter();
	}
	
	public override void Update()
	{
		if(rigidbody.velocity.sqrMagnitude < 0.1f)
		{
			data.State = ((int)EnemyState.ReturnToPatrol);
		}
	}
}
