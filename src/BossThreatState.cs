using UnityEngine;

/// <summary>
/// Hovers over the player and turns toward them, attacking once chaseTime has passed and the player
/// is free.
/// </summary>
public class BossThreatState : BaseBossState
{
	private float enterTime;
	
	public BossThreatState()
	{

	}

    protected override void OnEnter()
    {
        base.OnEnter();

		// Turned off so this Update alone controls rotation.
		autoRotate = false;
		enterTime = Time.timeSinceLevelLoad;
    }

	public override void Update()
	{
		var relativePos = bossData.target.transform.position - transform.position;

		//This line basically puts the foward point of the player on the boss. Y rotation of the source gameobject
		//CHANGES this rotation. So we can use this point to lerp towards the player's.
		var forwardPoint = Quaternion.LookRotation(relativePos, Vector3.up);
		// Keeps only the yaw toward the player, dropping pitch and roll.
		var playerDirectionInBossSpace = Quaternion.AngleAxis(forwardPoint.eulerAngles.y, Vector3.up);

		// Yaw is clamped to 90 to 200 degrees so the boss never turns past those limits.
		playerDirectionInBossSpace.eulerAngles = new Vector3(playerDirectionInBossSpace.eulerAngles.x,
		                                                     Mathf.Clamp(playerDirectionInBossSpace.eulerAngles.y, 90, 200),
		                                                     playerDirectionInBossSpace.eulerAngles.z);

		transform.rotation = Quaternion.Slerp(transform.rotation, playerDirectionInBossSpace, Time.deltaTime * 0.8f);

		// Hover point is 5 units above the player at z -1, approached by a Slerp at rate 0.8 per
		// second.
		var position = bossData.target.transform.position;
		position.y = bossData.target.transform.position.y + 5f;
		position.z = -1f;

		transform.position = Vector3.Slerp(transform.position, position, Time.deltaTime * 0.8f);

		base.Update();
		
		// Attacks only when the player is grounded and not knocked out or holding a block, so
		// the grab cannot hit mid-air or during those actions.
		if (checkTime() && playerData.Movement.isGrounded &&
			playerData.State != PlayerData.KNOCKED_OUT &&
			playerData.State != PlayerData.PUSH_PULL)
		{
			data.State = (int)EnemyState.Attack;
		}
	}

	private bool checkTime()
	{
		// True once more than chaseTime seconds have passed since this state was entered.
		return Time.timeSinceLevelLoad - enterTime > bossData.chaseTime;
	}
}
