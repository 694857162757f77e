/*
 * Enemy states grouped as movement, patrol and combat, then entry, waiting and disabled. Their
 * order sets each state's number.
 */
using UnityEngine;

// Define enemy actions so the machine can pass a single string instead of verbose parameters
public enum EnemyState
{
	Idle,
	Walk,
	Run,
	Jump,
	Land,
	
	Patrol,
	Alert,
	Chase,
	Dash,
	ReturnToPatrol,
	Turn,
	Climb,
	ClimbOff,
	Attack,
	AttackRetreat,
	AnticipateRetreat,
	Threat,
	
	Enter,
	Wait,
	Disabled
};
