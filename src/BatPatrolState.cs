/*
 * Spline-following patrol for the bat that plays the patrol animation. Each frame it eases the
 * animations child toward a tilt chosen from the parent's yaw and the child's own yaw, while
 * damping its world roll toward zero.
 */
using UnityEngine;

public class BatPatrolState : FollowSplineState
{
	private BatController batController;
	private Transform animationsTransform;

	private float parentRotation;

	protected override void OnEnter()
	{
		base.OnEnter();
		
		batController = (BatController)controller;
		animationsTransform = batController.animations.transform;
		
		Debug.Log("Patrol State");
		
		batController.animations.animation.CrossFade("patrol", 0.25f, PlayMode.StopAll);

		parentRotation = transform.parent.rotation.eulerAngles.y;
	}

	protected override void OnSplineNodeReached (SplineNode node)
	{
		base.OnSplineNodeReached (node);
	}

	public override void Update()
	{
		float angle = 0f;

		if(parentRotation > 90)
		{
			// Example: with parent yaw 180, a child yaw of 90 rounds below 270 and gives 45, while
			// a child yaw of 300 gives 340. For a parent yaw of 90 or less the two choices swap.
			angle = Mathf.Round(batController.animations.transform.rotation.eulerAngles.y) < 270 ? 45 : 340;
		}
		else
		{
			angle = Mathf.Round(batController.animations.transform.rotation.eulerAngles.y) < 270 ? 340 : 45;
		}

		animationsTransform.rotation = Quaternion.Slerp(animationsTransform.rotation, Quaternion.Euler(animationsTransform.rotation.eulerAngles.x, animationsTransform.rotation.eulerAngles.y, 0f), Time.deltaTime * 5f);
		
		animationsTransform.localRotation = Quaternion.Slerp(animationsTransform.localRotation, Quaternion.Euler(angle, animationsTransform.localRotation.eulerAngles.y, animationsTransform.localRotation.eulerAngles.z), Time.deltaTime * 5f);


	}
}
