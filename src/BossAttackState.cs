/*
 * Starts the boss's final attack. On entry it puts the player in BOSS_DEATH and tweens the boss
 * over 1 s to a fixed world point 3.5 units above the target, read once at entry with z set to 0.
 */
using UnityEngine;

public class BossAttackState : TweenedBossState
{
    GameObject player;

	public BossAttackState()
	{

	}

    protected override void OnEnter()
    {
        base.OnEnter();

		playerData.State = PlayerData.BOSS_DEATH;
		Attack();
    }

	protected override void OnExit()
	{
		base.OnExit();
	}

	public void Attack()
	{
		Go.to(transform, 1f, new TweenConfig().position(new Vector3(bossData.target.transform.position.x,
		                                                            bossData.target.transform.position.y + 3.5f,
		                                                            0),
														false)
										.setEaseType(EaseType.ExpoInOut)
										.onComplete(ExitStateOnAnimationComplete));
	}

	protected override void CleanUp()
	{
	
	}

	/// <summary>
	/// Called by the shared completion handler when the move finishes, handing over to the retreat
	/// state.
	/// </summary>
	protected override void SetState()
	{
		data.State = (int)EnemyState.AttackRetreat;
	}
}
