/*
 * Central player component: it gathers references at Start, maps each PlayerData state value to
 * one preallocated state object, and turns input, collisions and hits into state changes made by
 * setting data.State or playerData.State. OnSetState, overriding the base class, swaps
 * currentState for the value it is given. The death handlers record a statistic and pick a death
 * state from the hit direction, the facing and the nearby environment. GetStateFromNode turns
 * path-finding nodes into the state to enter. A tap on a grappling target enters one of the two
 * hook states, depending on inventory, or raises OnGrapplingHookTargetActivated instead.
 */
using UnityEngine;
using LANROTO;
using LANROTO.PathFinding;

[RequireComponent(typeof(EntityPathPainter))]
[RequireComponent(typeof(PlayerJump))]
[RequireComponent(typeof(PlayerMovement))]
[RequireComponent(typeof(PlayerData))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(PlayerInventory))]
[RequireComponent(typeof(PlayerFear))]
public class PlayerController : EntityController
{
	/// <summary>
	/// Raised with the touched target when a tap hits it but no hook state is entered, and with
	/// null on every finger release.
	/// </summary>
	public delegate void GrapplingHookTargetActivated(GameObject target);
	public static event GrapplingHookTargetActivated OnGrapplingHookTargetActivated;

	public PhysicMaterial 	slipperyMaterial;
	public PhysicMaterial 	baseMaterial;

	/// <summary>
	/// Each state object is created once and reused on every entry, so fields set on it, such as
	/// EnterTarget or cannonData, keep their values until overwritten.
	/// </summary>
	private CrouchState crouchState = new CrouchState();
	private FallState fallState = new FallState();
	private IdleState idleState = new IdleState();
	private JumpState jumpState = new JumpState();
	private KnockedOutState knockedOutState = new KnockedOutState();
	private RunState runState = new RunState();
	private ClimbOffState climbOffState = new ClimbOffState();
	private ClimbLowState climbLowState = new ClimbLowState();
	private ClimbHighState climbHighState = new ClimbHighState();
	private BalloonState balloonState = new BalloonState();
	private GrapplingHookState grapplingHookState = new GrapplingHookState();
	private GrapplingHookTwoState grapplingHookTwoState = new GrapplingHookTwoState();
	private SpiderDeathState spiderDeathState = new SpiderDeathState();
	private BossDeathState bossDeathState = new BossDeathState();
	private EnterSceneState enterSceneState = new EnterSceneState();
	private PushPullState pushPullState = new PushPullState();
	private CamouflageState camouflageState = new CamouflageState();
	private DeathBackwardState deathBackwardState = new DeathBackwardState();
	private DeathForwardState deathForwardState = new DeathForwardState();
	private DeathFallState deathFallState = new DeathFallState();
	private DeathRagdollState deathRagdollState = new DeathRagdollState();
	private ExitSceneState exitSceneState = new ExitSceneState();
	private PropulsionState propulsionState = new PropulsionState();
	private CannonState cannonState = new CannonState();
	private TeleportState teleportState = new TeleportState();

	private PlayerData playerData;

	private SideScrollingCamera sideScrollingCamera;
	private GameObject[] grapplingHookTargets;
	private PlayerRagdoll ragdoll;
	private PlayerAnimationController playerAnimationController;
	private PhysicMaterial cachedPhysicsMaterial;
	
	public override void Start()
	{
		// Caps the frame rate for the whole application, not just this object.
		Application.targetFrameRate = 60;

		// Get required component references
		playerData = gameObject.GetComponent<PlayerData>();
		playerData.Inventory = gameObject.GetComponent<PlayerInventory>();
		playerAnimationController = gameObject.GetComponent<PlayerAnimationController>();
		playerData.InputContextual = FindObjectOfType(typeof(LANROTOInputContextual)) as LANROTOInputContextual;

		// The input marker and the hint are each created once, from a prefab and from a Resources
		// path, and their components are stored on playerData.
		GameObject markerObj = Instantiate(playerData.handOfGod_Ref) as GameObject;
		playerData.InputMarker = markerObj.GetComponent<LANROTOInputMarker>();

		ragdoll = gameObject.GetComponent<PlayerRagdoll>();

		GameObject hint = Instantiate(Resources.Load("GUI/GameHint")) as GameObject;
		playerData.hint = hint.GetComponent<GameHint>();
		// Starts 2 units above the player and then follows his transform.
		playerData.hint.transform.position = transform.position + Vector3.up * 2.0f;
		playerData.hint.FollowObject = transform;

		// Targets are gathered once here; objects given the GrapplingHookSelector tag later are
		// not in the array the finger handler scans.
		grapplingHookTargets = GameObject.FindGameObjectsWithTag("GrapplingHookSelector");
		sideScrollingCamera = SideScrollingCamera.GetActiveCamera();

		// Add player jump node to graph
		NodeGraphData nodeGraph = FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;
		// Scenes without a NodeGraphData skip adding the jump actor.
		if(nodeGraph != null)
		{
			nodeGraph.AddJumpActor(playerData.Jump);
		}

		base.Start();
	}

	public override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		HandleCollision(collision);
	}

	public override void OnCollisionStay(Collision collision)
	{
		base.OnCollisionStay(collision);
	}

	public void Bounce()
	{
		// Jumps from where he is, as a swipe jump does, rather than from a jump node.
		playerData.Jump.isSwipeJump = true;
		data.State = PlayerData.JUMP;
	}
	
	public void ResetPhysicsMaterial()
	{
		gameObject.collider.material = baseMaterial;
	}
	
	public void ActivateSlipperyMaterial()
	{
		cachedPhysicsMaterial = gameObject.collider.material;
		gameObject.collider.material = slipperyMaterial;
	}
	
	public GameObject ActivateRagdoll()
	{
		return ragdoll.Activate();
	}

	protected override void OnSpawn()
	{
		data.State = PlayerData.ENTER_SCENE;
	}

	protected void HandleCollision(Collision collision)
	{
		// Touching an object whose root is tagged Attractable while the magnet is on switches the
		// magnet off, plays the land blend, and pushes the player with the other body's momentum
		// (velocity times mass).
		if(((PlayerData)data).IsMagnetActive && collision.transform.root.tag == "Attractable")
		{
			((PlayerData)data).IsMagnetActive = false;
			playerAnimationController.Land();
			rigidbody.AddForce(collision.rigidbody.velocity * collision.rigidbody.mass);
		}
	}

	protected override void AddEventHandlers()
	{
		base.AddEventHandlers();

		FingerGestures.OnFingerDown += HandleFingerGesturesOnFingerDown;
		FingerGestures.OnFingerUp += HandleFingerGesturesOnFingerUp;
	}
	
	protected override void RemoveEventHandlers()
	{
		base.RemoveEventHandlers();

		FingerGestures.OnFingerDown -= HandleFingerGesturesOnFingerDown;
		FingerGestures.OnFingerUp -= HandleFingerGesturesOnFingerUp;
	}

	protected override void OnSetState(int state)
	{
		// State values with no case leave currentState unchanged.
		switch(state)
		{
			case PlayerData.CROUCH: currentState = crouchState; break;
			case PlayerData.FALL: currentState = fallState; break;
			case PlayerData.IDLE: currentState = idleState; break;
			case PlayerData.JUMP: currentState = jumpState; break;
			case PlayerData.KNOCKED_OUT: currentState = knockedOutState; break;
			case PlayerData.RUN: currentState = runState; break;
			case PlayerData.CLIMB_OFF: currentState = climbOffState; break;
			case PlayerData.CLIMB_LOW: currentState = climbLowState; break;
			case PlayerData.CLIMB_HIGH: currentState = climbHighState; break;
			case PlayerData.BALLOON: currentState = balloonState; break;
			case PlayerData.GRAPPLING_HOOK: currentState = grapplingHookState; break;
			case PlayerData.GRAPPLING_HOOK_TWO: currentState = grapplingHookTwoState; break;
			case PlayerData.BOSS_DEATH: currentState = bossDeathState; break;
			case PlayerData.SPIDER_DEATH: currentState = spiderDeathState; break;
			case PlayerData.ENTER_SCENE: currentState = enterSceneState; break;
			case PlayerData.PUSH_PULL: currentState = pushPullState; break;
			case PlayerData.CAMOUFLAGE: currentState = camouflageState; break;
			case PlayerData.DEATH_FORWARD: currentState = deathForwardState; break;
			case PlayerData.DEATH_BACKWARD: currentState = deathBackwardState; break;
			case PlayerData.DEATH_FALL: currentState = deathFallState; break;
			case PlayerData.DEATH_RAGDOLL: currentState = deathRagdollState; break;
			case PlayerData.EXIT_SCENE: currentState = exitSceneState; break;
			case PlayerData.PROPULSION: currentState = propulsionState; break;
			case PlayerData.CANNON: currentState = cannonState; break;
			case PlayerData.TELEPORT: currentState = teleportState; break;
		}
	}

	public void OnElevatorBegin(GameObject elevator)
	{
		data.movingPlatform = elevator;
		data.State = PlayerData.IDLE;
	}

	public void OnElevatorComplete()
	{
		// Multiplying by zero clears all velocity before the platform is released and running
		// resumes.
		rigidbody.velocity *= 0.0f;
		data.movingPlatform = null;
		data.State = PlayerData.RUN;
	}

	public override void OnDeathTriggerEnter(Collider trigger)
	{
		// A trigger sends this on every step the player stays inside; the death is recorded, and the
		// state set, only while he is not dead yet.
		if(!playerData.IsDead)
		{
			GameData.Instance.Statistics.OnDeath(DeathVO.Create(BaseStatisticVO.Item.FallDeathTrigger, Application.loadedLevel, transform.position, Time.timeSinceLevelLoad, data.State));
			Debug.LogWarning("Player fell to his death.");
			playerData.State = PlayerData.DEATH_FALL;
		}
	}

	public override void OnHitByObject(Collider hitObject, string type)
	{
		base.OnHitByObject(hitObject, type);

		// Any type other than Stomper is recorded as Item.None.
		BaseStatisticVO.Item itemType = BaseStatisticVO.Item.None;

		// Find out the type of item that killed the player
		switch(type)
		{
			case "Stomper":
				itemType = BaseStatisticVO.Item.Stomper;
				break;
		}

		// The death is recorded on every call; the state is set only if it is not already
		// DEATH_BACKWARD.
		GameData.Instance.Statistics.OnDeath(DeathVO.Create(itemType, Application.loadedLevel, transform.position, Time.timeSinceLevelLoad, data.State));

		if(playerData.State != PlayerData.DEATH_BACKWARD)
		{
			Debug.LogWarning("Player got stomped.");
			playerData.State = PlayerData.DEATH_BACKWARD;
		}
	}

	public void OnHitByEnemy(EntityData data)
	{
		// Dead or state-locked players return before any statistic is recorded.
		if(playerData.IsDead)
		{
			Debug.LogWarning("Player hit by enemy, but is dead.");
			return;
		}
		
		if(playerData.IsStateLocked)
		{
			Debug.LogWarning("Player hit by enemy, but is state locked. Current state: " + (data != null ? (object)data.reflectedState : null));
			return;
		}

		BaseStatisticVO.Item itemType = BaseStatisticVO.Item.None;

		if(data != null)
		{
			itemType = data.itemType;
		}

		if(itemType == BaseStatisticVO.Item.None)
		{
			Debug.LogWarning("Player hit by enemy, but either entity data is null or item type is set to none. Cause of death is set to none.");
		}

		// The parameter data belongs to the enemy, so this.data reaches the player's own data for
		// the state at death.
		GameData.Instance.Statistics.OnDeath(DeathVO.Create(itemType, Application.loadedLevel, transform.position, Time.timeSinceLevelLoad, this.data.State));

		
		if(data == null)
		{
			Debug.LogWarning("Player hit by enemy but no enemy data was sent. Telling player to ragdoll.");
			playerData.State = PlayerData.DEATH_RAGDOLL;
		}
		else
		{
			// Determine how the player should die
			Transform enemy = data.gameObject.transform;
			
			// An airborne player ragdolls; only a grounded one goes through the directional checks
			// in SetDeathState.
			if(!playerData.Movement.isGrounded)
			{
				// Player hit the enemy while in the air
				playerData.State = PlayerData.DEATH_RAGDOLL;
			}
			else
			{
				// Player hit by a grounded enemy.
				int hitDirection = (enemy.position.x >= transform.position.x) ? -1 : 1;
				// hitDirection is -1 when the enemy is at or right of the player, so he is thrown
				// left, and 1 when it is to the left; facingDirection counts x = 0 as facing
				// right.
				int facingDirection = (playerData.Movement.direction.x >= 0.0f) ? 1 : -1;
				
				SetDeathState(hitDirection, facingDirection);
			}
		}
	}

	/// <summary>
	/// A wall within 1.4 units on the hit side, or no floor 1.2 units out on that side, gives a
	/// ragdoll; otherwise the player falls forward or backward.
	/// </summary>
	private void SetDeathState(int hitDirection, int facingDirection)
	{
		// Ray cast in the direction that the player will enter the death state
		Vector3 origin = transform.position + (Vector3.up * 0.25f);
		Vector3 direction = (hitDirection == -1) ? Vector3.left : Vector3.right;
		
		// Only colliders on the Environment layer count for both casts.
		int raycastLayerMask = 1 << CollisionLayer.Environment;
		
		// If the ray hits an object within bounds, player died indirectly.
		if(Physics.Raycast(origin, direction, 1.4f, raycastLayerMask))
		{
			playerData.State = PlayerData.DEATH_RAGDOLL;
		}
		else
		{
			// Casts 0.5 units down from a point 1.2 units out on the hit side, 0.25 above the
			// player's position, to test for floor there.
			origin += direction * 1.2f;
			direction = Vector3.down;
			
			if(Physics.Raycast(origin, direction, 0.5f, raycastLayerMask))
			{
				// Equal hit and facing directions give a forward fall and unequal ones a backward
				// fall. For example, an enemy on the right gives hitDirection -1: facing left (-1)
				// gives DEATH_FORWARD, facing right (1) gives DEATH_BACKWARD.
				int accidentD = (hitDirection == -1 && facingDirection == -1) || (hitDirection == 1 && facingDirection == 1) ? 1 : -1;
				playerData.State = (accidentD == 1) ? PlayerData.DEATH_FORWARD : PlayerData.DEATH_BACKWARD;
			}
			else
			{
				playerData.State = PlayerData.DEATH_RAGDOLL;
			}
		}
	}

	public override int GetStateFromNode(Node node, Node prev = null)
	{
		// Null nodes, and node types without a case, stay at IDLE.
		int state = PlayerData.IDLE;

		if(node == null)
		{
			Debug.Log("Cannot find state for a null node. Defaulting to Idle.");
		}

		if(node != null)
		{
			switch(node.type)
			{
				case Node.Type.Climb:
					state = GetClimbState(node as ClimbNode);
					break;

				case Node.Type.Fall:
					state = PlayerData.CLIMB_OFF;
					break;

				case Node.Type.Ground:
					state = PlayerData.RUN;
					break;

				case Node.Type.Jump:
					state = PlayerData.JUMP;
					break;

				case Node.Type.Interactive:
					state = GetInteractiveState(node as InteractiveNode);
					break;
			}
		}

		return state;
	}

	protected int GetClimbState(ClimbNode node)
	{
		// A climb height of exactly 1.0 still counts as low; 1.01 is high.
		return (node.climbHeight <= 1.0f) ? PlayerData.CLIMB_LOW : PlayerData.CLIMB_HIGH;
	}

	protected int GetInteractiveState(InteractiveNode node)
	{
		int state = PlayerData.IDLE;

		switch(node.subType)
		{
			case InteractiveNode.Type.PushPull:
				state = PlayerData.PUSH_PULL;
				break;
			case InteractiveNode.Type.Exit:
				// Without the key, an Exit node leaves the state at IDLE.
				if(playerData.IsKeyCollected)
				{
					state = PlayerData.EXIT_SCENE;
				}
				break;
			case InteractiveNode.Type.Cannon:
				// The cannon data is stored on the shared cannon state before CANNON is returned,
				// so it is already in place when that state is entered.
				cannonState.cannonData = node.item.GetComponent<CannonData>();
				state = PlayerData.CANNON;
				break;
		}

		return state;
	}

	/// <summary>
	/// True when the player is inside the selector's bounds or within 1.5 units of its centre; 2
	/// units from the centre and outside the bounds gives false.
	/// </summary>
	protected bool IsCloseToDoor(InteractiveNode node)
	{
		Collider selector = node.item.FindSelector().collider;
		
		if(!selector.bounds.Contains(transform.position))
		{
			if(Vector3.Distance(transform.position, selector.bounds.center) > 1.5f)
			{
				return false;
			}
		}	
		
		return true;
	}

	private void HandleFingerGesturesOnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		// Taps are ignored while the state is locked.
		if(playerData.IsStateLocked)
		{
			return;
		}
		
		// Check to see if player is trying to use grapple hook
		for(int i = 0; i < grapplingHookTargets.Length; i++)
		{
			GameObject grappleHookTarget = grapplingHookTargets[i];
			
			if(grappleHookTarget.IsTouchTarget(fingerPos, sideScrollingCamera.camera))
			{
				// The first hook is tried before the second. An item's state is entered only if
				// the player is not already in it, and the target is stored on the state before
				// the state is set.
				if(playerData.State != PlayerData.GRAPPLING_HOOK && playerData.Inventory.Items.Contains(Parcel.Type.GrapplingHook))
				{
					grapplingHookState.EnterTarget = grappleHookTarget;
					playerData.State = PlayerData.GRAPPLING_HOOK;
				}
				else if(playerData.State != PlayerData.GRAPPLING_HOOK_TWO && playerData.Inventory.Items.Contains(Parcel.Type.GrapplingHookTwo))
				{
					grapplingHookTwoState.EnterTarget = grappleHookTarget;
					playerData.State = PlayerData.GRAPPLING_HOOK_TWO;
				}
				else if(OnGrapplingHookTargetActivated != null)
				{
					OnGrapplingHookTargetActivated(grappleHookTarget);
				}
				// Stops at the first touched target, so overlapping targets trigger at most one
				// action.
				break;
			}
		}
	}

	private void HandleFingerGesturesOnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if(OnGrapplingHookTargetActivated != null)
		{
			// Every finger release sends null, whichever finger it was and whether or not a target
			// was touched.
			OnGrapplingHookTargetActivated(null);
		}
	}
}
