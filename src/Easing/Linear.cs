using UnityEngine;
 
namespace Easing
{
	/// <summary>
	/// Linear easing, where t is elapsed time, b the start value, c the change and d the duration.
	/// </summary>
	public class Linear 
	{
	    public static float Ease(float t, float b , float c, float d) {
	        return c*t/d + b;
	    }
	}
}
