/*
 * Jetpack-style player state driven by touch. A finger down starts thrust: gravity is switched
 * off, a force ramps up to a set strength along the player's rotation, and the player turns toward
 * the cursor. Without thrust the force resets, the player faces its movement direction and, after
 * a thrust, goes through fall and landing animations; staying grounded 0.8 seconds after landing
 * switches to the fall state. While grounded, taps on interactive objects path to them instead of
 * thrusting.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class PropulsionState : BasePlayerState {
	
	private PropulsionData propulsion;
	private bool fingerDown;
	private bool didLeaveGround;
	private bool didLand;
	private PlayerAnimationController animationController;
	private float groundedDuration;
	private readonly float groundedEpsilon = 0.001f;
	private readonly float exitStateEpsilon = 0.8f;
	
	public override void FixedUpdate () {
		base.FixedUpdate ();
		
		// Time spent continuously on the ground; any airborne physics step resets it to zero.
		groundedDuration = movement.isGrounded ? groundedDuration + Time.deltaTime : 0f;
		
		if (fingerDown) {
			didLand = false;
			// The slippery material is applied only on the first thrust step since the player last
			// left the ground.
			if (!didLeaveGround) {
				controller.ActivateSlipperyMaterial();
			}
			rigidbody.useGravity = false;
			didLeaveGround = true;
		
			if (!movement.isGrounded) {
				animationController.Play("rocket-fly", 0.25f, PlayMode.StopAll);
			}
			 
			// Example: direction (0, 1, 0), warm-up 2 and strength 5 give magnitudes 2, 4, then 6
			// clamped back to 5.
			if (propulsion.currentForce.magnitude < propulsion.forceStrength) {
				propulsion.currentForce += propulsion.forceDirection * propulsion.warmUpAcceleration;
				if (propulsion.currentForce.magnitude > propulsion.forceStrength) {
					propulsion.currentForce.Normalize();
					propulsion.currentForce *= propulsion.forceStrength;
				}
			}
			
			// rotate to camera click 
			Vector3 v = SideScrollingCamera.GetActiveCamera().camera.ScreenToWorldPoint(Input.mousePosition);
			// Projecting the cursor onto the player's depth keeps the aim within the
			// side-scrolling plane.
			v.z = transform.position.z;
			
			Vector3 dist = transform.position - v;
			
			if (Vector3.Distance(transform.position + transform.up, v) > 0.01f) {
				Quaternion lookAtCamera = Quaternion.LookRotation(dist, Vector3.forward);
				lookAtCamera *= Quaternion.AngleAxis((v - transform.position).x > 0f ? -90 : 90, Vector3.forward);
				lookAtCamera *= Quaternion.AngleAxis(90f, Vector3.left);
				
				transform.rotation = Quaternion.Slerp(transform.rotation, lookAtCamera, Time.deltaTime * propulsion.rotationLerpWeight);
			}		
			
			
			Matrix4x4 localToWorldMatrix = new Matrix4x4();
			localToWorldMatrix.SetTRS(Vector3.zero, transform.rotation, Vector3.one);
			// With zero translation and unit scale the matrix only rotates, so the local force is
			// turned into world space by the player's rotation.
			Vector3 movementForce = localToWorldMatrix.MultiplyPoint(propulsion.currentForce);
			
			// Scaling by mass makes the resulting acceleration equal currentForce whatever the
			// body's mass.
			rigidbody.AddForce(movementForce * rigidbody.mass);
			// set direction for move state
			movement.direction = rigidbody.velocity.x > 0f ? Vector3.right : Vector3.left;
		}
		else {
			// Without thrust the force drops back, so the next thrust warms up again.
			propulsion.currentForce = Vector3.zero;
			Vector3 tempVector = transform.localScale;			
			// Sets the sign of the x scale to face the movement direction, keeping its size.
			tempVector.x = (movement.direction.x > 0f ? Mathf.Abs(tempVector.x) : Mathf.Abs(tempVector.x) * -1f);
			transform.localScale = tempVector;	

			Quaternion lookRotation = Quaternion.LookRotation(movement.direction);
			transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 3f);
			
			// While airborne after a thrust the fall animation plays; the first grounded step past
			// the epsilon triggers the landing once.
			if (didLeaveGround && groundedDuration < groundedEpsilon) {
				animationController.Play("fall", 0.25f, PlayMode.StopAll);
			}
			
			if (didLeaveGround && groundedDuration > groundedEpsilon) {
				animationController.OnIdle();
				animationController.Land();
				didLeaveGround = false;
				didLand = true;
				controller.ResetPhysicsMaterial();
				// Returning here skips re-enabling gravity for this step; it resumes on the next
				// one.
				return;
			}
			
			// After landing, 0.8 seconds of continuous ground contact switches to the fall state.
			if (didLand && groundedDuration >= exitStateEpsilon) {
				data.State = PlayerData.FALL;
				return;
			}
			
			rigidbody.useGravity = true;
		}
	}
	
	protected override void OnEnter() {
		base.OnEnter();
		if (animationController == null) {
			animationController = gameObject.GetComponent<PlayerAnimationController>();
		}
		
		fingerDown = false;
		autoRotate = false;
		didLeaveGround = false;
		didLand = false;
		groundedDuration = 0f;
		if (propulsion == null) {
			propulsion = gameObject.GetComponent<PropulsionData>();
		}
		
		if (propulsion.visuals != null) {
			Renderer[] rs = propulsion.visuals.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in rs) {
				r.enabled = true;
			}
		}

		propulsion.selector.enabled = true;
		// Path finding for taps uses this object's EntityPathPainter.
		pathFinder = gameObject.GetComponent<EntityPathPainter>();
		data.OnInventoryShow(false);
	}
	
	protected override void OnExit() {
		fingerDown = false;
		rigidbody.useGravity = true;
		didLeaveGround = false;
			
		if (propulsion.visuals != null) {
			Renderer[] rs = propulsion.visuals.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in rs) {
				r.enabled = false;
			}
		}
		
		if (propulsion.particleSystems != null) {
			foreach(ParticleSystem ps in propulsion.particleSystems) {
				ps.Stop();
			}
		}
		
		propulsion.selector.enabled = false;
		data.OnInventoryShow(true);
		
		base.OnExit();
	}

	protected override void OnFingerDown(int fingerIndex, Vector2 fingerPos) {
		Vector3 tempVector = transform.localScale;			
		tempVector.x = Mathf.Abs(tempVector.x);
		transform.localScale = tempVector;
		
		
			// Interactive taps are honoured only once grounded; exits stay closed until the key is
			// collected, and an unreachable target makes the player shrug.
			if (groundedDuration > groundedEpsilon) {
				InteractiveSelector interactive = FindInteractiveSelector(fingerPos);
				if (interactive != null) {
					if (interactive.Node.subType == InteractiveNode.Type.Exit && data.IsKeyCollected == false) {
						return ;
					}
					Path path = pathFinder.FindPathToInteractiveNode(interactive.Node);
					if (path != null) {
						SetPath(path);
						
					} else {
						Shrug();
					}
					interactive = null;
					return;
				}
			}
		

		// The selector is enabled only for this hit test on the ItemSelector layer; tapping it
		// while grounded switches to the fall state instead of thrusting.
		propulsion.selector.enabled = true;
		if (propulsion.selector.gameObject.IsTouchTarget(fingerPos, SideScrollingCamera.GetActiveCamera().camera, 100f, 1 << LayerMask.NameToLayer("ItemSelector")) && movement.isGrounded) {
			data.State = PlayerData.FALL;
			return;
		}
		propulsion.selector.enabled = false;
		
		
		fingerDown = true;

		if (propulsion.particleSystems != null) {
			foreach(ParticleSystem ps in propulsion.particleSystems) {
				ps.Play();
			}			
		}		
	}

	protected override void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeld) {
		// Thrust stops only when the last finger lifts, but the particles stop on every lift.
		if (FingerGestures.Touches.Count == 0) {
			fingerDown = false;			
		}
		
		if (propulsion.particleSystems != null) {
			foreach(ParticleSystem ps in propulsion.particleSystems) {
				ps.Stop();
			}			
		}
	}
	
	protected override void OnFingerStationary(int fingerIndex, Vector2 fingerPos, float elapsedTime) {
		// A held finger keeps re-asserting thrust.
		fingerDown = true;	
	}
}
