/*
 * Actions an entity can perform, starting from None, with groups for pickups, boxes and chains.
 */
using UnityEngine;

public enum EntityAction
{
	None,
	GrapplingHookFire,
	VictoryDance,
	Bounce,
	Pop,
	SwitchToggle,
	DoorOpen,
	
	// Pickups
	JellyBeanPickup,
	KeyPickup,
	SecondsPickup,
	ParcelPickup,
	
	// Box
	Pushing,
	Pulling,
	
	// Chain
	ChainPull
};
