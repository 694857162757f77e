using UnityEngine;
using System.Collections;

/// <summary>
/// Pooled projectile that flies along its forward axis and deactivates off screen or on contact.
/// </summary>
[RequireComponent (typeof (Rigidbody))]
public class CactusSpine : IEnemy
{
	public EntityData parent;
    public float speed = 5;
    public float speedSmoothing = 5;
    public float maxVelocityChange = 5;
    
    private Vector3 targetVelocity = Vector3.zero;
    private Vector3 tempVector = Vector3.zero;
    private float gravity;
    private float cachedSpeed;

	public void Awake()
    {
    	cachedSpeed = speed;
		// Turned off here so only the force added in FixedUpdate pulls the spine down.
		rigidbody.freezeRotation = true;
	    rigidbody.useGravity = false;
    }

    void FixedUpdate()
    {
    	// Reapplies the Enemy layer on every step.
    	if (gameObject.layer != LayerMask.NameToLayer("Enemy"))
    	{
    		gameObject.layer = LayerMask.NameToLayer("Enemy");
    	}

    	// Deactivating here still lets the rest of this step run on the inactive object.
    	CheckForDestruction();
    	
	    // Calculate how fast we should be moving
		targetVelocity.x = 0;
		targetVelocity.y = 0;
		targetVelocity.z = 1;
		// Local forward in world space, times speed.
		targetVelocity = transform.TransformDirection(targetVelocity);
		targetVelocity *= speed;
	
		// Lerp factor is speedSmoothing, 5 by default; Lerp clamps values above 1, so velocity
		// reaches the target at once.
		rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, targetVelocity, speedSmoothing);
	
		// We could also impose a force (good for consistency)
		tempVector.x = 0;
		// gravity is 0 until the player stomps the spine, then 100.
		tempVector.y = -gravity * rigidbody.mass;
		tempVector.z = 0;
		
		rigidbody.AddForce(tempVector);
    }

    private void CheckForDestruction()
    {
    	if (!SideScrollingCamera.IsVisible(collider, true))
		{
			gameObject.layer = CollisionLayer.PlayerIgnore;
			gameObject.SetActive(false);
		}
    }

    void OnCollisionEnter (Collision collision)
    {
	    // Stomped in this physics step (OnHitByPlayer turned the collider off): it only falls.
	    if (!collider.enabled)
	    {
	        return;
	    }

	    if (collision.gameObject.tag == "Player")
	    {
	        var playerController = collision.gameObject.GetComponentInChildren<PlayerController>();
	        if (playerController != null)
	        {
	            playerController.OnHitByEnemy(parent);
	        }
	    }

        // Hidden right away; the object is deactivated one physics step later.
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        SetRenderersActive(renderers, false);

        // Stop further from further movement
        rigidbody.MovePosition(transform.position - rigidbody.velocity * 2);
	    // Waits a step so the collision finishes before the object is deactivated.
	    StartCoroutine(DeactivateAfterFixedUpdate());
	}

	public override void OnHitByPlayer(PlayerController player)
	{
		// A stomped spine falls out of play, and the player bounces off it.
		gravity = 100;
		gameObject.layer = CollisionLayer.PlayerIgnore;
		// OnEnable turns the collider back on and clears the gravity when the spine is reused.
		collider.enabled = false;
		player.Bounce();
	}
	
	public override void OnHitPlayer(PlayerController player)
	{
		collider.enabled = false;
		gameObject.layer = CollisionLayer.PlayerIgnore;
		gameObject.SetActive(false);
	}
	
	private void SetRenderersActive(Renderer[] renderers, bool val)
    {
        if (renderers == null)
        {
          return;
        }
        else
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].enabled= val;
            }
        }
    }

    void OnEnable()
    {
    	// Restores speed, gravity and the collider when a pooled spine is fired again.
    	speed = cachedSpeed;
    	gravity = 0;
    	collider.enabled = true;
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        SetRenderersActive(renderers, true);
    }

    IEnumerator DeactivateAfterFixedUpdate()
    {
    	// Saves speed before zeroing it so the spine holds still until it is deactivated; a second
    	// collision before then finds it already zero and keeps the saved speed.
    	if (speed != 0)
    	{
    		cachedSpeed = speed;
    	}
    	speed = 0;
    	
    	yield return new WaitForFixedUpdate();
    	// A further frame after the physics step before deactivating.
    	yield return null;

    	speed = cachedSpeed;

        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        SetRenderersActive(renderers, true);
    	
	    gameObject.SetActive(false);
    }
}
