/*
 * Runs the alien's dash attack on top of the cockroach walk state, with walkSpeed held at zero. On
 * entry it saves and zeroes the speed, stops the controller's coroutines and hooks two sprite
 * callbacks. The first animation event fires a spine through the controller, and completion of the
 * clip sends the alien back to idle.
 */
using UnityEngine;
public class AlienDashState : CockroachWalkState
{
	protected float cachedSpeed;
	protected ViewFrustrum viewFrustrum;
	protected tk2dAnimatedSprite spriteAnimation;
	protected AlienController alienController;
	
	#region Overrides
	
	protected override void OnEnter ()
	{
        if (this.pathFinder == null)
        {
            this.pathFinder = this.gameObject.GetComponent<EnemyPathFinder>();
        }
		if(this.viewFrustrum == null)
		{
			this.viewFrustrum = this.gameObject.GetComponentInChildren<ViewFrustrum>();
		}
		this.alienController = (AlienController)this.controller;
		this.spriteAnimation = this.alienController.alienSpriteAnimation;
		this.viewFrustrum.enabled = false;
		this.cachedSpeed = this.movement.walkSpeed;
		// The speed is zeroed before base.OnEnter runs; OnExit puts the saved value back.
		this.movement.walkSpeed = 0;
		base.OnEnter ();

		this.controller.StopAllCoroutines();
		
		this.spriteAnimation.animationEventDelegate = HandleSpriteAnimationEvent;
		this.spriteAnimation.animationCompleteDelegate = HandleSpriteAnimationComplete;
		

	}

	void HandleSpriteAnimationEvent (tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
        Debug.Log("Firing!!");
		// Cleared first, so any later event frames in the same clip fire nothing more.
		this.spriteAnimation.animationEventDelegate = null;
		this.alienController.Fire();
	}

	void HandleSpriteAnimationComplete (tk2dAnimatedSprite sprite, int clipId)
	{
		// Cleared before the state change, so this handler cannot run again for a clip played by
		// the next state.
		this.spriteAnimation.animationCompleteDelegate = null;
        this.data.State = (int)EnemyState.Idle;
	}

	protected override void OnExit ()
	{
		this.movement.walkSpeed = this.cachedSpeed;
		base.OnExit ();
	}
	
	protected override void OnHitEnemy (GameObject gameObject)
	{
		this.data.State = (int)EnemyState.Turn;
		base.OnHitEnemy (gameObject);
	}
	#endregion
}
