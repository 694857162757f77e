/*
 * Equips the player with a grappling hook on top of the idle behaviour. Entry hides the inventory,
 * takes the kit from PlayerGrapplingHook, initialises the GrapplingHook under it on first use
 * only, mounts the kit on the hand attachment, turns on head look, fires at any preset enter
 * target and subscribes to PlayerController's static target-activated event. Each Update aims body
 * and head at the cursor and lets idle movement run only while the hook is idle and the player is
 * grounded. Exit reverses entry, and the cleared playerData tells OnDestroy whether that is still
 * needed.
 */
using UnityEngine;

public class GrapplingHookState : IdleState {

	protected float cachedMass;
	protected GameObject grapplingHookKit;
	protected GameObject playerHand;
	protected float massOverride = 1f;
	protected GrapplingHook grapplingHook;
	protected bool hasFired;
	protected bool fireOnEnter;
	protected HeadLookController lookController;

	/// <summary>
	/// Set before the state is entered so that entry fires straight at this object; exit and every
	/// target-activated event clear it again.
	/// </summary>
	public GameObject EnterTarget {
		set { enterTarget = value; }
	}

	protected GameObject enterTarget;
	private PlayerData playerData;

	protected override void OnEnter() {
		base.OnEnter();
		
		playerData = data;
		playerData.OnInventoryShow(false);
				
		autoRotate = false;
		
		grapplingHookKit = playerData.gameObject.GetComponent<PlayerGrapplingHook>().Activate();
		if (grapplingHookKit == null) {
			// With no kit nothing below runs, including the event subscription; exit still
			// unsubscribes, which C# treats as a no-op for a handler never added.
			return;
		}
		
		if (grapplingHook == null) {
			grapplingHook = grapplingHookKit.GetComponentInChildren<GrapplingHook>();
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
		// Yaw follows the cursor's horizontal screen position: the left edge gives -60 degrees,
		// the centre -150 and the right edge -240.
		float x = Input.mousePosition.x / Screen.width * 180f;
		x = -x;
		transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.x, x - 60f, transform.rotation.z));
		v = new Vector3(v.x,  v.y, v.z);
		
		if (lookController) {
			lookController.target = v;
		}

		CheckForGroundedness();
		// Idle movement and input run only with the hook inactive and the player on the ground;
		// otherwise control is withheld and the slippery physics material is applied.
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
		// A newer activation replaces any target given at entry; a null target still reaches Fire,
		// but without locking control or changing the material.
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
