/*
 * Bee enemy controller that maps EnemyState values to its four states, starts in Patrol and
 * handles turning. UpdateFacingDirection compares the x sign of the movement direction with
 * currentDirection. On a change it plays the sprite turn and runs TurnFrustum. That coroutine
 * disables the frustum, fades it out, mirrors its position and rotation to the new side, fades it
 * back to the alpha cached at spawn, and re-enables it. The patrol and return-to-patrol states
 * call UpdateFacingDirection.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BeeController : EnemyController
{
	protected EnemyDirection currentDirection;
	
	public GameObject viewFrustrum;
	public BeeAnimationController2D animationController;
	
	protected BeeAlertState alertState = new BeeAlertState();
	protected BeePatrolState patrolState = new BeePatrolState();
	protected BeeReturnToPatrolState returnToPatrolState = new BeeReturnToPatrolState();
	protected BeeDashState dashState = new BeeDashState();
	
	public float alertDuration = 2f;

	public float cachedMaterialAlpha;

	private ViewFrustrum vf;

	public void UpdateFacingDirection()
	{
		Vector3 direction = data.Movement.direction;
		EnemyDirection newDirection = currentDirection;
		
		// Zero x keeps the current direction, so no turn starts.
		if(direction.x > 0)
		{
			newDirection = EnemyDirection.Right;
		}
		else if(direction.x < 0)
		{
			newDirection = EnemyDirection.Left;
		}

		if(newDirection != currentDirection)
		{
			currentDirection = newDirection;
			
			animationController.Turn(currentDirection, viewFrustrum);

			StartCoroutine(TurnFrustum());
		}
	}

	private IEnumerator TurnFrustum()
	{
		Color cachedColor = viewFrustrum.renderer.material.color;
		
		// Skips the fade-out when the frustum is already nearly transparent, as after an alert.
		if(cachedColor.a > 0.001f)
		{	
			cachedColor.a = 0f;
		
			TweenConfig tc = new TweenConfig();
            MaterialColorTweenProperty tp = new MaterialColorTweenProperty(cachedColor,  MaterialColorType.Color, false);
				tc.addTweenProperty(tp);
	
			Go.to(viewFrustrum.renderer.material, 0.4f, tc);
		}

		// Stays disabled until the frustum has been moved to the new side.
		vf.enabled = false;
		yield return new WaitForSeconds(0.4f);

		// Waits one more frame after the delay before moving the frustum.
		yield return null;
		// Negating the local position mirrors the frustum to the other side of the bee.
		viewFrustrum.transform.localPosition *= -1f;

		if(currentDirection == EnemyDirection.Right)
		{
			viewFrustrum.transform.rotation = Quaternion.LookRotation(Vector3.forward);
		}
		else if(currentDirection == EnemyDirection.Left)
		{
			viewFrustrum.transform.rotation = Quaternion.LookRotation(Vector3.back);
		}
		
		cachedColor.a = cachedMaterialAlpha;
        MaterialColorTweenProperty tp2 = new MaterialColorTweenProperty(cachedColor,  MaterialColorType.Color, false);
		TweenConfig tc2 = new TweenConfig();
			tc2.addTweenProperty(tp2);
		
		Go.to(viewFrustrum.renderer.material, 0.4f, tc2);

		yield return new WaitForSeconds(0.2f);
		vf.enabled = true;
	}
	
	protected override void OnSpawn()
	{
		vf = gameObject.GetComponentInChildren<ViewFrustrum>();
		
		if(vf != null)
		{
			vf.dontTransitionFrom = new List<EnemyState>();
			vf.dontTransitionFrom.Add(EnemyState.Dash);
			
			cachedMaterialAlpha = vf.renderer.material.color.a;
			
			vf.enabled = false;
		}
		
		data.State = ((int)EnemyState.Patrol);
	
		alertState.AlertDuration = alertDuration;

		// A bee spawned with a yaw under 1 degree starts with its frustum mirrored.
		if(transform.eulerAngles.y < 1f)
		{
			viewFrustrum.transform.localPosition *= -1f;	
		}

		UpdateFacingDirection();
	}
	
	protected override void OnSetState (int state)
	{
		switch(state)
		{
		case ((int)EnemyState.Patrol):
			currentState = patrolState;
			break;
		case ((int)EnemyState.Alert):
			currentState = alertState;
			break;
		case ((int)EnemyState.Dash):
			currentState = dashState;
			break;
		case ((int)EnemyState.ReturnToPatrol):
			currentState = returnToPatrolState;
			break;
		}
	}
}
