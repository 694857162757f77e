/*
 * Names the two mobile target platforms, Android and iOS.
 */
using UnityEngine;

public enum ApplicationPlatform
{
	Android,
	iOS,
}
