/*
 * Holds the alien still for a random time, then moves it on. The first expiry for this state
 * object goes to walk and every later one goes to turn. Because the controller reuses the one
 * instance, isFirstTurn stays false afterwards.
 */
using UnityEngine;
using System;
using LANROTO.PathFinding;

public class AlienIdleState : BaseEnemyState
{

	private AlienMovement alienMovement;
	private EnemyPathFinder pathFinder;
	
	private float startTime;
	private float duration;
	protected ViewFrustrum viewFrustrum;
	private bool isFirstTurn = true;
	
	#region Overrides
	
	protected override void OnEnter ()
	{
		if(this.viewFrustrum == null)
		{
			this.viewFrustrum = this.gameObject.GetComponentInChildren<ViewFrustrum>();
		}
        // Only an idle entered straight from a dash turns the frustum off; other entries leave it
        // unchanged.
        if (this.data.PreviousState == (int)EnemyState.Dash)
        {
            this.viewFrustrum.enabled = false;
        }

		if(this.alienMovement == null)
		{
			this.alienMovement = this.gameObject.GetComponent<AlienMovement>();
		}
		
		if(this.pathFinder == null)
		{
			this.pathFinder = this.gameObject.GetComponent<EnemyPathFinder>();
		}
		
		this.startTime = Time.realtimeSinceStartup;
		// With the default range this is a float from 0.5 to 2 seconds, compared against real
		// time, so timeScale does not stretch it.
		this.duration = UnityEngine.Random.Range(this.alienMovement.idleDurationRange.x, this.alienMovement.idleDurationRange.y);
		
		this.rigidbody.AddForce (Vector3.zero);
	}

	protected override void OnExit ()
	{
	}
	
	public override void Update ()
	{
		if(Time.realtimeSinceStartup - this.startTime >= this.duration)
		{
			if(this.isFirstTurn)
			{
				this.data.State = (int)EnemyState.Walk;
				this.isFirstTurn = false;
			}
			else
			{
				this.data.State = (int)EnemyState.Turn;
			}
		}
	}
	
	#endregion
}
