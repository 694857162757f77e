/*
 * Sorts a body's contacts into left, right, top and bottom sets by the direction of each contact
 * normal, so callers can ask whether anything touches a given side. Update is fed each collision
 * with its phase: enter and stay re-sort the other object's transform from the current contact
 * points, and exit removes it from every set. Each Update then drops entries whose object has been
 * destroyed.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Contacts
{
	/// <summary>
	/// Angles in degrees between a contact normal and world up that count as a wall; x is the lower
	/// and y the upper bound, both inclusive, so a flat sideways normal at 90 degrees is a wall.
	/// </summary>
	public Vector2 wallAngleRange = new Vector2(85f,100f);
	/// <summary>
	/// One transform may sit in several lists when its contact points face different ways.
	/// </summary>
	List<Transform> 
		contactsLeft = new List<Transform>(); 
	List<Transform> 
		contactsRight = new List<Transform>();
	List<Transform> 
		contactsUp = new List<Transform>();
	List<Transform> 
		contactsDown = new List<Transform>();

	public enum Side
	{
		Left,
		Right,
		Top,
		Bottom
	}
	public enum Axis
	{
		x,
		y
	}

	public void Update(Collision collision, CollisionPhase phase)
	{
		switch(phase)
		{
			case CollisionPhase.Enter:
				OnContact(collision);
				break;
			case CollisionPhase.Stay:
				OnContact(collision);
				break;
			case CollisionPhase.Exit:
				OnContactEnded(collision);
			break;
		}
		// Runs after every phase, so destroyed objects that never sent an exit still leave the
		// sets.
		Cleanup();
	}
	public void Flush()
	{
		contactsLeft.RemoveRange(0, contactsLeft.Count);
		contactsRight.RemoveRange(0, contactsRight.Count);
		contactsUp.RemoveRange(0, contactsUp.Count);
		contactsDown.RemoveRange(0, contactsDown.Count);
	}
	public bool CollisionOnSide(Contacts.Side side)
	{
		bool isActive = false;

		switch(side)
		{
			case Contacts.Side.Left:
				if(contactsLeft.Count > 0)
					isActive = true;
				break;
			case Contacts.Side.Right:
				if(contactsRight.Count > 0)
					isActive = true;
				break;
			case Contacts.Side.Top:
				if(contactsUp.Count > 0)
					isActive = true;
				break;
			case Contacts.Side.Bottom:
				if(contactsDown.Count > 0)
					isActive = true;
				break;
		}
		return isActive;
	}

	/// <summary>
	/// Checks one specific object, matched by its transform reference, rather than any contact on
	/// that side.
	/// </summary>
	public bool CollisionOnSide(Collision collision, Contacts.Side side)
	{
		bool isActive = false;
		Transform contact = collision.transform;

		switch(side)
		{
			case Contacts.Side.Left:
				if(contactsLeft.Contains(contact))
					isActive = true;
				break;
			case Contacts.Side.Right:
				if(contactsRight.Contains(contact))
					isActive = true;
				break;
			case Contacts.Side.Top:
				if(contactsUp.Contains(contact))
					isActive = true;
				break;
			case Contacts.Side.Bottom:
				if(contactsDown.Contains(contact))
					isActive = true;
				break;
		}
		return isActive;
	}

	public bool CollisionOnAxis(Collision collision, Contacts.Axis axis)
	{
		bool isActive = false;

		switch (axis)
		{
			case Contacts.Axis.x:
				isActive  = (CollisionOnSide(collision, Contacts.Side.Right) || CollisionOnSide(collision, Contacts.Side.Left));
				break;

			case Contacts.Axis.y:
				 isActive = (CollisionOnSide(collision, Contacts.Side.Bottom) || CollisionOnSide(collision, Contacts.Side.Top));
				break;
		}
		return isActive;
	}

	void OnContact(Collision collision)
	{
		Transform contact = collision.transform;

		// Clearing the object from all sides first lets a stay event drop a side it no longer
		// touches before its points are sorted again.
		if(contactsLeft.Contains(contact))
			contactsLeft.Remove(contact);
		if(contactsRight.Contains(contact))
			contactsRight.Remove(contact);
		if(contactsUp.Contains(contact))
			contactsUp.Remove(contact);
		if(contactsDown.Contains(contact))
			contactsDown.Remove(contact);

		foreach(ContactPoint cp in collision.contacts)
		{

			Debug.DrawRay(cp.point,cp.normal, Color.yellow);


			// A floor normal (0,1,0) gives 0 degrees, falls outside the wall range and lands in
			// the bottom set because its y is above zero; a ceiling normal gives 180 and lands in
			// the top set.
			float angle = Vector3.Angle(cp.normal, Vector3.up);

			if(angle >= wallAngleRange.x && angle <= wallAngleRange.y)
			{
				// A normal pointing left means the other object presses from the right.
				if(cp.normal.x < 0)
				{
					if(!contactsRight.Contains(contact))
						contactsRight.Add(contact);
				}
				else
				{
					if(!contactsLeft.Contains(contact))
						contactsLeft.Add(contact);
				}
			}
			else
			{
				// Normals just outside the wall range, such as 80 degrees, are also split here by
				// the sign of y.
				if(cp.normal.y > 0)
				{
					if(!contactsDown.Contains(contact))
						contactsDown.Add(contact);
				}
				else
				{
					if(!contactsUp.Contains(contact))
							contactsUp.Add(contact);
				}
			}

		}
	}

	void OnContactEnded(Collision collision)
	{
		Transform contact = collision.transform;

		contactsLeft.Remove(contact);
		contactsRight.Remove(contact);
		contactsUp.Remove(contact);
		contactsDown.Remove(contact);


	}

	public void Cleanup()
	{
		CleanupContactList(contactsLeft);
		CleanupContactList(contactsRight);
		CleanupContactList(contactsUp);
		CleanupContactList(contactsDown);
	}
	void CleanupContactList(List<Transform> contacts)
	{		
		// Walks backwards so RemoveAt does not shift entries that are still to be checked.
		for(int i = contacts.Count-1; i >= 0; i--)
		{		
			Transform t = contacts[i];
			// Unity's null test is true for destroyed objects, so this also catches transforms
			// destroyed while in contact.
			if(t == null)
			{
				contacts.RemoveAt(i);
			}
		}
	}
}
