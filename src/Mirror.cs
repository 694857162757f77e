/*
 * On trigger entry, looks up the PlayerController of a collider tagged "Player".
 */
using UnityEngine;

public class Mirror : MonoBehaviour {

	public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
          PlayerController pc = other.gameObject.GetComponent<PlayerController>();
            if (pc != null) {
            }
        }
    }
}
