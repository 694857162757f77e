/*
 * Turns the alien around. On entry it plays the Turn clip with the frustum off. When the clip
 * completes, it flips the x direction, faces the new heading, asks the path finder for a path to
 * the platform's end and switches to walk.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class AlienTurnState : BaseEnemyState
{

	#region Vars
	
	private EnemyPathFinder pathFinder;
	private ViewFrustrum viewFrustrum;
	private tk2dAnimatedSprite spriteAnimation;
	
	#endregion
	
	
	#region Overrides
	
	protected override void OnEnter ()
	{
		if(this.pathFinder == null)
		{
			this.pathFinder = this.gameObject.GetComponent<EnemyPathFinder>();
		}
		if(this.viewFrustrum == null)
		{
			this.viewFrustrum = this.gameObject.GetComponentInChildren<ViewFrustrum>();
		}
		if(this.spriteAnimation == null)
		{
			this.spriteAnimation = this.gameObject.GetComponentInChildren<tk2dAnimatedSprite>();
		}
		Turn ();
	}

	protected override void OnExit ()
	{

	}
	
	#endregion
	
	#region Helpers

	void Turn()
	{
        this.spriteAnimation.Play("Turn");
        this.viewFrustrum.enabled = false;
        spriteAnimation.animationCompleteDelegate = TurnComplete;
	}
    protected void TurnComplete(tk2dAnimatedSprite sprite, int clipId)
    {
        // Negating x turns (1,0,0) into (-1,0,0); LookRotation then faces along the new direction.
        this.movement.direction.x *= -1;
        this.gameObject.transform.rotation = Quaternion.LookRotation(this.data.Movement.direction);
        this.spriteAnimation.animationCompleteDelegate = null;
        // The path is stored on the shared data before State changes, so the walk state can pick
        // it up when it is entered.
        Path path = this.pathFinder.GetPathToEndOfPlatform(this.movement.direction);
        this.data.CurrentPath = path;
        this.data.State = (int)EnemyState.Walk;

    }
	#endregion
}
