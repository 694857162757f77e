/*
 * Player states are numbered upward from Run at 0, so Idle is 3. Inspector lists of PlayerState
 * store these numbers, so reordering the enum remaps them.
 */
using UnityEngine;

// Define actions so the machine can pass a single string instead of verbose parameters
public enum PlayerState {
	Run = 0,
	Jump,
	Fall,
	Idle,
	KnockedOut,
	Crouch,
	Stomp,
	ClimbOff,
	ClimbLow,
	ClimbHigh,
	PushPull,
	Balloon,
	GrapplingHook,
	SpiderDeath,
	EnterScene,
	Camouflage,
	DeathForward,
	DeathBackward,
	DeathFall,
	ExitScene,
	Propulsion,
	DeathRagdoll,
	GrapplingHookTwo,
    Cannon,
	Teleport,
	BossDeath
};
