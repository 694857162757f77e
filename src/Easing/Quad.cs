/*
 * Quadratic easing curves that take elapsed time t, start value b, total change c and duration d;
 * each returns b at t = 0 and b + c at t = d.
 */
using UnityEngine;
 
namespace Easing
{
	public class Quad 
	{
	    public static float EaseIn(float t, float b , float c, float d) {
	        return c*(t/=d)*t + b;
	    }
	    public static float EaseOut(float t, float b , float c, float d) {
	        return -c *(t/=d)*(t-2) + b;
	    }
	    public static float EaseInOut(float t, float b , float c, float d) {
	        if ((t/=d/2) < 1) return c/2*t*t + b;
	        return -c/2 * ((--t)*(t-2) - 1) + b;
	    }
	}
}
