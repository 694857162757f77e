/*
 * Launches the player off a ledge toward the current path node, then hands over to the fall state
 * once level with it.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class JumpOffState : BasePlayerState {

	private Vector3 tempVector;
	private PlayerJump jump;
	protected float targetSpeed;
	protected Vector3 targetVelocity = Vector3.zero;
	protected float maxVelocityChange = 10.0f;
	
	protected override void OnEnter() {
		// Set direction
		movement.direction = path.CurrentNode.position3.x > transform.position.x ? Vector3.right : Vector3.left;

		data.movingPlatform = null;

		jump = data.Jump;
		jump.lastStartHeight = transform.position.y;
		// Calculate velocity
		tempVector = jump.direction.normalized * jump.speed;
		// Example: jump direction (1, 1) with speed 5 normalises to about (3.54, 3.54); heading
		// left flips this to (-3.54, 3.54).
		tempVector.x *= (movement.direction.x >= 0f ? 1 : -1);
		rigidbody.velocity = tempVector;
	}
	
	protected override void OnExit() {

	}

	public override void Update () {
		// Within 0.1 units horizontally of the node, the path advances when a next node exists and
		// horizontal speed is zeroed, so only vertical speed carries into the fall.
		if (Mathf.Abs(transform.position.x - path.CurrentNode.position3.x) < 0.1f) {
			if (path != null && path.CurrentNode != null && path.NextNode != null) {
				if (path != null) {
					path.Increment();
				}
			
				targetVelocity = rigidbody.velocity;
				targetVelocity.x = 0f;
				rigidbody.velocity = targetVelocity;
			}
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
