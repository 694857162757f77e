/*
 * Base for entity states. Enter binds the state to an EntityData, caching its object, controller,
 * transform, rigidbody, movement and path, subscribes to the static FingerGestures events and
 * calls OnEnter. Exit and Destroy unsubscribe and call OnExit or OnDestroy. Collision callbacks
 * update the movement's Contacts, route hits to virtual hooks by axis and tag, and refresh
 * groundedness. Update also refreshes groundedness before easing rotation toward the movement
 * direction.
 */
using UnityEngine;
using LANROTO.PathFinding;

public abstract class BaseEntityState : IEntityState {
	
	protected bool autoRotate = true;	
	/// <summary>
	/// Set by Enter and cleared by Exit and Destroy.
	/// </summary>
	private bool entered = false;
	protected EntityController controller;
	protected Contacts contacts;
	protected GameObject movingPlatform;
	public Movement movement;
	protected EntityData data;
	protected GameObject gameObject;
	protected Transform transform;
	protected Rigidbody rigidbody;
	protected SideScrollingCamera sideScrollingCamera;
	protected Path path;
	
	#region Properties

	public bool Entered
	{
		get{ return this.entered; }
	}
	
	#endregion
	
	#region IEntityState Methods
	
	/// <summary>
	/// All fields are cached before OnEnter, so subclasses can rely on them there.
	/// </summary>
	public virtual void Enter (EntityData data)
	{
		this.entered = true;
		
		this.data = data;
		this.gameObject = data.gameObject;
		this.controller = this.gameObject.GetComponent<EntityController>();
		this.transform = this.gameObject.transform;
		this.rigidbody = gameObject.rigidbody;
		this.movement = data.Movement;
		this.path = data.CurrentPath;
		// Each Enter needs a matching Exit or Destroy, since every += adds another subscription to
		// the same static events.
		this.AddFingerGestureHandlers ();
		this.OnEnter ();
	}
	
    public virtual void Update ()
	{
		this.CheckForGroundedness();
		
		// The threshold skips a near-zero direction, which has no heading for LookRotation. Each
		// frame the rotation moves a fraction deltaTime × rotationSmoothing of the way, for
		// example 0.016 × 10 = 0.16.
		if(this.autoRotate && this.movement.direction.sqrMagnitude > 0.01f)
		{			
			transform.rotation = Quaternion.Slerp(
			transform.rotation, 
			Quaternion.LookRotation(this.movement.direction), 
			Time.deltaTime*this.movement.rotationSmoothing);
		}
	}
	
	public virtual void FixedUpdate() {}

	public virtual void LateUpdate() {}
	
	public void Exit ()
	{
		this.entered = false;
		this.RemoveFingerGestureHandlers();
		this.OnExit();
	}
	
	public void Destroy ()
	{
		this.entered = false;
		this.RemoveFingerGestureHandlers();
		this.OnDestroy ();
	}

	#endregion
	
	// Events
	
	#region Collisions
	
	public virtual void OnCollisionEnter (Collision collision)
	{
		if(this.movement == null)
		{
			Debug.LogWarning("Something strange just happened. There is no Movement component on the player.");
			return;
		}
		
		Contacts contacts = this.movement.contacts;
		contacts.Update(collision, CollisionPhase.Enter);
		
		// A collision can count on both axes, and then both hooks run.
		if(contacts.CollisionOnAxis(collision, Contacts.Axis.x))
		{
			this.OnCollisionEnterHorizontal(collision);
		}
		
		if(contacts.CollisionOnAxis(collision, Contacts.Axis.y))
		{
			this.OnCollisionEnterVertical(collision);
		}

		this.CheckForGroundedness();
	}
	
	public virtual void OnCollisionStay (Collision collision)
	{
		if(this.movement == null)
		{
			Debug.LogWarning("Something strange just happened. There is no Movement component on the player.");
			return;
		}
		
		// Stay routes through the same Enter hooks, so the horizontal and vertical handlers run on
		// every physics step while contact lasts.
		this.contacts = this.movement.contacts;
		this.contacts.Update(collision, CollisionPhase.Stay);

		if(this.contacts.CollisionOnAxis(collision, Contacts.Axis.x))
		{
			OnCollisionEnterHorizontal(collision);
		}
		
		if(this.contacts.CollisionOnAxis(collision, Contacts.Axis.y))
		{
			OnCollisionEnterVertical(collision);
		}

		this.CheckForGroundedness();
	}
	
	public virtual void OnCollisionExit(Collision collision)
	{
		if(this.movement == null)
		{
			Debug.LogWarning("Something strange just happened. There is no Movement component on the player.");
			return;
		}
		
		this.contacts = this.movement.contacts;
		this.contacts.Update(collision, CollisionPhase.Exit);

		this.CheckForGroundedness();
	}
	
	#endregion
	
	#region FingerGesture Events
	
	protected virtual void AddFingerGestureHandlers()
	{
		FingerGestures.OnDragBegin += this.OnDragBegin;
		FingerGestures.OnDragEnd += this.OnDragEnd;
		FingerGestures.OnDragMove += this.OnDragMove;
		FingerGestures.OnFingerSwipe += this.OnFingerSwipe;
		FingerGestures.OnFingerTap += this.OnFingerTap;
		FingerGestures.OnFingerDown += this.OnFingerDown;
		FingerGestures.OnFingerUp += this.OnFingerUp;
		FingerGestures.OnFingerStationary += this.OnFingerStationary;
		FingerGestures.OnTwoFingerDragMove += this.OnTwoFingerDragMove;
	}
	
	protected virtual void RemoveFingerGestureHandlers()
	{
		FingerGestures.OnDragBegin -= this.OnDragBegin;
		FingerGestures.OnDragEnd -= this.OnDragEnd;
		FingerGestures.OnDragMove -= this.OnDragMove;
		FingerGestures.OnFingerSwipe -= this.OnFingerSwipe;
		FingerGestures.OnFingerTap -= this.OnFingerTap;
		FingerGestures.OnFingerDown -= this.OnFingerDown;
		FingerGestures.OnFingerUp -= this.OnFingerUp;
		FingerGestures.OnFingerStationary -= this.OnFingerStationary;
		FingerGestures.OnTwoFingerDragMove -= this.OnTwoFingerDragMove;
	}
	
	/// <returns>The speed smoothing.</returns>
	protected virtual float GetSpeedSmoothing()
	{
		return this.movement.speedSmoothing;
	}
	
	protected void ApplyMovingPlatformSupport()
	{
		this.movingPlatform = this.data.movingPlatform;
		// The platform's velocity replaces the rigidbody's own velocity outright.
		if (this.movingPlatform && this.movingPlatform.rigidbody)
		{
			this.rigidbody.velocity = this.movingPlatform.rigidbody.velocity;
		}
	}

	protected virtual void CheckForGroundedness()
	{
		// Movement and contacts are re-read from data on every call, so a Movement replaced on the
		// EntityData is picked up.
		this.movement = data.Movement;
		this.contacts = this.movement.contacts;
		this.contacts.Cleanup();
		
		// Grace period: after the bottom contact is lost, the entity counts as grounded until
		// leftGroundTolerance seconds pass. With a tolerance of 0.1, leaving at t = 5.00 keeps
		// isGrounded true through 5.10.
		bool notGrounded = !this.contacts.CollisionOnSide(Contacts.Side.Bottom);
		
		if(notGrounded)
		{
			// A value of -1 marks "on ground"; the first ungrounded call stamps the time.
			if (this.movement.lastLeftGround == -1f) 
			{
				this.movement.lastLeftGround = Time.realtimeSinceStartup;
			}
			if(Time.realtimeSinceStartup - this.movement.lastLeftGround > this.movement.leftGroundTolerance)
			{
                this.movement.isGrounded = false;
            }
			else
			{
                this.movement.isGrounded = true;
			}
			
		}
		else
		{
			this.movement.lastLeftGround = -1f;
			this.movement.isGrounded = true;
		}
		
		if(this.movement.isGrounded)
		{
			this.movement.lastGrounded = Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// The path comes from data.CurrentPath at Enter, so a state calling this needs a path set
	/// before it was entered. State is only written when it differs, and at the end of the path the
	/// nodes are cleared and control goes to the controller's idle state.
	/// </summary>
	protected virtual void ChangeState()
	{
		if(this.path.CanIncrement)
		{
			this.path.Increment();
			Node node = this.path.CurrentNode;
			
			int state = this.GetStateFromNode(node, this.path.PreviousNode);
			
			if(state != this.data.State)
			{
				this.data.State = state;
			}
		}
		else
		{
			this.path.RemoveAllNodes();
			this.data.State = this.controller.GetIdleState();
		}

	}

	#endregion
	
	#region Finger Gestures

	protected virtual void OnEnter() {}

	protected virtual void OnExit() {}
	
	protected virtual void OnDestroy() {}
	
	protected virtual void OnDragBegin(Vector2 fingerPos, Vector2 startPos) {}
	
	protected virtual void OnDragMove(Vector2 fingerPos, Vector2 dragDelta) {}
	
	protected virtual void OnDragEnd(Vector2 fingerPos) {}
	
	protected virtual void OnFingerDown(int fingerIndex, Vector2 fingerPos) {}
	
	protected virtual void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeld) {}
	
	protected virtual void OnFingerStationary(int fingerIndex, Vector2 fingerPos, float elapsedTime) {}
	
	protected virtual void OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
	{}
	
	protected virtual void OnFingerTap (int fingerIndex, Vector2 position)
	{
		
	}
	
	protected void OnTwoFingerDragMove (Vector2 fingerPos, Vector2 dragDelta)
	{
		
	}
	
	protected virtual void OnCollisionEnterHorizontal(Collision collision)
	{
		switch(collision.gameObject.tag)
		{
			// Push is treated like Environment; other tags are ignored.
			case "Environment":
				OnHitEnvironment();
				break;
			case "Push":
				OnHitEnvironment();
				break;
			case "Enemy":
    			OnHitByEnemy(collision.gameObject);
				break;
		}
	}
	
	protected virtual void OnCollisionEnterVertical(Collision collision)
	{
		this.contacts = this.movement.contacts;
		
		switch(collision.gameObject.tag)
		{
			case "Enemy":
				// A vertical enemy contact on the bottom side means this entity landed on the
				// enemy; any other side means it was hit.
				if(this.contacts.CollisionOnSide(collision, Contacts.Side.Bottom))
				{
					this.OnHitEnemy(collision.gameObject);
				}
				else
				{
					this.OnHitByEnemy(collision.gameObject);
				}
				break;
		}
	}

	protected virtual void OnHitEnvironment () {}
	
	protected virtual void OnHitByEnemy(GameObject gameObject) {}

	protected virtual void OnHitEnemy(GameObject gameObject) {}
	
	#endregion
	
	/// <summary>
	/// Returns the first active Selector-tagged object inside parent's hierarchy, or null.
	/// IsChildOf also matches parent itself.
	/// </summary>
	protected virtual GameObject FindSelector(GameObject parent)
	{
		GameObject selector = null;
		
		GameObject[] selectors = GameObject.FindGameObjectsWithTag("Selector");
		
		foreach(GameObject g in selectors)
		{
			if(g.transform.IsChildOf(parent.transform))
			{
				selector = g;
				break;
			}
		}
		
		return selector;
	}

	protected virtual int GetStateFromNode(Node node, Node prev = null)
	{
		return this.controller.GetStateFromNode(node, prev);
	}
	
	protected Vector3 ScreenToWorldPoint(Vector2 screenPoint)
	{
		Camera camera = SideScrollingCamera.GetActiveCamera().camera;
		
		// The depth is the z distance from the camera to this object, so the returned point lies
		// on the entity's own z plane.
		return camera.ScreenToWorldPoint (new Vector3(screenPoint.x, screenPoint.y, this.gameObject.transform.position.z - camera.transform.position.z));
	}
}
