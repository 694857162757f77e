using UnityEngine;

public class TextureScroller : MonoBehaviour {
	public Vector2 speed;
	public Material material;
}
