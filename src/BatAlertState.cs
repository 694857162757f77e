/*
 * Alert phase of the bat. On entry it plays the alert animation, fades the view frustum's alpha to
 * zero over 0.2s, shakes the bat for alertDuration and records the target's position. Each frame
 * it keeps that position current and turns the bat toward a point 1.5 units above it. After
 * alertDuration it switches to Dash, which aims from lastKnownTargetPosition. With no target on
 * entry it goes straight to ReturnToPatrol.
 */
using UnityEngine;

public class BatAlertState : BaseEnemyState
{
	private float alertDuration = 2f;
	private float startTime;
	private Vector3 offset = new Vector3(0f,1.5f,0f);

	private ViewFrustrum vf;

	private Vector3 direction;

	private BatController batController;
	
	public float AlertDuration { set { alertDuration = value; } }

	protected override void OnEnter()
	{
		batController = (BatController)controller;
		batController.CurrentTarget = movement.target;

		batController.animations.animation.CrossFade("alert", 0.25f, PlayMode.StopAll);


		if(vf == null)
		{
			vf = gameObject.GetComponentInChildren<ViewFrustrum>();
		}
		
		if(vf != null)
		{
			Color cachedColor = vf.renderer.material.color;
			cachedColor.a = 0f;
		
			TweenConfig tc = new TweenConfig();
            MaterialColorTweenProperty tp = new MaterialColorTweenProperty(cachedColor,  MaterialColorType.Color, false);
				tc.addTweenProperty(tp);

			// Stops any earlier fade on the same material so the two tweens don't both drive its
			// colour.
			Go.killAllTweensWithTarget(vf.renderer.material);

			Go.to(vf.renderer.material, 0.2f, tc);
		}

		startTime = Time.realtimeSinceStartup;
		
		if(movement.target != null)
		{
			movement.lastKnownTargetPosition = movement.target.transform.position;
		}
		else
		{
			data.State = ((int)EnemyState.ReturnToPatrol);
			return;
		}

		Go.to(transform, alertDuration, new TweenConfig()
		              .shake(new Vector3(0.1f, 0.1f, 0.1f), ShakeType.Position, 1, false)
		              .setEaseType(EaseType.SineIn));
		
		base.OnEnter();
	}

	public override void Update()
	{
		if(movement.target != null)
		{
			movement.lastKnownTargetPosition = movement.target.transform.position;
		}

		direction = movement.lastKnownTargetPosition + offset - transform.position;

		Quaternion lookRotation = Quaternion.LookRotation(direction, Vector3.up);
		
		// The extra quarter turns about up and forward depend on the sign of direction.x. Targets
		// left and right of the bat get mirrored orientations.
		if(direction.x < 0)
		{
			lookRotation = lookRotation * Quaternion.AngleAxis(90f, Vector3.up) * Quaternion.AngleAxis(90f, Vector3.forward);
		}
		else
		{
			lookRotation = lookRotation * Quaternion.AngleAxis(-90f, Vector3.up) * Quaternion.AngleAxis(-90f, Vector3.forward);

		}
		
		transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, 0.1f);

		// Measured in real time since startup, so the wait is not scaled by Time.timeScale.
		if(Time.realtimeSinceStartup - startTime > alertDuration)
		{
			data.State = ((int)EnemyState.Dash);
		}
	}
}
