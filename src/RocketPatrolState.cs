/*
 * Rocket patrol that keeps FollowSplineState's spline following and node handling unchanged.
 */
using UnityEngine;

public class RocketPatrolState : FollowSplineState
{
	protected override void OnSplineNodeReached (SplineNode node)
	{
		base.OnSplineNodeReached (node);
	}
}
