/*
 * Records which finger touched and where, then notifies listeners both through the OnFingerDown
 * event and by sending the configured message; always reports success.
 */
using System;
using UnityEngine;

[AddComponentMenu("FingerGestures/Toolbox/FingerDown")]
public class TBFingerDown : TBComponent {

	public event EventHandler<TBFingerDown> OnFingerDown;

	public Message message = new Message( "OnFingerDown" );

	public bool RaiseFingerDown( int fingerIndex, Vector2 fingerPos )
	{
		FingerIndex = fingerIndex;
		FingerPos = fingerPos;

		// event-style callback
		if( OnFingerDown != null )
			OnFingerDown( this );

		// message-style callback
		Send( message );

		return true;
	}
}
