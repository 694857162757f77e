using UnityEngine;

public class ScrollingCameraTargetAttributes : MonoBehaviour {
	public Vector2 framing = new Vector2(0.5f, 0.5f);
	public float orthographicSize = 5f;
}
