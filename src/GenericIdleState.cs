/*
 * Idle state that waits a random time, measured in real time, and then asks for Walk the first
 * time and Turn on every later time. When entered straight after a run it disables the child view
 * cone.
 */
using UnityEngine;

public class GenericIdleState : BaseEnemyState 
{
	private CymbalMonkeyMovement cymbalMonkeyMovement;
	private EnemyPathFinder pathFinder;
	
	private float startTime;
	private float duration;
	/// <summary>
	/// Cleared after the first timeout and never set again here, so only this object's first idle
	/// ends in Walk.
	/// </summary>
	private bool isFirstTurn = true;
	
	public GenericIdleState() : base() {
    }
	
	protected override void OnEnter() {
        if (data.PreviousState == (int)EnemyState.Run)
        {
            var viewFrustrum = gameObject.GetComponentInChildren<ViewFrustrum>();
            viewFrustrum.enabled = false;
        }
        
		if (cymbalMonkeyMovement == null) {
			cymbalMonkeyMovement = gameObject.GetComponent<CymbalMonkeyMovement>();
		}
		if (pathFinder == null) {
			pathFinder = gameObject.GetComponent<EnemyPathFinder>();
		}

		// realtimeSinceStartup ignores Time.timeScale, so the wait keeps counting while time is
		// scaled or paused.
		startTime = Time.realtimeSinceStartup;
		// With the default range the wait lies between 0.5 and 2.0 seconds.
		duration = Random.Range(cymbalMonkeyMovement.idleDurationRange.x, cymbalMonkeyMovement.idleDurationRange.y);
	}

	protected override void OnExit() {
		
	}

	public override void Update() {
		if (Time.realtimeSinceStartup - startTime >= duration)
        {
            if (isFirstTurn)
            {
                data.State = (int)EnemyState.Walk;
                isFirstTurn = false;
            }
            else
            {
                data.State = (int)EnemyState.Turn;
            }
        }
	}
}
