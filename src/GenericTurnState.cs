using UnityEngine;
using System.Collections;
using LANROTO.PathFinding;

/// <summary>
/// Waits a quarter second, flips the horizontal direction, faces it and plans a new path to the
/// platform end.
/// </summary>
public class GenericTurnState : BaseEnemyState 
{
	private EnemyPathFinder pathFinder;
    private ViewFrustrum viewFrustrum;
    private tk2dAnimatedSprite spriteAnimation;
    

    public GenericTurnState() : base() {
    }
	
	protected override void OnEnter() {
		if (pathFinder == null) {
			pathFinder = gameObject.GetComponent<EnemyPathFinder>();
		}
        
        viewFrustrum = gameObject.GetComponentInChildren<ViewFrustrum>();
        spriteAnimation = gameObject.GetComponentInChildren<tk2dAnimatedSprite>();
        
		Turn();
	}

	/// <summary>
	/// Stops the pending turn, so leaving early (for example on spotting the player) is not undone.
	/// A turn left before it was ever entered has no controller yet, and nothing to stop.
	/// </summary>
	protected override void OnExit() {
		if (controller != null) {
			controller.StopAllCoroutines();
		}
	}

	private void Turn() {
        controller.StartCoroutine(WaitAndExit());
	}
	
	/// <summary>
	/// Matches the tk2d animation-complete delegate signature; the coroutine calls it with null and
	/// 0.
	/// </summary>
	protected void TurnComplete(tk2dAnimatedSprite sprite, int clipId) {
		// Flips only x: a direction of (1,0,0) becomes (-1,0,0).
		movement.direction.x *= -1;
		
		gameObject.transform.rotation = Quaternion.LookRotation(data.Movement.direction);
		
		// Clears any completion callback so a later clip cannot run the turn again.
		spriteAnimation.animationCompleteDelegate = null;
		
		Path path = pathFinder.GetPathToEndOfPlatform(movement.direction);
		data.CurrentPath = path;
		
		data.State = (int)EnemyState.Walk;
	}
    
    private IEnumerator WaitAndExit() {
        yield return new WaitForSeconds(0.25f);
        TurnComplete(null, 0);
    }
}
