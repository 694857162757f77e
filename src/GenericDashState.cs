/*
 * Run state: heads for the platform end in the current facing with the view cone off and walk
 * speed raised to run speed. OnExit restores both. Bumping into an enemy switches to Turn.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class GenericDashState : CockroachWalkState {
	protected float cachedSpeed;
    protected ViewFrustrum viewFrustrum;
    
	public GenericDashState()
        : base()
    {
    }
	
	protected override void OnEnter() {
		if (pathFinder == null) {
			pathFinder = gameObject.GetComponent<EnemyPathFinder>();
		}
		if (viewFrustrum == null) {
			viewFrustrum = gameObject.GetComponentInChildren<ViewFrustrum>();
		}
		
		
		var pathToLedge = pathFinder.GetPathToEndOfPlatform(movement.direction);
		// With no path, it falls back to Idle and changes neither the cone nor the speed.
		if (pathToLedge != null) {
			data.CurrentPath = pathToLedge;
		}
		else {
			data.State = (int)EnemyState.Idle;
			return;
		}
		
		viewFrustrum.enabled = false;
		// The walk speed is saved for OnExit and swapped before base.OnEnter, because the walk
		// entry copies walkSpeed into its target speed.
		cachedSpeed = movement.walkSpeed;
		movement.walkSpeed = movement.runSpeed;
		
		base.OnEnter();

		// Cancels the walk's delayed enable of the view cone, which would let it alert again mid-dash.
		controller.StopAllCoroutines();
	}

	protected override void OnExit() {
        viewFrustrum.enabled = true;
		movement.walkSpeed = cachedSpeed;
		
		base.OnExit();
	}
	
	protected override void OnHitEnemy(GameObject gameObject) {
        // The Turn request comes before the base handler runs.
        data.State = (int)EnemyState.Turn;

		base.OnHitEnemy(gameObject);
	}
}
