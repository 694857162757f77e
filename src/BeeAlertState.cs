/*
 * Alert phase of the bee. On entry it fades the view frustum to zero alpha over 0.2s and records
 * the target's position; with no target it goes to ReturnToPatrol instead. Each frame it keeps
 * lastKnownTargetPosition current. After alertDuration of real time it switches to Dash, which
 * aims at that position.
 */
using UnityEngine;

public class BeeAlertState : BaseEnemyState
{
	private float alertDuration = 2f;
	private float startTime;

	private ViewFrustrum vf;
	
	public float AlertDuration { set { alertDuration = value; } }

	protected override void OnEnter()
	{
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

		base.OnEnter();
	}

	public override void Update()
	{
		if(movement.target != null)
		{
			movement.lastKnownTargetPosition = movement.target.transform.position;
		}

		// Real time since startup, so the wait ignores Time.timeScale.
		if(Time.realtimeSinceStartup - startTime > alertDuration)
		{
			data.State = ((int)EnemyState.Dash);
		}
	}
}
