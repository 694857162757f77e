/*
 * Runs the same equip flow for PlayerGrapplingHookTwo and GrapplingHookTwo, but begins with a
 * half-second cross-fade into the gun pull-out animation that stops every other clip. After entry
 * the kit sits in the hand, head look tracks the cursor and PlayerController's static
 * target-activated event fires the hook. Update hands control to the inherited idle logic only
 * while the hook is inactive and the player grounded. Exit unsubscribes, destroys the hook,
 * deactivates the kit and clears playerData, the value OnDestroy checks before tearing down.
 */
using UnityEngine;

public class GrapplingHookTwoState : IdleState {

	protected float cachedMass;
	protected GameObject grapplingHookKit;
	protected GameObject playerHand;
	protected float massOverride = 1f;
	protected GrapplingHookTwo grapplingHook;
	protected bool hasFired;
	protected bool fireOnEnter;
	protected HeadLookController lookController;

	public GameObject EnterTarget {
		set { enterTarget = value; }
	}

	protected GameObject enterTarget;
	private PlayerData playerData;

	protected override void OnEnter() {
		base.OnEnter();
				
		autoRotate = false;
		
		// The animation starts before the kit is looked up, so it plays even when no kit is
		// available and entry stops early.
		gameObject.animation.CrossFade ("grappling-gun-pullout", 0.5f, PlayMode.StopAll);
		
		playerData = data;
		playerData.OnInventoryShow(false);
		
		grapplingHookKit = playerData.gameObject.GetComponent<PlayerGrapplingHookTwo>().Activate();
		if (grapplingHookKit == null) {
			return;
		}
		
		if (grapplingHook == null) {
			// Looked up and initialised once per state instance; later entries reuse it, keeping
			// the playerData it was given on the first entry.
			grapplingHook = grapplingHookKit.GetComponentInChildren<GrapplingHookTwo>();
			grapplingHook.playerData = playerData;
			grapplingHook.Initialise();
		}
		playerHand = GameObject.Find("PlayerHandPropAttachment");
		grapplingHookKit.transform.parent = playerHand.transform;
		grapplingHookKit.transform.localPosition = Vector3.zero;
		grapplingHookKit.transform.localRotation = Quaternion.identity;
		
		lookController = gameObject.GetComponent<HeadLookController>();
		lookController.enabled = true;
		
		sideScrollingCamera = SideScrollingCamera.GetActiveCamera();
		if (enterTarget) {
			// An enter target fires immediately, before the event subscription below, so this shot
			// does not depend on an activation event.
			grapplingHook.Fire(enterTarget);	
		}
		PlayerController.OnGrapplingHookTargetActivated += HandleGrappligHookTargetOnGrapplingHookTargetActivated;
	}

	protected override void OnExit () {
		controller.ResetPhysicsMaterial();
				
		playerData.OnInventoryShow(true);
		
		// An entry that found no kit set up neither the look nor the hook.
		if (lookController != null) {
			lookController.ResetSegments();
			lookController.enabled = false;
		}
		
		PlayerController.OnGrapplingHookTargetActivated -= HandleGrappligHookTargetOnGrapplingHookTargetActivated;
		
		if (grapplingHookKit != null) {
			grapplingHook.Destroy();
			grapplingHookKit.SetActive(false);
		}
		
		fireOnEnter = false;
		enterTarget = null;
		// Cleared so that a destroy before the next entry has nothing to tear down.
		playerData = null;
		base.OnExit ();
	}
	
	protected override void OnDestroy() {
		// Only a state still entered is torn down.
		if (playerData != null) {
			OnExit();
		}
		base.OnDestroy();
	}

	public override void Update () {
		if (grapplingHook == null) {
			return;
		}		

		Vector3 v;
		v = sideScrollingCamera.camera.ScreenToWorldPoint(Input.mousePosition);
		// Example: a cursor at a quarter of the screen width gives x = 45, so the yaw becomes -45
		// - 60 = -105 degrees.
		float x = Input.mousePosition.x / Screen.width * 180f;
		x = -x;
		transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.x, x - 60f, transform.rotation.z));
		v = new Vector3(v.x,  v.y, v.z);
		
		if (lookController) {
			lookController.target = v;
		}

		CheckForGroundedness();
		// Either branch runs every frame, so the physics material is reset or made slippery
		// continuously rather than only when the condition changes.
		if (!grapplingHook.Active && movement.isGrounded) {
			isStateControllable = true;
			controller.ResetPhysicsMaterial();
			base.Update();
		
		} else {
			isStateControllable = false;
			controller.ActivateSlipperyMaterial();
		}
	}

	public override void FixedUpdate () {
		base.FixedUpdate ();
	}

	private void HandleGrappligHookTargetOnGrapplingHookTargetActivated(GameObject target) {
		// Clearing enterTarget stops a target set for entry from outliving the first activation;
		// control is locked and the material made slippery only for a real target.
		enterTarget = null;
		if (target != null) {
			isStateControllable = false;
		}
		if (target != null) {
			controller.ActivateSlipperyMaterial();
		}
		grapplingHook.Fire(target);
	}
	
	protected override void OnDragBegin (Vector2 fingerPos, Vector2 startPos) {}
}
