using UnityEngine;

/// <summary>
/// Shows its material on this renderer and scrolls the material's main texture by speed, in texture
/// offsets per second.
/// </summary>
public class TextureScroller : MonoBehaviour {
	public Vector2 speed;
	public Material material;

	private Vector2 offset;

	void Update() {
		offset += speed * Time.deltaTime;
		renderer.sharedMaterial = material;
		material.SetTextureOffset("_MainTex", offset);
	}
}
