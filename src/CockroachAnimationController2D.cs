using UnityEngine;

/// <summary>
/// Maps cockroach states to their sprite clips; states not listed, such as TURN, leave the clip
/// alone.
/// </summary>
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
		switch((EntityState)state)
		{
			case EntityState.MOVE:
				spriteAnimation.Play("Walk");
				break;
			case EntityState.ALERT:
				spriteAnimation.Play("Alert");
				break;
			case EntityState.DASH:
				spriteAnimation.Play("Dash");
				break;
			case EntityState.IDLE:
				spriteAnimation.Play("Idle");
				break;		}
	}
}
