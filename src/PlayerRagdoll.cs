using UnityEngine;

/// <summary>
/// Swaps the player for a ragdoll when he dies without a death animation.
/// </summary>
public class PlayerRagdoll : MonoBehaviour {

	public GameObject ragdoll_ref;

	/// <summary>
	/// The ragdoll is created in the player's place and carries on with his velocity; hiding the
	/// player is left to the caller.
	/// </summary>
	public GameObject Activate() {
		GameObject ragdoll = Instantiate(ragdoll_ref, transform.position, transform.rotation) as GameObject;

		foreach (Rigidbody body in ragdoll.GetComponentsInChildren<Rigidbody>()) {
			body.velocity = rigidbody.velocity;
		}

		return ragdoll;
	}
}
