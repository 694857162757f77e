/*
 * Installs a global FingerGestures touch filter that drops any touch whose ray from guiCamera
 * first hits a collider on layer 13. With no guiCamera set, every touch passes.
 */
using UnityEngine;

public class FingerGesturesGUIFilter : MonoBehaviour {
	
	public Camera guiCamera;
	
	void Start() {
		FingerGestures.GlobalTouchFilter = FingerGesturesGlobalTouchFilter;
	}
	
	bool FingerGesturesGlobalTouchFilter(int fingerIndex, Vector2 position)  {
		if (IsUIRegion(position)) {
			return false;
		}
		
		return true;
	}
	
	bool IsUIRegion(Vector2 position) {
		if (guiCamera == null) {
			return false;
		}
		
		RaycastHit hit;
		Ray ray = guiCamera.ScreenPointToRay(position);
		// Only the nearest hit is tested, so a closer collider on another layer lets the touch
		// through.
		if (Physics.Raycast(ray, out hit)) {
			return hit.collider.gameObject.layer == 13;
		}

		return false;
	}
}
