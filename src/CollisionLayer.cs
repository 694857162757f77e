/*
 * Fixed physics layer indices. Shift one left by a value to build the bitmask that raycast calls
 * expect.
 */
using UnityEngine;


public class CollisionLayer {
	public static int Player = 8;
	public static int PlayerIgnore = 9;
	public static int Enemy = 10;
	public static int Environment = 12;
	public static int Selector = 11;
}
