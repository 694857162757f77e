/*
 * Enemy controller for the cymbal monkey that owns one object per generic state and picks among
 * them by state number. OnSpawn sets the starting facing from the movement component and requests
 * Idle, and OnSetState assigns currentState to the matching state object.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(EntityData))]
[RequireComponent(typeof(CymbalMonkeyMovement))]
public class CymbalMonkeyController : EnemyController 
{
    /// <summary>
    /// These objects live as long as the controller and are reused on every switch, so their cached
    /// lookups and flags persist. For example, the idle state's first-turn flag is not reset.
    /// </summary>
    private GenericIdleState idleState = new GenericIdleState();
	private GenericTurnState turnState = new GenericTurnState();
	private GenericWalkState walkState = new GenericWalkState();
	private GenericAlertState alertState = new GenericAlertState();
	private GenericDashState dashState = new GenericDashState();

    public CymbalMonkeyController() : base() {
    }
	
	public override void Start() {
		base.Start();
	}
	
	protected override void OnSpawn() {
		// The cast relies on EntityData.Movement holding a CymbalMonkeyMovement or a subclass,
		// which that component's Awake registers.
		data.Movement.direction = DirectionToVector3(((CymbalMonkeyMovement)data.Movement).startDirection);
		
		data.State = (int)EnemyState.Idle;
	}
	
	protected override void AddEventHandlers() {
		base.AddEventHandlers();
	}

	protected override void RemoveEventHandlers() {
		base.RemoveEventHandlers();
	}
	
	protected override void OnSetState(int state) {
        switch (state)
        {
			case (int)EnemyState.Walk:
				currentState = walkState;
				break;
			case (int)EnemyState.Idle:
                currentState = idleState;
                break;
			case (int)EnemyState.Turn:
                currentState = turnState;
				break;
			case (int)EnemyState.Alert:
			    currentState = alertState;
				break;
			case (int)EnemyState.Run:
			    currentState = dashState;
				break;
			// Any number not listed leaves currentState as it was.
			default:
				break;
        }
	}
	
	/// <summary>
	/// Only Right gives Vector3.right; Left, the other enum value, gives Vector3.left.
	/// </summary>
	private Vector3 DirectionToVector3(EnemyPathFinder.Direction direction) {
		Vector3 dir = Vector3.zero;
		if (direction == EnemyPathFinder.Direction.Right) {
			dir = Vector3.right;	
		}
		else {
			dir = Vector3.left;	
		}
		return dir;
	}
}
