/*
 * Scrolls this object's main texture against the player's movement, scaled by the object's z
 * depth, to give a parallax effect. The horizontal offset builds up over time. The vertical offset
 * reflects only the last frame's movement.
 */
using UnityEngine;

public class ParallaxController : MonoBehaviour 
{
	private float factor;
	private Vector3 lastPos;
	private Vector2 offset;
	public float speed;
	
	private float zIndexMultiplier = 0.001f;
	
	private Transform playerTransform;
	private Vector3 playerVelocity;
	
	void Start () 
	{
		// For example, z = 10 and speed = 2 give a factor of 0.02. A larger z moves the texture
		// further for the same player movement.
		factor = transform.position.z * zIndexMultiplier * speed;
		offset.x = 0;
		lastPos = transform.position;
		
		PlayerData p = GameObject.FindObjectOfType(typeof(PlayerData)) as PlayerData;
		if(p != null) { playerTransform = p.gameObject.transform; lastPos = playerTransform.position; }
	}
	
	void Update () 
	{
		if(playerTransform == null) { return; }
			
		Vector3 delta = playerTransform.position - lastPos;
		lastPos = playerTransform.position;
		offset.x -= delta.x * factor;
		offset.y = -delta.y * factor;
		
		renderer.material.SetTextureOffset("_MainTex", offset);
	}
}
