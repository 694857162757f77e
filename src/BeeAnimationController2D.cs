/*
 * Drives the bee's 2D sprite clips from its enemy state. Turn flips the sprite to face
 * data.Movement.direction and plays the Turn clip. When that clip completes, TurnComplete clears
 * the callback and plays the clip matching the current state.
 */
using UnityEngine;

public class BeeAnimationController2D : EntityAnimationController2D
{
	protected string currentDirection;
	
	public override void Awake()
	{
		base.Awake();
	}
	
	protected override void AddEventHandlers()
	{
		base.AddEventHandlers();
	}
	
	protected override void RemoveEventHandlers()
	{
		base.RemoveEventHandlers();
	}

	public void Turn(EnemyDirection enemyDirection)
	{
		UpdateFacingDirection();
		spriteAnimation.Play("Turn");
		spriteAnimation.animationCompleteDelegate = TurnComplete;
	}

	public void Turn(EnemyDirection enemyDirection, GameObject viewRadar)
	{
		UpdateFacingDirection();

		spriteAnimation.Play("Turn");
		spriteAnimation.animationCompleteDelegate = TurnComplete;
	}

	protected void TurnComplete(tk2dAnimatedSprite sprite, int clipId)
	{
		spriteAnimation.animationCompleteDelegate = null;

		OnSetAnimationState(data.State);
	}

	public void UpdateFacingDirection()
	{
		Vector3 direction = data.Movement.direction;
		Vector3 facing = spriteAnimation.gameObject.transform.right;

		// Flips only when movement and facing disagree in x. Zero x movement leaves the sprite as
		// it is.
		if(direction.x > 0 && facing.x < 0)
		{
			spriteAnimation.gameObject.transform.rotation = Quaternion.LookRotation(Vector3.forward);
		}
		else if(direction.x < 0 && facing.x > 0)
		{
			spriteAnimation.gameObject.transform.rotation = Quaternion.LookRotation(Vector3.back);
		}
	}

	protected override void OnSetAnimationState(int state)
	{
		// States without a case, such as Attack, keep whatever clip is playing.
		switch(state)
		{
		case ((int)EnemyState.Alert):
			spriteAnimation.Play("Alert");
			break;
		case ((int)EnemyState.Patrol):
			spriteAnimation.Play("Fly");
			break;
		case ((int)EnemyState.Dash):
			spriteAnimation.Play("Attack");
			break;
		case ((int)EnemyState.ReturnToPatrol):
			spriteAnimation.Play("Fly");
			break;
		}
	}
}
