/*
 * Jump tuning and per-jump runtime state, registered as PlayerData.Jump in Awake. The
 * NonSerialized fields start from their initializers rather than from saved scene values.
 */
using UnityEngine;

public class PlayerJump : MonoBehaviour
{
	public bool canJump = true;
	public float speed = 5f;
	public float height = 2f;
    public Vector3 direction = new Vector3(1, 1, 0);
    [System.NonSerialized]
	public float repeatTime = 0.05f;
	[System.NonSerialized]
	public float lastJumpTime = -10f;
    public bool isSwipeJump;
    public bool isJumpUp;

	[System.NonSerialized]
	public bool hasReachedApex = false;
	[System.NonSerialized]
	public float lastStartHeight;

	private void Awake ()
    {
		PlayerData data = gameObject.GetComponent<PlayerData>();
		
		if(data != null)
        {
			data.Jump = this;
		}
	}
}
