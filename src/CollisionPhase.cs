/*
 * Enter, Exit and Stay match the names of Unity's trigger and collision callbacks.
 */
using UnityEngine;

/// <summary>
/// This generic enum allows controllers and enemies to be hooked up in the
/// inspector to events like trigger enter, trigger exit
/// </summary>
public enum CollisionPhase
{
	Enter,
	Exit,
	Stay
}
