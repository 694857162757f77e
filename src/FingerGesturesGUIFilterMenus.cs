/*
 * Replaces the global FingerGestures touch filter with one that accepts every touch.
 */
using UnityEngine;

public class FingerGesturesGUIFilterMenus : MonoBehaviour {	
	public Camera guiCamera;
	
	void Start() {
		FingerGestures.GlobalTouchFilter = FingerGesturesGlobalTouchFilter;
	}

	bool FingerGesturesGlobalTouchFilter(int fingerIndex, Vector2 position)  {

		return true;
	}
}
