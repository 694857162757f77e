/*
 * Four directions for a fan, with the names written in lowercase.
 */
using UnityEngine;

public enum FanDirection
{
	left,
	right,
	up,
	down
}
