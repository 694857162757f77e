/*
 * Moves the root object of every non-trigger collider inside this trigger along a fixed direction
 * at a set speed, except for listed objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConstantForceVolume : MonoBehaviour 
{
	public Vector3 direction = new Vector3(0.0f,0.0f,0.0f);
	public float speed = 10.0f;
	public List<GameObject> ignoredObjects;
	
	void Start()  
	{
		// Normalizing once means speed alone sets the units per second; a zero direction stays
		// zero, so nothing moves.
		direction.Normalize();	
	}
	
	void OnTriggerStay(Collider other) 
	{
		if (!enabled)
			return;
		if (other.isTrigger)
		{
			return;
		}
		GameObject go = other.transform.root.gameObject;		
		
		if( ignoredObjects.Contains(go) )
		{
			return;
		}
		
		// Inside physics callbacks deltaTime gives the fixed step: speed 10 with a 0.02 s step
		// moves 0.2 per call, once for each of the root's colliders inside.
		Vector3 motion = direction * speed * Time.deltaTime;
		
		
		if(go.rigidbody)
		{
			
			go.rigidbody.MovePosition(go.transform.position + motion);
		}
		else
		{
			go.transform.position = go.transform.position + motion;
		}
	}
}
