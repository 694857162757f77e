/*
 * Fear level kept between 0 and 1 that rises by fearPerSecond each frame. It registers itself as
 * PlayerData.Fear in Awake.
 */
using UnityEngine;

public class PlayerFear : MonoBehaviour
{	
	public delegate void ChangeHandler(PlayerFear fear);
	public event ChangeHandler Change;
	
	public float fearPerSecond = 0.1f;
	
	private float amount;
	public float Amount
	{
		get { return amount; }
		set
		{
			amount = Mathf.Clamp(value, 0, 1);
			if(Change != null)
            {
                Change(this);
			}
		}
	}

	private void Awake ()
    {
		PlayerData data = gameObject.GetComponent<PlayerData>();
		
		if(data != null)
        {
			data.Fear = this;
		}	
	}
	
	private void Update ()
    {
		// At 0.1 per second, fear goes from 0 to 1 in 10 seconds; after that it stays clamped at 1
		// while Change still fires every frame.
		Amount += Time.deltaTime * fearPerSecond;
	}
}
