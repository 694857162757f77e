using System.Collections;
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class AlienBullet : IEnemy
{
	#region Vars
	public EntityData parent;
	public float speed = 5f;
	public float speedSmoothing = 5f;
	public float maxVelocityChange = 5f;
    private float gravity;
	private float cachedSpeed;
	private Vector3 targetVelocity = Vector3.zero;
	private Vector3 tempVector = Vector3.zero;
	#endregion
	
	#region Unity Methods
	
	public void Awake()
	{
		this.cachedSpeed = this.speed;
		// Gravity is applied manually in FixedUpdate and is zero until the player hits the bullet.
		this.rigidbody.freezeRotation = true;
		this.rigidbody.useGravity = false;
	}
	
	/// <summary>
	/// A pooled bullet fired again is no longer stomped or stopped: it flies level at its speed
	/// (also when it left the screen before the deactivation coroutine restored the speed) and can
	/// hit the player.
	/// </summary>
	private void OnEnable()
	{
		this.speed = this.cachedSpeed;
		this.gravity = 0f;
		this.collider.enabled = true;
	}
	
	private void FixedUpdate()
	{
		// The layer is forced back to Enemy every step while the bullet is active.
		if(this.gameObject.layer != LayerMask.NameToLayer("Enemy"))
		{
            this.gameObject.layer = LayerMask.NameToLayer("Enemy");
		}
		
		this.CheckForDestruction();
		
		// The forward velocity is along the bullet's local z axis, scaled by speed. A smoothing
		// value of 1 or more in Lerp gives the target velocity outright.
		targetVelocity.x = 0;
		targetVelocity.y = 0;
		targetVelocity.z = 1f;
		targetVelocity = this.transform.TransformDirection(targetVelocity);
		targetVelocity *= this.speed;
		
		this.rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, targetVelocity, speedSmoothing);

		// add gravity after you have calculated the direction
		this.tempVector.x = 0;
		// Scaling by mass gives a constant acceleration of 'gravity' whatever the bullet's mass.
		this.tempVector.y = -(this.gravity*this.rigidbody.mass);
		this.tempVector.z = 0;
        this.rigidbody.AddForce(this.tempVector);
	}
	
	#endregion
	
	#region Helpers
	
	private void CheckForDestruction()
	{
        if (!SideScrollingCamera.IsVisible(this.collider, true))
		{
            // Leaving the screen returns the spine to the pool by deactivating it.
            this.gameObject.layer = CollisionLayer.PlayerIgnore;
			this.gameObject.SetActive(false);
		}
	}
	
	#endregion
	
	#region Collision Events
	
	void OnCollisionEnter(Collision collision)
	{
		// Stomped in this physics step (OnHitByPlayer turned the collider off): it only falls.
		if(!this.collider.enabled)
		{
			return;
		}
		
		if(collision.gameObject.tag == "Player")
		{
			PlayerController player = collision.gameObject.GetComponentInChildren<PlayerController>();
			if(player != null)
			{
				player.OnHitByEnemy(this.parent);
			}
		}
		// Pushes the bullet back by two velocity-steps before the deactivation coroutine runs.
		this.rigidbody.MovePosition(transform.position - rigidbody.velocity * 2f);
		this.StartCoroutine(DeactivateAfterFixedUpdate());
	}
	#endregion
	
	#region Overridden Events
	
	public override void OnHitByPlayer (PlayerController player)
	{
        this.gravity = 100f;
		this.gameObject.layer = CollisionLayer.PlayerIgnore;
		this.collider.enabled = false;
		player.Bounce();
	}
	
	public override void OnHitPlayer (PlayerController player)
	{
		this.collider.enabled = false;
		this.gameObject.layer = CollisionLayer.PlayerIgnore;
		this.gameObject.SetActive(false);
	}
	#endregion
	
	#region Coroutines
	
	/// <summary>
	/// Speed is set to 0 for one fixed step and one frame, then restored, so the pooled bullet
	/// keeps its speed for its next shot.
	/// </summary>
	private IEnumerator DeactivateAfterFixedUpdate()
	{
		float cachedSpeed = this.speed;
		this.speed = 0;
		yield return new WaitForFixedUpdate();
		yield return null;
		this.speed = cachedSpeed;
		this.gameObject.SetActive(false);
	}
	#endregion
}
