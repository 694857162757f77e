/*
 * Trigger that sends OnDeathTriggerEnter, carrying its own collider, to anything inside it,
 * filtered by tag when tags are given.
 */
using UnityEngine;

public class DeathTrigger : MonoBehaviour {

	public string[] tags;
	public bool mustEncapsulate;

	void OnTriggerEnter(Collider other) {

		// With tags, only the first matching tag sends and the loop then stops; an empty array
		// sends to everything.
		if(tags.Length > 0) {
			foreach(string tag in tags) {
				if(tag == other.gameObject.tag) {
					if(mustEncapsulate && !(collider.bounds.Contains(other.bounds.min) && collider.bounds.Contains(other.bounds.max))) {
						continue;
					}

					other.SendMessage("OnDeathTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
		} else {
			other.SendMessage("OnDeathTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnTriggerStay (Collider other) {
		// Repeats every physics step while an object stays inside, so receivers can get the
		// message many times.
		OnTriggerEnter(other);
	}
}
