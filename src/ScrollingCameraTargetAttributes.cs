using UnityEngine;

/// <summary>
/// Sits on the camera's target: where in the view the target is framed, in viewport units, and
/// the camera's orthographic size. SideScrollingCamera reads both every frame.
/// </summary>
public class ScrollingCameraTargetAttributes : MonoBehaviour {
	public Vector2 framing = new Vector2(0.5f, 0.5f);
	public float orthographicSize = 5f;
}
