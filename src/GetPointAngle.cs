/*
 * On every GUI pass, draws in the top-left corner the mouse angle in degrees from the screen
 * origin, measured from the vertical. Atan2(x, y) gives 45 at (100, 100), 90 at (100, 0) and 0 at
 * (0, 100).
 */
using UnityEngine;

public class GetPointAngle : MonoBehaviour {
	
	private float newangle;
	private Vector2 fingerpoint = Vector2.zero;
	private Vector3 newfingerpoint = Vector3.zero;
	private Vector3 neworginalpoint = Vector3.zero;
	 
	void Start () {
	 
	}
	 
	void OnGUI () {
		fingerpoint = Input.mousePosition;
		newfingerpoint = new Vector3(fingerpoint.x, fingerpoint.y, 0);
		neworginalpoint = new Vector3(0,0, 0);
		newangle = Mathf.Atan2( newfingerpoint.x -  neworginalpoint.x, newfingerpoint.y - neworginalpoint.y) * Mathf.Rad2Deg;
		GUI.Label(new Rect(10, 10, Screen.width, 20), (newangle + "  " + newfingerpoint + "  " + neworginalpoint));
	}
}
