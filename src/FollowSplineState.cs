/*
 * Enemy state that moves the entity along its movement spline. On entry it finds and enables the
 * spline components, subscribes to node events and starts following from
 * movement.currentSplineNode. On exit it unsubscribes and disables them. Each node reached is
 * stored back into movement and sets the facing direction.
 */
using UnityEngine;

public class FollowSplineState : BaseEnemyState
{
	protected SplineController splineController;
	protected SplineInterpolator splineInterpolator;
	
	protected override void OnEnter ()
    {
		if(splineController == null){
			splineController = gameObject.GetComponent<SplineController>();
		}
		if(splineInterpolator == null){
			splineInterpolator = gameObject.GetComponent<SplineInterpolator>();
		}
		
		AddHandlers();
		
		setActive(true);
		
		splineController.SplineRoot = movement.spline;
		splineController.FollowSpline(movement.currentSplineNode);
		
		base.OnEnter ();
	}
	
	protected override void OnExit ()
    {
		RemoveHandlers();
		
		setActive(false);
		
		base.OnExit();
	}

	public override void Update ()
    {
	}
	
	protected void AddHandlers()
	{
		splineInterpolator.OnNode += new SplineInterpolator.OnNodeHandler(OnSplineNodeReached);
	}

	protected void RemoveHandlers()
	{
		splineInterpolator.OnNode -= new SplineInterpolator.OnNodeHandler(OnSplineNodeReached);
	}
	
	protected void setActive(bool val){
		
		splineController.enabled = val;
		splineInterpolator.enabled = val;
		
		// The body stays kinematic while the spline drives it, and setActive(false) on exit
		// returns it to non-kinematic.
		if(rigidbody != null){
			rigidbody.isKinematic = val;
		}
	}
	
	protected virtual void OnSplineNodeReached(SplineNode node)
    {
		movement.currentSplineNode = node;
		
		SplineNode current = splineInterpolator.GetCurrentNode();
		SplineNode next = splineInterpolator.GetNextNode();
		
		// Facing is chosen only by x: a next node at x 4 after a current node at x 2 gives right,
		// and equal x gives left.
		movement.direction = next.Point.x > current.Point.x ? Vector3.right : Vector3.left;
	}
}
