/*
 * Destroys its own game object on the first collision of any kind.
 */
using UnityEngine;

public class DestroyOnHit : MonoBehaviour {

	void OnCollisionEnter(Collision hit) {
		Destroy(gameObject);
	}
}
