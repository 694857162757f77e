/*
 * Tracks rigidbodies inside this object's trigger. On Push, each one gets a force along
 * transform.up scaled by its mass, so every body gets the same change in acceleration whatever its
 * mass.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindForce : MonoBehaviour {
	
	private float maxForce;
	private float dieOffModifier;
	private List<Rigidbody> rigidbodies = new List<Rigidbody>();
    private Rigidbody tempBody;
    private float tempForce;
	
	
	public void Initialise(float force, float forceDistance, bool enabled = false) {
		maxForce = force;
	}
	
	void OnTriggerEnter(Collider hit) {
		// add cat to list of modifier
		tempBody = hit.gameObject.rigidbody;
		// The Contains check keeps a body listed once even when several of its colliders enter.
		if(tempBody != null && !rigidbodies.Contains(tempBody)) {
            rigidbodies.Add(tempBody);
		}
	}
	
	void OnTriggerExit(Collider hit) {
		// remove modifier from list of modifiers
		tempBody = hit.gameObject.rigidbody;
		if(tempBody != null && rigidbodies.Contains(tempBody)) {
			rigidbodies.Remove(tempBody);
		}
	}

    public void Push() {
        // Walks backwards so that RemoveAt of destroyed bodies doesn't skip entries that haven't
        // been visited yet.
        for (int i = rigidbodies.Count - 1; i >= 0; i--)
        {
            tempBody = rigidbodies[i];

            if (tempBody == null)
            {
                rigidbodies.RemoveAt(i);
            }
            else
            {
                tempForce = maxForce;
                // Uses the default Force mode once per Push; mass 2 with maxForce 10 gives 20
                // along up.
                tempBody.AddForce(transform.up * tempBody.mass * tempForce);
            }
        }        
    }
}
