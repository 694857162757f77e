/*
 * Reports a new touch only when exactly touchNumber fingers are down and exactly one of them began
 * this frame.
 */
using UnityEngine;

namespace LANROTO {
	public class Input {
		public static bool GetTouchBegan(int touchNumber)
		{
			Touch[] touches = UnityEngine.Input.touches;
			
			if (touches.Length != touchNumber)
			{
				return false;
			}
			
			int beganCount = 0;
			foreach (Touch t in touches)
			{
				if (t.phase == TouchPhase.Began)
				{
					beganCount++;
				}
			}
			
			// For example, with touchNumber 2 and both touches in Began, the count is 2, so the
			// result is false.
			return beganCount == 1;
		}	
	}
}
