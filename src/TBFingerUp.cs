/*
 * Stores the finger index, position and hold time, then notifies the OnFingerUp event and sends
 * the message, so both kinds of listener can read TimeHeldDown.
 */
using System;
using UnityEngine;

[AddComponentMenu("FingerGestures/Toolbox/FingerUp")]
public class TBFingerUp : TBComponent {

	public event EventHandler<TBFingerUp> OnFingerUp;

	public Message message = new Message( "OnFingerUp" );

	public float TimeHeldDown { get; private set; }

	public bool RaiseFingerUp( int fingerIndex, Vector2 fingerPos, float timeHeldDown )
	{
		FingerIndex = fingerIndex;
		FingerPos = fingerPos;
		TimeHeldDown = timeHeldDown;

		// event-style callback
		if( OnFingerUp != null )
			OnFingerUp( this );

		// message-style callback
		Send( message );

		return true;
	}
}
