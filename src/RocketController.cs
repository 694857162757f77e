/*
 * Rocket enemy controller. It owns one instance of each rocket state and maps EnemyState ids to
 * them in OnSetState. It starts in Patrol on spawn and explodes on solid collisions. Spawn also
 * sets up the child view frustum and caches its material alpha. RocketReturnToPatrolState restores
 * that alpha after RocketAlertState fades it to 0.
 */
using UnityEngine;

public class RocketController : EnemyController
{
	protected RocketAlertState alertState = new RocketAlertState();
	protected RocketPatrolState patrolState = new RocketPatrolState();
	protected RocketReturnToPatrolState returnToPatrolState = new RocketReturnToPatrolState();
	protected RocketDashState dashState = new RocketDashState();

	protected EnemyDirection currentDirection;

	public float alertDuration = 2;

    public GameObject viewFrustrum;

    protected override void OnSpawn ()
	{
        vf = this.gameObject.GetComponentInChildren<ViewFrustrum>();
        if (vf != null)
        {
            // Listing Dash stops the frustum from switching a dashing rocket back to its alert
            // state when it sees a target.
            vf.dontTransitionFrom = new System.Collections.Generic.List<EnemyState>();
            vf.dontTransitionFrom.Add(EnemyState.Dash);
            cachedMaterialAlpha = vf.renderer.material.color.a;
            vf.enabled = true;
        }

		data.State = (int)EnemyState.Patrol;
		// The alert state reads this value on entry for its shake and its timeout.
		alertState.AlertDuration = alertDuration;
	}
	
	protected override void OnSetState (int state)
    {
		// Ids not listed here leave currentState unchanged.
		switch(state)
        {
			case (int)EnemyState.Patrol:
				currentState = patrolState;
				break;
			case (int)EnemyState.Alert:
				currentState = alertState;
				break;
            case (int)EnemyState.Dash:
                currentState = dashState;
                break;
            case (int)EnemyState.ReturnToPatrol:
                currentState = returnToPatrolState;
                break;
		}
	}

    public override void OnCollisionEnter(Collision collision)
    {
        // Collisions whose other collider is a trigger neither explode the rocket nor reach the
        // base handler.
        if (collision.collider.isTrigger) return;

        PuffExplosion explosion = this.gameObject.GetComponent<PuffExplosion>();
        
        if (explosion != null)
        {
            explosion.ExplodeImmediately();
        }
        
        base.OnCollisionEnter(collision);
    }

    private ViewFrustrum vf;
    public float cachedMaterialAlpha = 0;
}
