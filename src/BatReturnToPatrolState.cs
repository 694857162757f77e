/*
 * Brings the bat back to its current spline node after an alert or dash. On entry it fades the
 * view frustum back to BatController's cached alpha over 2s after a 0.4s delay. It also sets the
 * patrol direction from the side the node lies on and makes the body kinematic. Each frame it
 * turns toward the node, moves at twice walkSpeed, and switches to Patrol once within 0.4 units.
 */
using UnityEngine;

public class BatReturnToPatrolState : BaseEnemyState
{
	protected Vector3 startPosition;
	protected Vector3 direction;
	
	private ViewFrustrum vf;

	private BatController batController;
	
	protected override void OnEnter()
	{
		batController = (BatController)controller;

		batController.animations.animation.CrossFade("patrol", 0.25f, PlayMode.StopAll);

		if(vf == null)
		{
			vf = gameObject.GetComponentInChildren<ViewFrustrum>();
		}
		
		if(vf != null)
		{
			Color cachedColor = vf.renderer.material.color;
			cachedColor.a = batController.cachedMaterialAlpha;
			
			TweenConfig tc = new TweenConfig();
            MaterialColorTweenProperty tp = new MaterialColorTweenProperty(cachedColor,  MaterialColorType.Color, false);
				tc.addTweenProperty(tp);

			Go.killAllTweensWithTarget(vf.renderer.material);

			Go.to(vf.renderer.material, 2f, tc.setDelay(0.4f));
		}

		Vector3 dir = movement.currentSplineNode.Point - transform.position;
		// Only the sign of the x offset counts, so a node directly above or below gives left.
		movement.direction = dir.x > 0 ? Vector3.right : Vector3.left;

		// Reverses BatDashState's switch to a non-kinematic body.
		rigidbody.isKinematic = true;

		base.OnEnter();
	}

	public override void Update()
	{
		direction = (movement.currentSplineNode.Point - transform.position).normalized;
		
		Quaternion lookRotation = Quaternion.LookRotation(direction, Vector3.up);
		
		if(direction.x < 0)
		{
			lookRotation = lookRotation * Quaternion.AngleAxis(0f, Vector3.forward);
		}
		else
		{
			lookRotation = lookRotation * Quaternion.AngleAxis(180, Vector3.forward);
		}
		
		transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, 0.1f);

		Vector3 additionalMovement = (movement.currentSplineNode.Point - transform.position).normalized * movement.walkSpeed * Time.deltaTime * 2f;

		rigidbody.MovePosition(transform.position + additionalMovement);

		if(Vector3.Distance(transform.position, movement.currentSplineNode.Point) < 0.4f)
		{
			data.State = ((int)EnemyState.Patrol);
		}
	}
}
