/*
 * Keeps a rigidbody riding a moving platform and tracks whether it is grounded. Collision events
 * update the contacts and recheck groundedness, and a bottom contact during a stay makes the
 * touched object the platform. FixedUpdate moves the body by the platform's travel. Without a
 * bottom contact the body is still treated as grounded for a short grace time.
 */
using LANROTO.PathFinding;
using UnityEngine;

public class PlatformSupport : MonoBehaviour {
	private Contacts contacts;
	protected bool isGrounded;
	private GameObject platform;
	private Vector3 previousPlatformPosition;
	private float lastLeftGround = -1.0F;
	private float leftGroundTolerance = .1F;
	private Vector3 platformMovement = Vector3.zero;

	#region Mono
	
	void Start() {
		contacts = new Contacts();
		lastLeftGround = Time.realtimeSinceStartup;
	}
	#endregion

	#region PlatformSupport
	void SetPlatform(GameObject platform) {
		this.platform = platform;
		if(platform != null){
			previousPlatformPosition = platform.transform.position;
		}
	}
	#endregion

	#region MonoBehaviour
	void FixedUpdate() {
		if(platform != null) {
			// deal with platform movement
			platformMovement += platform.transform.position - previousPlatformPosition;

			// The threshold is a squared length, so movement below 0.001 units keeps adding up
			// until it passes.
			if(platformMovement.sqrMagnitude > .000001F) {
				rigidbody.MovePosition(transform.position+platformMovement);
				platformMovement *= 0;
			}
			
			previousPlatformPosition = platform.transform.position;
		}
		
		// Rechecked each step while grounded, because leaving the ground may raise no collision
		// event.
		if(isGrounded) CheckForGroundedness();
	}

	void OnCollisionEnter(Collision collision) {
		if(!enabled) return;
		
		contacts.Update(collision, CollisionPhase.Enter);
		CheckForGroundedness();
	}
	
	void OnCollisionExit(Collision collision) {
		if(!enabled) return;
		
		contacts.Update(collision, CollisionPhase.Exit);
		CheckForGroundedness();
	}
	
	void OnCollisionStay(Collision collision) {
		if(!enabled) return;
		
		contacts.Update(collision, CollisionPhase.Stay);
		CheckForGroundedness();
		
		// Only a contact on the bottom side makes the object a platform, and only when it differs
		// from the current one.
		if(platform != collision.gameObject
		   && contacts.CollisionOnSide(collision, Contacts.Side.Bottom)) SetPlatform(collision.gameObject);
	}
	#endregion
	
	protected virtual void CheckForGroundedness() {
		contacts.Cleanup();
		
		bool isCurrentlyFalling = !contacts.CollisionOnSide(Contacts.Side.Bottom);
		
		if(isCurrentlyFalling) {
			// With ground last touched at 5.00 s, a check at 5.08 s stays grounded, while one at
			// 5.12 s clears the platform. realtimeSinceStartup ignores timeScale.
			if(Time.realtimeSinceStartup - lastLeftGround > leftGroundTolerance) {
				isGrounded = false;
				platform = null;
				platformMovement *= 0;
			}else{
				isGrounded = true;
			}
		}else{
			lastLeftGround = Time.realtimeSinceStartup;
			isGrounded = true;
		}
	}
}
