/*
 * Starts a jump from the player's jump settings and switches to falling once the jump stops
 * rising.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class JumpState : BasePlayerState {

	private Vector3 tempVector;
	private PlayerJump jump;
	protected float targetSpeed;
	protected Vector3 targetVelocity = Vector3.zero;
	protected float maxVelocityChange = 10.0f;
	
	protected override void OnEnter() {
		base.OnEnter();
		
		data.movingPlatform = null;

		jump = data.Jump;
		jump.lastStartHeight = transform.position.y;
		
		if (!jump.isSwipeJump) {
			// Set direction
			JumpNode node = path.CurrentNode as JumpNode;
			if (node == null) {
				data.State = PlayerData.FALL;
				return;
			}
			// Tap jumps take their horizontal sign from the JumpNode; swipe jumps keep the
			// direction already set.
			movement.direction.x = node.direction.x;
		}
		
		jump.isSwipeJump = false;
		// Calculate velocity
		tempVector = jump.direction.normalized * jump.speed;
		tempVector.x *= (movement.direction.x >= 0f ? 1 : -1);
		// An upward jump keeps only the vertical component of the launch velocity.
		tempVector.x = jump.isJumpUp ? 0 : tempVector.x;
		jump.isJumpUp = false;
		rigidbody.velocity = tempVector;
	
		path.Increment();
		controller.ActivateSlipperyMaterial();
	}
	
	/// <summary>
	/// The flags are cleared here too, so a jump left early, such as the fall taken without a
	/// JumpNode, does not carry them into the next jump.
	/// </summary>
	protected override void OnExit() {
		jump.isSwipeJump = false;
		jump.isJumpUp = false;
		controller.ResetPhysicsMaterial();
		base.OnExit ();
	}

	public override void Update () {
		// Vertical speed at or below zero marks the apex; the path advances once more before
		// falling.
		if (rigidbody.velocity.y <= 0f) {			
			path.Increment();
			data.State = PlayerData.FALL;
			base.Update ();
		}
		else {
			base.Update ();
		}
	}

	private float CalculateJumpVerticalSpeed(float height) {
		return Mathf.Sqrt(2.0f * height * -Physics.gravity.y);
	}
}
