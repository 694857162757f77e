/*
 * Stomp speed and runtime stomp flags, registered as PlayerData.Stomp in Awake; both flags start
 * false each run.
 */
using UnityEngine;

public class PlayerStomp : MonoBehaviour
{
	[System.NonSerialized]
	public bool isStomping = false;
	[System.NonSerialized]
	public bool canStomp = false;

	public float speed = 60f;

	private void Awake ()
    {
		PlayerData data = gameObject.GetComponent<PlayerData>();
		
		if(data != null)
        {
			data.Stomp = this;
		}
	}
}
