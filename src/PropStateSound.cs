/*
 * Serializable state-to-sound entry for props that exposes the base _state int as a PropState
 * value, casting in both directions.
 */
using UnityEngine;
using System;

[Serializable]
public class PropStateSound : BaseEntityStateSound 
{
	// -----------------------------------------------------------------------------------------------
	// Public Properties
	// -----------------------------------------------------------------------------------------------
	public PropState state { get{ return (PropState) _state; } set{ _state = (int) value; } }

}
