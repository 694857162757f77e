/*
 * Spline patrol that re-checks the bee's facing at each node reached.
 */
using UnityEngine;

public class BeePatrolState : FollowSplineState
{
	protected override void OnSplineNodeReached (SplineNode node)
	{
		base.OnSplineNodeReached (node);
		
		((BeeController)controller).UpdateFacingDirection();
	}
}
