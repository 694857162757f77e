/*
 * Freezes the boss once disabled: it locks the state, kills every tween still moving the
 * transform, then lifts it 10 units over one second.
 */
using UnityEngine;

public class BossDisabledState : BaseBossState
{
	public BossDisabledState()
	{

	}

    protected override void OnEnter()
    {
    	data.IsStateLocked = true;

        base.OnEnter();

		Go.killAllTweensWithTarget(transform);

		Go.to(transform, 1, new TweenConfig()
			.position(new Vector3(0, 10, 0), true)
			.setEaseType(EaseType.BackInOut));
    }

	protected override void CleanUp()
	{
	
	}
}
