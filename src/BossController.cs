/*
 * Boss enemy controller that holds one instance of each boss state, maps EnemyState values to them
 * and starts in Wait. Start resolves the target, looking up a scene object by a fixed name when
 * none is assigned, and caches its PlayerData. Each frame it does nothing until that PlayerData
 * exists. Once the player is dead it forces Disabled before running the base update.
 */
using LANROTO.PathFinding;
using UnityEngine;

/// <summary>
/// RequireComponent adds these components when the controller is added to an object.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BossMovement))]
[RequireComponent(typeof(BossData))]
public class BossController : EnemyController
{
	public GameObject[] animations;
	private BossData bossData;
	private PlayerData playerData;

	#region States
	private BossWaitState waitState = new BossWaitState();
	private BossThreatState threatState = new BossThreatState();
	private BossEnterState enterState = new BossEnterState();
	private BossIdleState idleState = new BossIdleState();
	private BossAttackState attackState = new BossAttackState();
	private BossAttackRetreatState attackRetreatState = new BossAttackRetreatState();
	private BossDisabledState disabledState = new BossDisabledState();
	#endregion


	public override void Start()
	{
		base.Start();
		
		data.Movement = GetComponent<Movement>();
		// The cast throws unless data is a BossData.
		bossData = (BossData)data;
		
		if(bossData.target == null)
		{
			GameObject player = GameObject.Find("Figaro-G2");
			playerData = player.GetComponent<PlayerData>();
			bossData.target = player;
		}
		
		// Read from whichever target is set, so an inspector-assigned target also works.
		playerData = bossData.target.GetComponent<PlayerData>();
	}
	
	public override void Update()
	{
		if(playerData == null)
		{
			return;
		}
		
		// Once the player is dead the boss is disabled; the check stops the state from being
		// set again each frame.
		if(playerData.IsDead && bossData.State != (int)EnemyState.Disabled)
		{
			bossData.State = (int)EnemyState.Disabled;
		}
		
		base.Update();
	}

	protected override void OnSpawn()
	{
		data.State = (int)EnemyState.Wait;
	}
	
	protected override void AddEventHandlers()
	{
		base.AddEventHandlers();
	}
	
	protected override void RemoveEventHandlers()
	{
		base.RemoveEventHandlers();
	}
	
	protected override void OnSetState (int state)
	{
		switch(state)
		{
		case (int)EnemyState.Wait:
			currentState = waitState;
			break;

		case (int)EnemyState.Threat:
			currentState = threatState;
			break;
			
		case (int)EnemyState.Enter:
			currentState = enterState;
			break;
			
		case (int)EnemyState.Idle:
			currentState = idleState;
			break;
		
		case (int)EnemyState.Attack:
			currentState = attackState;
			break;
			
		case (int)EnemyState.AttackRetreat:		
			currentState = attackRetreatState;
			break;
			
		case (int)EnemyState.Disabled:
			currentState = disabledState;
			break;
		// Unmapped values keep the current state.
		default:
			break;
		}
	}
}
