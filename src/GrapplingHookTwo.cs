/*
 * Drives a grappling hook: Fire sends a separately instantiated hook object from the fire point to
 * a target with tweens, ReelTarget marks it attached when it lands, FixedUpdate then pulls the
 * player toward the target and pushes a target rigidbody back toward the player, and Detach tweens
 * the hook home before onDetachTweenComplete hides it. Update draws the rope while active and can
 * auto-detach after a time limit. The flags attached, isActive, hasFired, reset and autoDetach are
 * shared by these methods and by tween callbacks, so the order in which they are set matters.
 * Update uses lineRenderer, which Initialise assigns; Fire calls Initialise while player is still
 * unset.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class GrapplingHookTwo : MonoBehaviour {
	public PlayerData playerData;
	public GameObject grapple_ref;
	public GameObject firePoint;
	
	public float upForce = 80;
 	
	private GameObject currentTarget;
	private GameObject grappleKit;
	private LineRenderer lineRenderer;
	
	private GameObject player;
	protected bool canShoot;
	protected SideScrollingCamera ssc;
	
	private bool attached;
    private float forceMultiplier = 1f;
	private bool isActive;
	private bool hasFired;
	private bool autoDetach;
	private bool reset;
	
	private float timeAttached;
	
	private Tween fireTween, retractTween;
	private TweenChain chain;
	
	/// <summary>
	/// Attached while the hook pulls; Active from the shot until the hook is back.
	/// </summary>
	public bool Attached { get { return attached; } }
	public bool Active { get { return isActive; } }

	private Vector3 pushTarget = Vector3.zero;
	
	public float smoothTime = .3f;
	
    void Awake()
    {
        // The hook is instantiated at the origin as its own scene object, not a child of this one,
        // and is only shown and positioned once Fire runs.
        grappleKit = Instantiate(grapple_ref, Vector3.zero, Quaternion.identity) as GameObject;
    }

	void FixedUpdate () {
		if(attached) {
			// now add the force behind our push
            pushTarget = currentTarget.transform.position;
            pushTarget = new Vector3(pushTarget.x, pushTarget.y, 0);
			// Worked example: player at (0,0) and target at (3,4) give pushForce (-3,-4), which
			// becomes (-6,-4) after the x component is doubled, so horizontal pull is twice as
			// strong as vertical.
			Vector3 pushForce = player.transform.position - pushTarget;
            pushForce = new Vector3(pushForce.x * 2, pushForce.y, pushForce.z);


                // Negating the vector points it from the player toward the target; scaling by mass
                // keeps acceleration independent of mass, and forceMultiplier is 10 after
                // ReelTarget, so in the example the player gets (60,40) times its mass.
                player.rigidbody.AddForce(pushForce * -1 * player.rigidbody.mass * forceMultiplier);
				
			if(currentTarget != null && currentTarget.rigidbody != null) {
				// The un-negated vector points from the target toward the player, so a movable
				// target is dragged in while the player is pulled out.
				currentTarget.rigidbody.AddForce(pushForce * currentTarget.rigidbody.mass * forceMultiplier);
			}
		}
	}
	
	/// <summary>
	/// Resets the shot flags, fetches the line renderer and takes the player object from
	/// playerData.
	/// </summary>
	public void Initialise() {
		if(gameObject == null) return;
		ssc = SideScrollingCamera.GetActiveCamera();
		lineRenderer = gameObject.GetComponent<LineRenderer>();
		lineRenderer.SetWidth(0.1f, 0.1f);
		player = playerData.gameObject;
		canShoot = true;
		hasFired = false;
		attached = false;
		isActive = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(gameObject == null) return;
		
		// While the hook is out, the rope is a two-point line from the fire point to the hook,
		// rebuilt every frame.
		if(isActive) {
			if(grappleKit == null) return;
			if(currentTarget != null) {
			grappleKit.transform.position = currentTarget.transform.position;
			}
			lineRenderer.SetVertexCount(2);
			lineRenderer.SetPosition(0, firePoint.transform.position);
			lineRenderer.SetPosition(1, grappleKit.transform.position);
			// Rotates the hook so its local up axis points from the fire point toward it: directly
			// above gives atan2(0, dy) = 0 and an angle of 360, directly to the right gives
			// atan2(dx, 0) = 90 and an angle of 270, a clockwise quarter turn.
			float angle = (360f - (Mathf.Atan2((grappleKit.transform.position.x - firePoint.transform.position.x), (grappleKit.transform.position.y - firePoint.transform.position.y)) * Mathf.Rad2Deg));
			grappleKit.transform.eulerAngles = new Vector3(0, 0, angle);
		} else {
			// With zero vertices nothing is drawn once the hook is back.
			lineRenderer.SetVertexCount(0);
		}
		
		if(attached) {
			timeAttached += Time.deltaTime;
			// autoDetach is only set by Fire(null), so calling Fire without a target while
			// attached arms the timer; Fire with a target clears it again.
			if(timeAttached > playerData.grapplingHookAutoDetachTime && autoDetach) {
				Detach();
			}
		}
	}
	
	
	/// <summary>
	/// True only after a hook has latched (ReelTarget set hasFired) and has since been released;
	/// the next Fire clears hasFired again.
	/// </summary>
	public bool HasUsedGun() {
		return (!attached && hasFired);
	}

    /// <summary>
    /// Completion callback of the fire tween, run when the hook reaches the target; it turns the
    /// shot into an attachment that FixedUpdate starts pulling on.
    /// </summary>
    private void ReelTarget (AbstractTween tween) 
    {
        Go.removeTween(tween);
        // A target destroyed during the flight leaves the hook out without attaching.
        if (currentTarget == null) {
            return;
        }
        pushTarget = currentTarget.transform.position;
        pushTarget = new Vector3(pushTarget.x, pushTarget.y, 0);
        // Safety check for hang animation
        float distance = (pushTarget.y - player.transform.position.y);
        // The hang animation plays only when the target is at least 4 units above the player, e.g.
        // a target at y 10 and player at y 5 qualifies, one at y 8 does not.
        if (distance >= 4f)
            player.animation.CrossFade("grappling-gun-hang", 0.2f, PlayMode.StopAll);

        // Raises the pull strength tenfold for the whole attachment; Detach restores it to 1.
        forceMultiplier = 10f;

        attached = true;
        hasFired = true;
        timeAttached = 0;
    }
	
	public bool Fire(GameObject target) {
		reset = false;
		autoDetach = false;
		
		if(target != null) {
			if(player == null) Initialise();
			
			isActive = true;
			// Setting reset tells onDetachTweenComplete that a new shot has started, so a pending
			// detach completion does not deactivate the hook.
			reset = true;
			player.animation.CrossFade("grappling-gun-shoot", 0.2f, PlayMode.StopAll);
			hasFired = false;
			attached = false;
			
			if(firePoint == null)
				firePoint = GameObject.Find("FirePoint");
			
			grappleKit.SetActive(true);
			grappleKit.transform.position = firePoint.transform.position;
		
			Go.removeTween(fireTween);
			Go.removeTween(retractTween);
            Go.removeTween(chain);
            // A detach still tweening the kit home is dropped too, so its callback can't hide this shot.
            Go.killAllTweensWithTarget(grappleKit.transform);
            chain = new TweenChain();
            chain.autoRemoveOnComplete = true;

            if (currentTarget != null) {
                // The target let go of is no longer in use.
                GrapplingHookTarget held = currentTarget.GetComponent<GrapplingHookTarget>();
                if (held != null) {
                    held.isInUse = false;
                }
                // When re-firing while holding a target, the hook first flies back to the fire
                // point in 0.2 s and then on to the new target in another 0.2 s, 0.4 s in total
                // via the chain.
                retractTween =
                    new Tween(grappleKit.transform, 0.2f, new TweenConfig().position(firePoint.transform.position, false).setEaseType(EaseType.Linear));
                retractTween.autoRemoveOnComplete = true;
                chain.append(retractTween);
            }

            currentTarget = target;

            GrapplingHookTarget ght = currentTarget.GetComponent<GrapplingHookTarget>();
            if (ght != null) {
                ght.isInUse = true;
            }

            // Aims at the target's position as it is now; ReelTarget runs when this leg finishes.
            fireTween = new Tween(grappleKit.transform, 0.2f, new TweenConfig().position(currentTarget.transform.position, false).setEaseType(EaseType.Linear).onComplete(ReelTarget));
            fireTween.autoRemoveOnComplete = true;
            chain.append(fireTween);


            chain.play();
	
		    EntityData.SendNotification((int)EntityAction.GrapplingHookFire);
            
			return true;
		} else {
			autoDetach = true;
			
			return false;
		}
	}
	
	#region Event Handlers
	
	/// <summary>
	/// Ends a shot: clearing isActive stops the rope drawing in Update, and all hook tweens are
	/// dropped before the hook object is hidden.
	/// </summary>
	protected void onDetachTweenComplete(AbstractTween tween) {
		// Only a detach tween's callback is skipped; a detach without a tween always finishes.
		if(reset && tween != null) {
			reset = false;
			return;
		}
		
		isActive = false;
		Go.removeTween(tween);
		Go.removeTween(fireTween);
		Go.removeTween(retractTween);
	    Go.removeTween(chain);

        if (grappleKit)
            grappleKit.SetActive(false);
	}
	
	#endregion Event Handlers
	
	/// <summary>
	/// Releases the target's in-use flag and stops pulling; with tween true and the hook and fire
	/// point present, the hook flies back in 0.2 s and the idle animation plays, otherwise the shot
	/// ends at once.
	/// </summary>
	protected void Detach(bool tween = true) {
        // Clear game objects
        if (currentTarget != null) {
            GrapplingHookTarget ght = currentTarget.GetComponent<GrapplingHookTarget>();
            if (ght != null) {
                ght.isInUse = false;
            }
        }
        currentTarget = null;
		attached = false;
        forceMultiplier = 1;

        // Kill existing tweens
		Go.removeTween(fireTween);
		Go.removeTween(retractTween);
	    Go.removeTween(chain);

		if(tween && grappleKit != null && firePoint != null) {
			Go.to(grappleKit.transform, 0.2f, new TweenConfig().position(firePoint.transform.position, false).setEaseType(EaseType.Linear).onComplete(onDetachTweenComplete));
            player.animation.CrossFade("grappling-gun-idle", 0.2f, PlayMode.StopAll);
		} else {
			onDetachTweenComplete(null);
		}
    }

    /// <summary>
    /// Detaches without the return tween, so the hook is hidden immediately.
    /// </summary>
    public void Destroy()
	{
        Detach(false);
        if (grappleKit)
            grappleKit.SetActive(false);
	}
    
    /// <summary>
    /// Drops any running tweens before the component goes away, then detaches and hides the hook.
    /// </summary>
    public void OnDestroy() {
        Go.removeTween(fireTween);
		Go.removeTween(retractTween);
		Go.removeTween(chain);
        Destroy();
    }
}
