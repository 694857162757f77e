/*
 * Idles the boss by setting its movement direction to its current forward each frame; entering
 * records the level time.
 */
using UnityEngine;

public class BossIdleState : BaseBossState
{
	private float startTime;
	private float duration;
	
	public BossIdleState()
	{

	}

    protected override void OnEnter()
    {
        base.OnEnter();

		startTime = Time.timeSinceLevelLoad;
    }

	public override void Update()
	{
		movement.direction = transform.forward;
	}
}
