/*
 * Enemy controller for the octopus that owns one object per generic state and picks among them by
 * state number. OnSpawn sets the starting facing and requests Idle. It also has a death handler
 * that explodes through PuffExplosion when one is attached.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(EntityData))]
[RequireComponent(typeof(OctopusMovement))]
public class OctopusController : EnemyController 
{
    /// <summary>
    /// These objects are reused for the controller's lifetime, so flags such as the idle state's
    /// first-turn flag carry over between entries.
    /// </summary>
    private GenericIdleState idleState = new GenericIdleState();
	private GenericTurnState turnState = new GenericTurnState();
	private GenericWalkState walkState = new GenericWalkState();
	private GenericAlertState alertState = new GenericAlertState();
	private GenericDashState dashState = new GenericDashState();

    public OctopusController() : base() {
    }
	
	public override void Start() {
		base.Start();
	}
	
	protected override void OnSpawn() {
		// The cast relies on OctopusMovement having registered itself as EntityData.Movement in
		// its Awake.
		data.Movement.direction = DirectionToVector3(((OctopusMovement)data.Movement).startDirection);
		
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
			// Numbers not listed leave currentState unchanged.
			default:
				break;
        }
	}
	
	private Vector3 DirectionToVector3(EnemyPathFinder.Direction direction) {
		Vector3 dir = Vector3.zero;
		// Anything other than Right maps to Vector3.left.
		if (direction == EnemyPathFinder.Direction.Right) {
			dir = Vector3.right;	
		}
		else {
			dir = Vector3.left;	
		}
		return dir;
	}
	
	/// <summary>
	/// A PuffExplosion on the object plays its effect and destroys the object. Without one, the
	/// object is destroyed at once.
	/// </summary>
	public void OnDeathCollisionEnter(Collider trigger) {
		var puffExplosion = GetComponent<PuffExplosion>();
		if (puffExplosion != null) {
			puffExplosion.ExplodeImmediately();
		}
		else {
			Destroy(gameObject);
		}
	}
}
