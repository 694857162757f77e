/*
 * Returns the bee to its current spline node. On entry it fades the view frustum back to the
 * controller's cached alpha after 0.4s, faces the node's side and makes the body kinematic. Each
 * frame it moves toward the node at walkSpeed and resumes Patrol once within 0.4 units.
 */
using UnityEngine;

public class BeeReturnToPatrolState : BaseEnemyState
{
	protected Vector3 startPosition;
	protected Vector3 direction;
	
	private ViewFrustrum vf;
	
	protected override void OnEnter()
	{
		if(vf == null)
		{
			vf = gameObject.GetComponentInChildren<ViewFrustrum>();
		}
		
		if(vf != null)
		{
			Color cachedColor = vf.renderer.material.color;
			cachedColor.a = ((BeeController)controller).cachedMaterialAlpha;
			
			TweenConfig tc = new TweenConfig();
            MaterialColorTweenProperty tp = new MaterialColorTweenProperty(cachedColor,  MaterialColorType.Color, false);
				tc.addTweenProperty(tp);

			Go.killAllTweensWithTarget(vf.renderer.material);

			Go.to(vf.renderer.material, 2f, tc.setDelay(0.4f));
		}

		Vector3 dir = movement.currentSplineNode.Point - transform.position;
		// Setting movement.direction first lets UpdateFacingDirection start a turn toward the
		// node.
		movement.direction = dir.x > 0 ? Vector3.right : Vector3.left;
		((BeeController)controller).UpdateFacingDirection();
		
		rigidbody.isKinematic = true;

		base.OnEnter();
	}

	public override void Update()
	{

		Vector3 additionalMovement = (movement.currentSplineNode.Point - transform.position).normalized * movement.walkSpeed * Time.deltaTime;
		rigidbody.MovePosition(transform.position + additionalMovement);

		if(Vector3.Distance(transform.position, movement.currentSplineNode.Point) < 0.4f)
		{
			data.State = ((int)EnemyState.Patrol);
		}
	}
}
