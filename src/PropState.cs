/*
 * A prop is either at rest, Idle, or Moving.
 */
using UnityEngine;

// Define actions so the machine can pass a single string instead of verbose parameters
public enum PropState {
	Idle,
	Moving
};
