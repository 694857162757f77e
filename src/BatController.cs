/*
 * Bat enemy controller. It owns one instance of each bat state, maps EnemyState values to them in
 * OnSetState and starts in Patrol. On spawn it configures the view frustum and caches its material
 * alpha for the fade-back in BatReturnToPatrolState. It also pushes the inspector durations into
 * the alert and attack states. A non-trigger contact with a Player-tagged collider forces Attack
 * once per controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class BatController : EnemyController
{
	protected EnemyDirection currentDirection;
	
	public GameObject viewFrustrum;
	public GameObject animations;
	
	protected BatAlertState alertState = new BatAlertState();
	protected BatPatrolState patrolState = new BatPatrolState();
	protected BatReturnToPatrolState returnToPatrolState = new BatReturnToPatrolState();
	protected BatDashState dashState = new BatDashState();
	protected BatAttackState attackState = new BatAttackState();
	
	public float alertDuration = 2f;
	public float attackDuration = 2f;
	

	/// <summary>
	/// Alpha read at spawn. Return-to-patrol fades the frustum back to it after the alert has faded
	/// it out.
	/// </summary>
	public float cachedMaterialAlpha;

	private ViewFrustrum vf;

	/// <summary>
	/// Set on the first player contact and never cleared, so Attack is forced at most once.
	/// </summary>
	private bool hasAttacked = false;

	protected GameObject currentTarget;
	public GameObject CurrentTarget { get { return currentTarget; } set { currentTarget = value; } }
	protected override void OnSpawn()
	{
		vf = gameObject.GetComponentInChildren<ViewFrustrum>();
		
		if(vf != null)
		{
			vf.dontTransitionFrom = new List<EnemyState>();
			// Keeps the frustum from interrupting a dash or an attack in progress.
			vf.dontTransitionFrom.Add(EnemyState.Dash);
			vf.dontTransitionFrom.Add(EnemyState.Attack);
			
			cachedMaterialAlpha = vf.renderer.material.color.a;
			
			vf.enabled = true;
		}
		
		data.State = ((int)EnemyState.Patrol);
	
		alertState.AlertDuration = alertDuration;
		attackState.AttackDuration = attackDuration;
	}
	
	protected override void OnSetState (int state)
	{
		// Values without a case leave currentState as it was.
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

			case ((int)EnemyState.Attack):
				currentState = attackState;
				break;
		}
	}

	public override void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.isTrigger)
		{
			return;
		}

		if(collision.collider.gameObject.tag == "Player" && !hasAttacked)
		{
			hasAttacked = true;

			data.State = ((int)EnemyState.Attack);
		}

		base.OnCollisionEnter(collision);
	}
}
