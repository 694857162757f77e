/*
 * Turns the cockroach around. Entry caches its components on first use, disables the view frustum
 * and plays the Turn clip. When the clip completes, the direction is mirrored, the body is faced
 * along it, a path to the platform's end is stored and the state moves to Walk.
 */
using UnityEngine;

using LANROTO.PathFinding;

public class CockroachTurnState : BaseEnemyState
{
    private CockroachMovement cockroachMovement;
    private EnemyPathFinder pathFinder;
    private ViewFrustrum viewFrustrum;
    private tk2dAnimatedSprite spriteAnimation;

	public CockroachTurnState()
	{
		
	}

	protected override void OnEnter()
    {
    	if (cockroachMovement == null)
	    {
	        cockroachMovement = gameObject.GetComponent<CockroachMovement>();
        }

        if (pathFinder == null)
        {
            pathFinder = gameObject.GetComponent<EnemyPathFinder>();
        }

        if (viewFrustrum == null)
        {
            viewFrustrum = gameObject.GetComponentInChildren<ViewFrustrum>();
        }

        if (spriteAnimation == null)
        {
        	spriteAnimation = gameObject.GetComponentInChildren<tk2dAnimatedSprite>();
        }

		Turn();
	}

	protected override void OnExit()
	{
	}

    private void Turn()
    {
    	spriteAnimation.Play("Turn");
		viewFrustrum.enabled = false;
		spriteAnimation.animationCompleteDelegate = TurnComplete;
	}

	protected void TurnComplete(tk2dAnimatedSprite sprite, int clipId)
	{
	    // Mirrors only x, e.g. (1, 0, 0) becomes (-1, 0, 0), which LookRotation then turns into a
	    // facing along -x.
	    movement.direction.x *= -1;

	    gameObject.transform.rotation = Quaternion.LookRotation(data.Movement.direction);

	    // Cleared so that later clip completions do not flip the direction again.
	    spriteAnimation.animationCompleteDelegate = null;
		Path path = pathFinder.GetPathToEndOfPlatform(movement.direction);

		data.CurrentPath = path;

		data.State = (int)EnemyState.Walk;
	}
}
