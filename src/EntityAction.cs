/*
 * Actions an entity can perform, starting from None, with groups for pickups, boxes, chains and
 * the player's step. These are the ids passed to EntityData.SendNotification.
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
	ChainPull,
	
	// Player
	PlayerStep
};
