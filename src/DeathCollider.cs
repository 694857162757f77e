/*
 * Kills entities that touch this collider, optionally only when they are hit from above or below
 * and only while the collider is moving. Velocity is measured each physics step from the change in
 * position. A hit goes straight to an EntityController if one is found, otherwise it is sent up
 * the hierarchy as a message.
 */
using UnityEngine;

public class DeathCollider : MonoBehaviour {

	public enum Direction {
		Any,
		Up,
		Down
	}

	public Direction direction;
	public bool isStatic;

	// private
	private Vector3 previousPosition;
	private Vector3 velocity;
	private bool active = true;

	public bool Active 
	{
		get { return active; }
		set { active = value; }
	}
	
	// Use this for initialization
	void Start () {
	
		previousPosition = transform.position;
	}
	
	void FixedUpdate () {
	
		// if there is no rigidbody, determine velocity here
		velocity = transform.position - previousPosition;
		previousPosition = transform.position;
	}

	private void OnCollisionEnter(Collision collision) {

		if(!active)
			return;

		if(IsInDirection(collision)) {
			var entity = collision.collider.GetComponent<EntityController>();

			if(entity != null) {
				entity.OnDeathTriggerEnter(collision.collider);
			} else {
				// Objects without an EntityController get OnDeathCollisionEnter on themselves and
				// their parents, and no receiver is required.
				collision.transform.SendMessageUpwards("OnDeathCollisionEnter", collision.collider, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private bool IsInDirection(Collision collision) {

		// static objects always pass
		if(!isStatic && velocity.sqrMagnitude < 0.00001f)
			return false;

		if(direction == Direction.Any)
			return true;

		// normal is pointing away from contact
		var inDirection = false;
		// Only the first contact is tested, and its normal must lie within about 26 degrees of
		// vertical (|y| above 0.9).
		switch(direction) {
			case Direction.Up: {
				if(collision.contacts[0].normal.y < -0.9f) {
					inDirection = true;
				}

				break;
			}

			case Direction.Down: {
				if(collision.contacts[0].normal.y > 0.9f) {
					inDirection = true;
				}

				break;
			}
		}

		return inDirection;
	}
}
