using System;
using UnityEngine;
using LANROTO.PathFinding;

/// <summary>
/// Base of the player's states. It holds the player's own components, and in a controllable state
/// it turns a tap into a path to follow and a swipe into a jump.
/// </summary>
public abstract class BasePlayerState : BaseEntityState {

	protected new PlayerData data;
	protected new PlayerController controller;
	protected EntityPathPainter pathFinder;
	protected ScrollingCameraTargetAttributes scrollingCameraTargetAttributes;
	protected bool isStateControllable;

	/// <summary>
	/// The typed references are taken on every entry, like the base ones. On an entity that is not
	/// the player (the spider walks with SpiderWalkState) they stay null.
	/// </summary>
	public override void Enter (EntityData data)
	{
		this.data = data as PlayerData;
		this.controller = data.gameObject.GetComponent<PlayerController>();
		this.pathFinder = data.gameObject.GetComponent<EntityPathPainter>();
		base.Enter(data);
	}

	protected override void OnEnter()
	{
		autoRotate = true;
	}

	/// <summary>
	/// A controllable state that has lost the ground drops into falling; otherwise the player rides
	/// the moving platform it stands on.
	/// </summary>
	public override void FixedUpdate()
	{
		CheckForGroundedness();

		if (isStateControllable && !movement.isGrounded)
		{
			data.State = PlayerData.FALL;
			return;
		}

		ApplyMovingPlatformSupport();
	}

	/// <summary>
	/// A node counts as reached within tolerance on x, or once the player has passed it in the
	/// direction of travel.
	/// </summary>
	protected bool ReachedNode(Node node, float tolerance)
	{
		float distance = node.position3.x - transform.position.x;
		return Mathf.Abs(distance) <= tolerance || distance * movement.direction.x < 0f;
	}

	/// <summary>
	/// Changes the velocity toward the movement direction at targetSpeed, by at most
	/// maxVelocityChange on x and z in one step; y is left to gravity.
	/// </summary>
	protected void Move(float targetSpeed, float maxVelocityChange)
	{
		Vector3 targetVelocity = movement.direction * targetSpeed;
		Vector3 velocityChange = targetVelocity - rigidbody.velocity;
		velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
		velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
		velocityChange.y = 0;

		rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);

		movement.velocity = rigidbody.velocity;
	}

	/// <summary>
	/// Copies the found nodes into the player's own path, the one EntityData and the painter share.
	/// </summary>
	protected void SetPath(Path path)
	{
		this.path.SetNodes(path.Nodes);
		OnSetPath();
	}

	/// <summary>
	/// Follows a new path from its first node.
	/// </summary>
	protected virtual void OnSetPath()
	{
		data.State = GetStateFromNode(path.CurrentNode);
	}

	protected override void OnFingerTap(int fingerIndex, Vector2 position)
	{
		if (!isStateControllable)
		{
			return;
		}

		OnFingerRelease(fingerIndex, position);
	}

	/// <summary>
	/// A tap on an interactive object paths to its node, a tap on another object's selector is left
	/// to that object, and any other tap paths to the ground under it. The locked exit is
	/// remembered until the key is collected.
	/// </summary>
	protected virtual void OnFingerRelease(int fingerIndex, Vector2 fingerPos)
	{
		Color pointerColor = Color.green;
		Path p = null;

		InteractiveSelector selector = FindInteractiveSelector(fingerPos);
		GameObject obj = FindSelectorAtPoint(fingerPos);

		if (selector != null)
		{
			if (selector.Node.subType == InteractiveNode.Type.Exit && !data.IsKeyCollected)
			{
				data.tappedOnDoorButNeededKey = selector.Node;
				data.hint.Show(GameHint.Type.NeedKey);
			}
			else
			{
				p = pathFinder.FindPathToInteractiveNode(selector.Node);
			}
		}
		else if (obj != null && obj.transform.root.gameObject != gameObject)
		{
			return;
		}
		else
		{
			p = pathFinder.FindPathToScreenPoint(fingerPos, data.ignoredCollision);
		}

		if (p != null)
		{
			SetPath(p);
		}
		else
		{
			pointerColor = Color.red;
			Shrug();
		}

		data.InputMarker.Show(fingerPos, pointerColor);
	}

	/// <summary>
	/// On the ground, a swipe left or right climbs a wall beside the player when there is one and
	/// otherwise jumps that way; a swipe up jumps straight up.
	/// </summary>
	protected override void OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
	{
		if (!isStateControllable || !movement.isGrounded || !data.Jump.canJump)
		{
			return;
		}

		PlayerJump jump = data.Jump;

		switch (direction)
		{
			case FingerGestures.SwipeDirection.Left:
			case FingerGestures.SwipeDirection.Right:
				if (pathFinder.CanClimbOnJump(direction))
				{
					OnSetPath();
					return;
				}
				movement.direction = (direction == FingerGestures.SwipeDirection.Left) ? Vector3.left : Vector3.right;
				break;
			case FingerGestures.SwipeDirection.Up:
				jump.isJumpUp = true;
				break;
			default:
				return;
		}

		jump.isSwipeJump = true;
		path.RemoveAllNodes();
		data.State = PlayerData.JUMP;
	}

	/// <summary>
	/// Landing on an enemy from above tells it the player hit it (a stomped spine falls and bounces
	/// him off).
	/// </summary>
	protected override void OnHitEnemy(GameObject gameObject)
	{
		IEnemy enemy = gameObject.GetComponent<IEnemy>();
		if (enemy != null)
		{
			enemy.OnHitByPlayer(controller);
		}
	}

	protected InteractiveSelector FindInteractiveSelector(Vector2 fingerPos)
	{
		GameObject obj = FindSelectorAtPoint(fingerPos);
		return (obj != null) ? obj.GetComponent<InteractiveSelector>() : null;
	}

	/// <summary>
	/// The nearest object on the Selector layer under the finger, or null.
	/// </summary>
	protected GameObject FindSelectorAtPoint(Vector2 fingerPos)
	{
		Ray ray = SideScrollingCamera.GetActiveCamera().camera.ScreenPointToRay(fingerPos);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Selector")))
		{
			return hit.collider.gameObject;
		}

		return null;
	}

	/// <summary>
	/// Whether the player stands in the trigger of a context object (such as a block to push); its
	/// node is handed out.
	/// </summary>
	protected bool IsContextObject(out InteractiveNode objectNode)
	{
		objectNode = null;

		foreach (ContextObjectTrigger trigger in data.ContextObjectTriggers)
		{
			if (trigger.collider != null && trigger.collider.bounds.Intersects(gameObject.collider.bounds))
			{
				objectNode = trigger.Node;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// A fall ends what the state was following, so the player lands with nothing left to do.
	/// </summary>
	protected void HandleFall()
	{
		path.RemoveAllNodes();
	}

	protected void Shrug()
	{
		gameObject.SendMessage("Shrug", SendMessageOptions.DontRequireReceiver);
	}

	protected static void Destroy(UnityEngine.Object obj) { UnityEngine.Object.Destroy(obj); }
	protected static UnityEngine.Object FindObjectOfType(Type type) { return UnityEngine.Object.FindObjectOfType(type); }
}
