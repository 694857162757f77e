/*
 * Dash phase of the bat. On entry the bat plays its dash animation, becomes non-kinematic and is
 * launched at runSpeed toward a point one unit above the last known target position. Each frame it
 * rotates toward that fixed direction. It returns to patrol once the body has nearly stopped or
 * touches the Environment layer.
 */
using UnityEngine;
using System;

public class BatDashState : BaseEnemyState
{
	protected Vector3 startPosition;
	protected Vector3 direction;
	protected Vector3 offset = new Vector3(0f,1.5f,0f);

	private BatController batController;

	protected override void OnEnter()
	{
		batController = (BatController)controller;

		batController.animations.animation.CrossFade("dash", 0.25f, PlayMode.StopAll);


		rigidbody.isKinematic = false;

		// Aims one unit above the last known target position, so it also dashes once the target is
		// lost.
		direction = (movement.lastKnownTargetPosition + Vector3.up - transform.position).normalized;
		
		rigidbody.velocity = direction * movement.runSpeed;

		base.OnEnter();
	}
	
	public override void Update()
	{
		Quaternion lookRotation = Quaternion.LookRotation(direction, Vector3.up);
		
		if(direction.x < 0)
		{
			lookRotation = lookRotation * Quaternion.AngleAxis(-90f, Vector3.forward);
		}
		else
		{
			lookRotation = lookRotation * Quaternion.AngleAxis(90f, Vector3.forward);
		}
		
		transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, 0.1f);

		// sqrMagnitude below 0.1 means a speed below about 0.32 units per second.
		if(rigidbody.velocity.sqrMagnitude < 0.1f)
		{
			data.State = ((int)EnemyState.ReturnToPatrol);
		}
	}

	public override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);

		if(collision.gameObject.layer == LayerMask.NameToLayer("Environment"))
		{
			data.State = ((int)EnemyState.ReturnToPatrol);
		}
	}
}
