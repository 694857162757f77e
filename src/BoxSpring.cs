/*
 * Tracks the objects touching this box and, on every tap, pushes each of them upward with a force
 * worked out from gravity and the object's drag.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxSpring : MonoBehaviour
{
	public float force;
	/// <summary>
	/// Filled on collision enter and emptied on exit; each object is listed only once.
	/// </summary>
	private List<GameObject> contacts;
	
	// Use this for initialization
	public void Start()
	{
		contacts = new List<GameObject>();
	}
	
	public void OnEnable()
	{
		FingerGestures.OnTap += HandleFingerGesturesOnTap;
	}
	
	public void OnDisable()
	{
		FingerGestures.OnTap -= HandleFingerGesturesOnTap;
	}
	
	/// <summary>
	/// Every contact is pushed wherever on screen the tap lands.
	/// </summary>
	private void HandleFingerGesturesOnTap (Vector2 fingerPos)
	{
		foreach(GameObject contact in contacts)
		{
			Vector3 gravity = Physics.gravity;
		
			Debug.Log(gravity.y);
			
			float linearUpVelocity = -gravity.y * contact.rigidbody.drag * contact.rigidbody.mass * force;
			
			// With gravity y of -9.81 and drag 1, 5 × -9.81 = -49.05, which squared and halved
			// gives about 1203, then multiplied by force. Squaring keeps the push upward, mass
			// plays no part, and a drag of 0 gives no push.
			linearUpVelocity = Mathf.Pow(5 * gravity.y * contact.rigidbody.drag, 2)/2;
		
			Debug.Log(linearUpVelocity);
			contact.rigidbody.AddForce(Vector3.up * (linearUpVelocity * force));
			
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{	
		Debug.Log("Colliding");
		if(!contacts.Contains(collision.gameObject))
		{
			contacts.Add(collision.gameObject);
		}
		
		foreach(ContactPoint contact in collision.contacts)
		{
			Debug.DrawRay(contact.point, contact.normal, Color.white);
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		if(contacts.Contains(collision.gameObject))
		{
			contacts.Remove(collision.gameObject);
		}
	}
}
