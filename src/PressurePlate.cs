/*
 * A switch that toggles on when something rests on its top face and back off a delay after the
 * last object leaves, tweening the button down and up to match. Collision callbacks feed
 * CheckForOnPlate and CheckForOffPlate, which share the list of objects on the plate and the
 * waiting flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PressurePlate : Switch {

	public GameObject button;
	public Vector3 buttonDownOffset;
	public float offDelay = 2;
	
	private List<GameObject> objectsOnPlate;
	private Vector3 buttonUpPosition;
	
	private bool isWaitingToToggleOff = false;
	
	public override void Start() {
		objectsOnPlate = new List<GameObject>();
		
		buttonUpPosition = button.transform.localPosition;
		
		base.Start();
	}
	
	#region Collider Handling
	
	private void OnCollisionEnter(Collision collision)
	{
		CheckForOnPlate(collision);
	}
	
	private void OnCollisionStay(Collision collision)
	{
		CheckForOnPlate(collision);
	}
	
	private void OnCollisionExit(Collision collision)
	{
		CheckForOffPlate(collision);
	}
	
	#endregion Collider Handling
	
	public override void Toggle()
	{
		base.Toggle();
		
		// Killing tweens on the button first stops an earlier bounce from fighting the new one.
		Go.killAllTweensWithTarget(button.transform);
		if (state == State.One) {
			Go.to(button.transform, 0.1f, new TweenConfig().localPosition( buttonUpPosition+buttonDownOffset, false).setEaseType(EaseType.ElasticOut));
		} else {
			Go.to(button.transform, 0.1f, new TweenConfig().localPosition( buttonUpPosition, false).setEaseType(EaseType.ElasticOut));
		}
	}
	
	private void CheckForOnPlate(Collision collision) {
		if (collision.contacts.Length == 0) return;
		
		if (IsOnPlate(collision.contacts, collision.transform.position))
		{
			isWaitingToToggleOff = false;
			// Cancels a pending delayed switch-off when something lands before the delay runs out.
			StopAllCoroutines();
			
			if (!objectsOnPlate.Contains(collision.gameObject)) {
				objectsOnPlate.Add(collision.gameObject);
			}
			
			if (_state == State.Zero)
			{
				Toggle();
			}
		}
	}
	
	private void CheckForOffPlate(Collision collision) {
		objectsOnPlate.Remove(collision.gameObject);
		// The off-delay starts only when the plate is on, empty and not already counting down, so
		// e.g. with a delay of 2 the plate turns off 2 seconds after the last object leaves unless
		// something lands again.
		if (_state == State.One && objectsOnPlate.Count == 0 && !isWaitingToToggleOff)
		{
			StartCoroutine(WaitAndToggle(offDelay));
		}
	}
	
	private IEnumerator WaitAndToggle(float duration)
	{
		isWaitingToToggleOff = true;
		yield return new WaitForSeconds(duration);
		Toggle();
	}
	
	private bool IsOnPlate(ContactPoint[] contacts, Vector3 position)
	{
		for (int i=0; i<contacts.Length; i++) {
			// A contact counts when its normal's y is the negative of the plate's up y within
			// 0.01, e.g. up (0,1,0) and normal (0,-1,0), meaning the object pushes on the top face
			// and not on a side.
			if (Mathf.Abs(transform.up.y + contacts[i].normal.y) < 0.01f) {
				return true;
			}
		}
		return false;
	}
}
