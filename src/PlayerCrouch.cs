/*
 * Crouch settings that register themselves as PlayerData.Crouch on the same object during Awake.
 */
using UnityEngine;

public class PlayerCrouch : MonoBehaviour 
{
	public float colliderHeightModifier = 0.5f;
	public bool canCrouch = true;

	[System.NonSerialized]
	public bool isCrouching = false;
	
	private void Awake ()
    {
		PlayerData data = gameObject.GetComponent<PlayerData>();
		
		if(data != null)
        {
			data.Crouch = this;
		}
	}
}
