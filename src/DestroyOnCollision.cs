/*
 * Counts collisions with objects outside the mask, destroys its object once the limit is reached,
 * then raises MaxCollisionsReached.
 */
using UnityEngine;

public class DestroyOnCollision : MonoBehaviour {
	public LayerMask collisionLayerMask;
	public int maxCollisions = 1;
	
	private int numCollisions = 0;
	
	public HandleMaxCollisionsReached MaxCollisionsReached;
	public delegate void HandleMaxCollisionsReached();

    public void OnCollisionEnter(Collision collision) {
		// Layers set in the mask are skipped and not counted.
		if (((int)collisionLayerMask & (1 << collision.gameObject.layer)) != 0) {
			return;
		}
		
		if (++numCollisions >= maxCollisions) {
			Destroy (gameObject);
			
			if (MaxCollisionsReached != null) {
				MaxCollisionsReached();
			}
		}
	}
}
