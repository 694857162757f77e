/*
 * Drives a cockroach through five states by a numeric state id. OnSetState points currentState at
 * one of five state objects created once per controller, so each keeps its cached components and
 * flags between visits. Ids outside the five leave currentState unchanged. The states move among
 * themselves by writing data.State, e.g. Idle to Walk or Turn, Turn to Walk, Alert to Dash and
 * Dash to Turn. OnSpawn faces the start direction and begins in Idle.
 */
using UnityEngine;

[RequireComponent(typeof(CockroachMovement))]
[RequireComponent(typeof(EntityData))]
[RequireComponent(typeof(Rigidbody))]
public class CockroachController : EnemyController
{
    //Cockroach states
    //Idle
    //Walk
    //TurnAround
    //Alert
    //Dash
    private CockroachIdleState idleState = new CockroachIdleState();
	private CockroachTurnState turnState = new CockroachTurnState();
	private CockroachWalkState walkState = new CockroachWalkState();
	private CockroachAlertState alertState = new CockroachAlertState();
	private CockroachDashState dashState = new CockroachDashState();
	
	public CockroachController()
	{

	}

    public override void Start()
    {
        base.Start();
    }

	protected override void OnSpawn()
	{
		data.Movement.direction = DirectionToVector3(((CockroachMovement)data.Movement).startDirection);
		data.State = (int)EnemyState.Idle;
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
		case EnemyState.Walk:
			currentState = walkState;
			break;
		case EnemyState.Idle:
			currentState = idleState;
			break;
		case EnemyState.Turn:
			currentState = turnState;
			break;
		case EnemyState.Alert:
			currentState = alertState;
			break;
		case EnemyState.Dash:
			currentState = dashState;
			break;
		default:
			break;
		}
	}

    private Vector3 DirectionToVector3(EnemyPathFinder.Direction direction)
    {
        var result = Vector3.zero;
        
        // Only Right maps to +x; every other direction value becomes -x.
        if (direction == EnemyPathFinder.Direction.Right)
        {
            result = Vector3.right;
        }
        else
        {
            result = Vector3.left;
        }

        return result;
    }

	/// <summary>
	/// Explodes through an attached PuffExplosion, or destroys the object when there is none.
	/// </summary>
	public void OnDeathCollisionEnter(Collider trigger)
	{
		var puffExplosion = GetComponent<PuffExplosion>();

		if (puffExplosion != null)
		{
			puffExplosion.ExplodeImmediately();
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
