/*
 * Runs the walk behaviour at run speed. walkSpeed is saved and replaced by runSpeed before the
 * base entry and is restored on exit. Hitting another enemy switches to Turn before the base hit
 * handling runs.
 */
using UnityEngine;

using LANROTO.PathFinding;

public class CockroachDashState : CockroachWalkState
{
    protected float cachedSpeed;
    protected ViewFrustrum viewFrustrum;

	public CockroachDashState()
	{
		
	}

	protected override void OnEnter()
	{
		if (pathFinder == null)
        {
            pathFinder = gameObject.GetComponent<EnemyPathFinder>();
        }

		if (viewFrustrum == null)
        {
            viewFrustrum = gameObject.GetComponentInChildren<ViewFrustrum>();
        }

        viewFrustrum.enabled = false;

		cachedSpeed = movement.walkSpeed;
		movement.walkSpeed = movement.runSpeed;

		base.OnEnter();

		// Stops any coroutine still running on the controller once the dash has begun.
		controller.StopAllCoroutines();
	}

	protected override void OnExit()
	{
		movement.walkSpeed = cachedSpeed;
		base.OnExit();
	}

	protected override void OnHitEnemy(GameObject gameObject)
	{
		data.State = (int)EnemyState.Turn;
		base.OnHitEnemy(gameObject);
	}
}
