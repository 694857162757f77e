/*
 * Stores the pressing finger and its position, then notifies listeners through the OnLongPress
 * event and the configured message; the raise method always returns true.
 */
using System;
using UnityEngine;

[AddComponentMenu("FingerGestures/Toolbox/LongPress")]
public class TBLongPress : TBComponent
{
	public event EventHandler<TBLongPress> OnLongPress;

	public Message message = new Message( "OnLongPress" );

	public bool RaiseLongPress( int fingerIndex, Vector2 fingerPos )
	{
		FingerIndex = fingerIndex;
		FingerPos = fingerPos;

		// support event-style callbacks
		if( OnLongPress != null )
			OnLongPress( this );

		// support message-style callbacks
		Send( message );

		return true;
	}
}
