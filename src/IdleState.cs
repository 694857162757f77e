/*
 * Default player state and base for both grappling-hook states. Entry clears the path and, when a
 * door was tapped without its key and the key is now held, paths to that door instead. Otherwise
 * it notes the magnet's state, posing the player while it is active. Update falls when that state
 * changes and offers the push-pull prompt beside a context object.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class IdleState : BasePlayerState {

	private Vector2 currentFingerPos;
	private PlayerMagnet magnet;
	private bool initialMagnetActiveState;

	protected override void OnEnter() {
		isStateControllable = true;
		base.OnEnter();
		
		path.RemoveAllNodes();
		if (data.tappedOnDoorButNeededKey != null && data.IsKeyCollected) {
			// Path finding to key node is higher priority over normal user tapping
			Path p = pathFinder.FindPathToInteractiveNode(data.tappedOnDoorButNeededKey);
			if (p != null) {
				SetPath(p);
				// This return also skips the magnet setup and the velocity damping below.
				return;
			}
		}
		
		if (magnet == null) {
			magnet = gameObject.GetComponentInChildren<PlayerMagnet>();
		}
		if (magnet != null) {
			initialMagnetActiveState = magnet.IsActive;
			if (magnet.IsActive) {
				PlayerAnimationController pm = gameObject.GetComponent<PlayerAnimationController>();
				pm.Play("sumo-pose", 0.25f, PlayMode.StopAll);
				autoRotate = false;
			}
		}
		
		if (data.PreviousState == PlayerData.IDLE) {
			// Idle following idle halves the carried velocity, so a speed of 4 becomes 2.
			rigidbody.velocity *= 0.5f;
		}
	}
	
	protected override void OnExit() {
		base.OnExit ();
		data.InputContextual.ShowInputContext(string.Empty);
	}

	public override void Update () {
		if (magnet != null) {
			if (!magnet.IsActive) {
				base.Update ();
			}
			
			// Any change from the magnet state seen at entry, on or off, switches to falling.
			if (initialMagnetActiveState != magnet.IsActive) {
				data.State = PlayerData.FALL;
				
			} else if (magnet.IsActive) {
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(0f, 0f, -1f)), Time.deltaTime * movement.rotationSmoothing);
			}
		}

		if (!data.IsContextualPressed) {
			// This latch makes a held button trigger one path search per press: it is cleared when
			// a press is used and set again only once the button is up.
			data.InputContextual.HasReleased = true;
		}
		
		InteractiveNode objectNode;
		if (IsContextObject(out objectNode)) {
			data.InputContextual.ShowInputContext("PushPull");
			// Parsed as (pressed and released) or Jump, so the Jump button ignores the latch.
			if (data.IsContextualPressed && data.InputContextual.HasReleased || Input.GetButtonDown("Jump")) {
				data.InputContextual.HasReleased = false;
				Path p = pathFinder.FindPathToInteractiveNode(objectNode);
				if (p != null) {
					SetPath(p);
				}
			}
		} else {
			data.InputContextual.ShowInputContext(string.Empty);
		}
	}

	public override void FixedUpdate () {
		base.FixedUpdate ();
		
		if (data.State == PlayerData.FALL) {
			HandleFall();
		}
	}
}
