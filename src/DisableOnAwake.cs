/*
 * Once it is inactive, the object's own Update and other callbacks stop until something
 * reactivates it.
 */
using UnityEngine;

/// <summary>
/// Deactivates its game object as soon as it awakes
/// </summary>
public class DisableOnAwake : MonoBehaviour
{	
	// Disable
	void Awake() {
		gameObject.SetActive (false);
	}
}
