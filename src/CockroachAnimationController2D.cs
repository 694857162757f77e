/*
 * Plays the sprite clip named after the new enemy state for Walk, Alert, Dash and Idle. Any other
 * state leaves the current clip playing, so clips such as Turn are started by the states
 * themselves.
 */
using UnityEngine;

public class CockroachAnimationController2D : EntityAnimationController2D
{
    public CockroachAnimationController2D()
    {

    }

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

	protected override void OnSetAnimationState(int state)
	{
		switch((EnemyState)state)
		{
			case EnemyState.Walk:
				spriteAnimation.Play("Walk");
				break;
			case EnemyState.Alert:
				spriteAnimation.Play("Alert");
				break;
			case EnemyState.Dash:
				spriteAnimation.Play("Dash");
				break;
			case EnemyState.Idle:
				spriteAnimation.Play("Idle");
				break;		}
	}
}
