/*
 * Hovers the UFO toward a point 5 units above the target at z -1, moving a deltaTime times 0.8
 * fraction of the way each frame. It switches to Attack once chaseTime has passed and the player
 * is grounded and neither knocked out nor pushing or pulling.
 */
using UnityEngine;

public class UFOBossThreatState : BaseBossState
{
	private float enterTime;
	
	public UFOBossThreatState()
	{

	}

    protected override void OnEnter()
    {
        base.OnEnter();

    	autoRotate = false;
    	enterTime = Time.timeSinceLevelLoad;
    }

	public override void Update()
	{
		var position = bossData.target.transform.position;
		position.y = bossData.target.transform.position.y + 5f;
		position.z = -1f;

		transform.position = Vector3.Slerp(transform.position, position, Time.deltaTime * 0.8f);

		base.Update();
		
		if (checkTime() && playerData.Movement.isGrounded &&
			playerData.State != PlayerData.KNOCKED_OUT &&
			playerData.State != PlayerData.PUSH_PULL)
		{
			Debug.Log("State: " + (PlayerState)playerData.State);
			data.State = (int)EnemyState.Attack;
		}
	}

	private bool checkTime()
	{
		// The comparison is strictly greater: with chaseTime 3 and entry at 10 s, attack is
		// possible from just after 13 s.
		return Time.timeSinceLevelLoad - enterTime > bossData.chaseTime;
	}
}
