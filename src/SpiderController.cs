/*
 * Owns one instance of each spider state and swaps between them when the state number changes.
 * OnSetState maps each EnemyState value to its state object for the base controller to run.
 * Spawning faces the spider in its start direction and enters Wait. Each frame it disables the
 * spider once the player has left the scene. GetStateFromNode turns a path node's type into the
 * state that moves along it.
 */
using UnityEngine;
using LANROTO.PathFinding;

[RequireComponent(typeof(SpiderMovement))]
[RequireComponent(typeof(SpiderData))]
[RequireComponent(typeof(Rigidbody))]
public class SpiderController : EnemyController
{
	private SpiderData spiderData;
	private PlayerData playerData;

	private SpiderWaitState waitState = new SpiderWaitState ();
	private SpiderThreatState threatState = new SpiderThreatState ();
	private SpiderEnterState enterState = new SpiderEnterState ();
	private SpiderIdleState idleState = new SpiderIdleState();
	private SpiderLandState landState = new SpiderLandState ();
	private SpiderWalkState walkState = new SpiderWalkState();
	/// <summary>
	/// Run uses a second SpiderWalkState instance, so Run and Walk share behaviour but keep
	/// separate fields.
	/// </summary>
	private SpiderWalkState runState = new SpiderWalkState();
	private SpiderClimbState climbState = new SpiderClimbState();
	private SpiderClimbOffState climbOffState = new SpiderClimbOffState();
	private SpiderAttackState attackState = new SpiderAttackState();
	private SpiderAnticipateRetreatState anticipateRetreatState = new SpiderAnticipateRetreatState ();
	private SpiderAttackRetreatState attackRetreatState = new SpiderAttackRetreatState ();
	private SpiderDisabledState disabledState = new SpiderDisabledState ();

	public override void Start ()
	{
		base.Start ();
		data.Movement = GetComponent<Movement> ();
		spiderData = (SpiderData)data;
		// spiderTarget must already be set when Start runs, because the player data is read from
		// it here.
		playerData = spiderData.spiderTarget.GetComponent<PlayerData>();

	}

	public override void Update ()
	{
		// When the player exits the scene, the spider is disabled too. The state check keeps it
		// from setting the same state again every frame.
		if (playerData.State == PlayerData.EXIT_SCENE && spiderData.State != (int)EnemyState.Disabled) {
			spiderData.State = (int)EnemyState.Disabled;
		}
		base.Update ();
	}

	protected override void OnSpawn ()
	{
		// startDirection Right gives (1, 0, 0). Every other value gives (-1, 0, 0).
		data.Movement.direction = DirectionToVector3 (((SpiderMovement)data.Movement).startDirection);
		data.State = (int)EnemyState.Wait;
	}
	protected override void AddEventHandlers ()
	{
		base.AddEventHandlers ();
	}
	protected override void RemoveEventHandlers ()
	{
		base.RemoveEventHandlers ();
	}
	protected override void OnSetState (int state)
	{
	
		// A value not listed falls to the default and leaves currentState unchanged.
		switch (state) {
		
			case (int)EnemyState.Wait:
				currentState = waitState;
				break;
			case (int)EnemyState.Threat:
				currentState = threatState;
				break;
			case (int)EnemyState.Land:
				currentState = landState;
				break;
			case (int)EnemyState.Enter:
				currentState = enterState;
				break;
			case (int)EnemyState.Walk:
				currentState = walkState;
				break;
			case (int)EnemyState.Climb:
				currentState = climbState;
				break;
			case (int)EnemyState.ClimbOff:
				currentState = climbOffState;
				break;
			case (int)EnemyState.Run:
				currentState = runState;
				break;
			case (int)EnemyState.Idle:
				currentState = idleState;
				break;
			case (int)EnemyState.Attack:
				currentState = attackState;
				break;
			case (int)EnemyState.AnticipateRetreat:
				currentState = anticipateRetreatState;
				break;
			case (int)EnemyState.AttackRetreat:
				currentState = attackRetreatState;
				break;
			case (int)EnemyState.Disabled:
				currentState = disabledState;
				break;
			default:
				break;
		}
	}

	private Vector3 DirectionToVector3 (EnemyPathFinder.Direction direction)
	{
		Vector3 dir = Vector3.zero;
		if (direction == EnemyPathFinder.Direction.Right) {
			dir = Vector3.right;
		} else {
			dir = Vector3.left;
		}
		return dir;
	}

	/// <summary>
	/// A null node, or a node type not listed, gives Idle, as does a jump node.
	/// </summary>
	public override int GetStateFromNode (Node node,Node prev=null)
	{
		int state = (int)EnemyState.Idle;
		if (node == null) {
			// A null node only logs a message. The Idle default set above is still returned.
			Debug.Log ("Cannot find state for a null node. Defaulting to Idle.");
		}
		if (node != null) {
			switch (node.type) {
				case Node.Type.Climb:
					state = (int)EnemyState.Climb;
					break;
				case Node.Type.Fall:
					state = (int)EnemyState.ClimbOff;
					break;
				case Node.Type.Ground:
					state = (int)EnemyState.Walk;
					break;
				case Node.Type.Jump:
					state = (int)EnemyState.Idle;
					break;
			}
		}

		return state;
	}

}
