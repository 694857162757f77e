using UnityEngine;

/// <summary>
/// Pushes the colliding body away along the contact normal and sends a knockback notification.
/// </summary>
public class DirectionalForce : MonoBehaviour {
	public LayerMask collisionLayerMask;
	public float force = 1000f;

	public void OnCollisionEnter(Collision collision) {
		// Layers in the mask are skipped.
		if (((int)collisionLayerMask & (1 << collision.gameObject.layer)) != 0) {
			return;
		}
		
		var contact = collision.contacts[0];
		// Scales by the other body's mass so every body gets the same change in speed. Example:
		// mass 2 and force 1000 give 2000 along the reversed normal. A static collider gets no force.
		if (collision.gameObject.rigidbody != null) {
			var bounceForce = contact.normal * collision.gameObject.rigidbody.mass * force * -1;
			collision.gameObject.rigidbody.AddForce(bounceForce + collision.gameObject.rigidbody.velocity);
		}
		
		EntityData.SendNotification((int)EntityAction.Bounce);
	}
}
