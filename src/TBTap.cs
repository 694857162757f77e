/*
 * Stores the tapping finger and position, then notifies listeners by event and by message; tapMode
 * is kept on the component, but RaiseTap never reads it.
 */
using System;
using UnityEngine;

[AddComponentMenu("FingerGestures/Toolbox/Tap")]
public class TBTap : TBComponent
{
	public enum TapMode
	{
		SingleTap,
		DoubleTap
	}

	public event EventHandler<TBTap> OnTap;

	public Message message = new Message( "OnTap" );

	public TapMode tapMode;

	public bool RaiseTap( int fingerIndex, Vector2 fingerPos )
	{
		FingerIndex = fingerIndex;
		FingerPos = fingerPos;

		// support event-style callbacks
		if( OnTap != null )
			OnTap( this );

		// support message-style callbacks
		Send( message );

		return true;
	}
}
