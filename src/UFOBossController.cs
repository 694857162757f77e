/*
 * Runs the UFO boss as a state machine keyed by enemy state ids. When no target is assigned, Start
 * finds one by scene object name and caches its PlayerData; until that is set, Update does
 * nothing. Each frame, a dead player forces Disabled before the base update runs. The boss spawns
 * in Wait, whose timer leads to Threat, then Attack and AttackRetreat as each state writes the
 * next id; ids not in the switch keep the current state.
 */
using UnityEngine;

/// <summary>
/// UFO boss: shares the generic boss states and swaps in its own threat, attack and retreat.
/// </summary>
[RequireComponent(typeof(BossMovement))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BossData))]
public class UFOBossController : EnemyController
{
    public GameObject[] animations;
    public ParticleEmitter attackEffect;

	private BossData bossData;
	private PlayerData playerData;

    private BossWaitState waitState = new BossWaitState();
    private UFOBossThreatState threatState = new UFOBossThreatState();
	private BossEnterState enterState = new BossEnterState();
	private BossIdleState idleState = new BossIdleState();
	private UFOBossAttackState attackState = new UFOBossAttackState();
	private UFOBossAttackRetreatState attackRetreatState = new UFOBossAttackRetreatState();
	private BossDisabledState disabledState = new BossDisabledState();

	public UFOBossController()
	{
	
	}

	public override void Start()
	{
		base.Start();
		data.Movement = GetComponent<Movement>();

		// The cast needs data to be a BossData; the RequireComponent attribute adds one to this
		// object.
		bossData = (BossData)data;

		if (bossData.target == null)
		{
			var target = GameObject.Find("Figaro-G3");
			playerData = target.GetComponent<PlayerData>();
			bossData.target = target;
		}

		playerData = bossData.target.GetComponent<PlayerData>();
	}

    public override void Update()
    {
        if (playerData == null) return;

        //Ignore this object if the player died
        if (playerData.IsDead && bossData.State != (int)EnemyState.Disabled)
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

	protected override void OnSetState(int state)
	{
		switch ((EnemyState)state)
		{
			case EnemyState.Wait:
				currentState = waitState;
				break;
			case EnemyState.Threat:
				currentState = threatState;
				break;
			case EnemyState.Enter:
				currentState = enterState;
				break;
			case EnemyState.Idle:
				currentState = idleState;
				break;
			case EnemyState.Attack:
				currentState = attackState;
				break;
			case EnemyState.AttackRetreat:
				currentState = attackRetreatState;
				break;
			case EnemyState.Disabled:
				currentState = disabledState;
				break;
			default:
				break;
		}
	}
}
