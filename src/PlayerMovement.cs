/*
 * Player movement that registers itself as PlayerData.Movement in Awake.
 */
using UnityEngine;

public class PlayerMovement : Movement
{
	private void Awake ()
    {
		PlayerData data = gameObject.GetComponent<PlayerData>();
		
		if(data != null)
        {
			data.Movement = this;
		}
	}
}
