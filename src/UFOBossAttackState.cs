/*
 * Starts the UFO's final attack. It marks the player BOSS_DEATH, turns on the controller's attack
 * effect and tweens the boss over 1 s to 4.5 units above the target's position at entry.
 */
using UnityEngine;

public class UFOBossAttackState : TweenedBossState
{
    GameObject player;
	ParticleEmitter effects;

	public UFOBossAttackState()
	{

	}

    protected override void OnEnter()
    {
        base.OnEnter();

		playerData.State = PlayerData.BOSS_DEATH;
		effects = ((UFOBossController)controller).attackEffect;
		effects.emit = true;
		Attack();
    }

	protected override void OnExit()
	{
		base.OnExit();
	}

	public void Attack()
	{
		Go.to(transform, 1f, new TweenConfig().position(new Vector3(bossData.target.transform.position.x,
		                                                            bossData.target.transform.position.y + 4.5f,
		                                                            0),
														false)
										.setEaseType(EaseType.ExpoInOut)
										.onComplete(ExitStateOnAnimationComplete));
	}

	protected override void CleanUp()
	{
	
	}

	protected override void SetState()
	{
		// Reached through the shared completion handler when the move ends; the effect keeps
		// emitting until the retreat state turns it off.
		data.State = (int)EnemyState.AttackRetreat;
	}
}
