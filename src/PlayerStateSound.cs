/*
 * Serializable state-to-sound entry for the player. state and frequency are typed views over the
 * base class's _state and _frequency fields, and state is cast between PlayerState and int in both
 * directions.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerStateSound : BaseEntityStateSound
{
	// -----------------------------------------------------------------------------------------------
	// Public Properties
	// -----------------------------------------------------------------------------------------------
	public PlayerState state { get{ return (PlayerState) _state; } set{ _state = (int) value; } }
	public int frequency { get{ return _frequency; } set{ _frequency = value; } }
	
}
