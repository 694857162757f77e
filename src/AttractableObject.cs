/*
 * Requires a Rigidbody on its object and declares a static list shared by all instances; Start and
 * Update do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
public class AttractableObject : MonoBehaviour
{
	public static List<AttractableObject> attractableObjects;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
