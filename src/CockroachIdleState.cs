/*
 * Keeps the cockroach still for a random time, then sends it to Walk on the first visit and to
 * Turn on later ones. isFirstTurn lives in the state object, so the first-visit rule applies once
 * per controller.
 */
using UnityEngine;

using LANROTO.PathFinding;

public class CockroachIdleState : BaseEnemyState
{
    private CockroachMovement cockroachMovement;
    private EnemyPathFinder pathFinder;
    private float startTime;
    private float duration;
    private bool isFirstTurn = true;
    protected ViewFrustrum viewFrustrum;

	public CockroachIdleState()
	{
		
	}

	protected override void OnEnter()
    {
    	if (viewFrustrum == null)
        {
            viewFrustrum = gameObject.GetComponentInChildren<ViewFrustrum>();
        }

        // The frustum is turned off only when arriving from Dash; from other states it keeps its
        // setting.
        if (data.PreviousState == (int)EnemyState.Dash)
        {
        	viewFrustrum.enabled = false;
        }

    	if (cockroachMovement == null)
	    {
	        cockroachMovement = gameObject.GetComponent<CockroachMovement>();
        }

        if (pathFinder == null)
        {
            pathFinder = gameObject.GetComponent<EnemyPathFinder>();
        }

		// Real time since startup is used, so the wait ignores time scale. With the default range
		// of 0.5 to 2, a draw of 1.2 ends it 1.2 s after entry.
		startTime = Time.realtimeSinceStartup;
		duration = Random.Range(cockroachMovement.idleDurationRange.x, cockroachMovement.idleDurationRange.y);
		rigidbody.AddForce(Vector3.zero);
	}

	protected override void OnExit()
	{
	}

	public override void Update()
	{
		if ((Time.realtimeSinceStartup - startTime) >= duration)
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
