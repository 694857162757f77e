/*
 * Grappling hook fired at a chosen object. Fire tweens an instantiated hook from firePoint to the
 * target, retracting first when a target is already held. ReelTarget then sets attached, and
 * FixedUpdate pulls the player toward the target while pushing back on a target that has a
 * rigidbody. Update draws the rope while isActive and can auto-detach after a set time. Detach
 * tweens the hook home, and onDetachTweenComplete hides it.
 */
using UnityEngine;

[RequireComponent (typeof(LineRenderer))]
public class GrapplingHook : MonoBehaviour {
	
	// Set in editor
	public PlayerData playerData;
	public GameObject grapple_ref;
	// ----
	
	public float upForce = 80f;
	private float forceMultiplier = 1f;
	private Vector3 pushTarget = Vector3.zero;
	
	public GameObject firePoint;
	
	private GameObject currentTarget;
	private GameObject grappleKit;
	
	private LineRenderer lineRenderer;
	private GameObject player;
	protected bool canShoot = false;
	protected SideScrollingCamera ssc;
	private bool attached = false;
	private bool isActive = false;
	private bool hasFired = false;
	private bool autoDetach = false;
	
	private bool reset = false;
	
	private float timeAttached = 0f;
	
	private Tween fireTween, retractTween;
	private TweenChain chain;

	public float smoothTime = 0.3f;
	
	public GameObject CurrentTarget {
		get { return currentTarget; }
		
	}
	
	public bool Attached {
		get { return attached; }
	}
	
	public bool Active {
		// The hook and rope are shown: from the shot until the hook is back.
		get { return isActive; }
	}
	

	void Awake() {
		// One hook instance per component, hidden until it is fired.
		grappleKit = Instantiate(grapple_ref, Vector3.zero, Quaternion.identity) as GameObject;
		grappleKit.SetActive(false);
	}
	
	// Force apply
	void FixedUpdate() {
		if(attached && currentTarget != null) {
			//	set pushTarget to the current target position to push the player in that direction
			pushTarget = currentTarget.transform.position;
			pushTarget = new Vector3(pushTarget.x, pushTarget.y, 0);
			Vector3 dir = player.transform.position - 1.5f*Vector3.up - pushTarget;
			// Points from the target to a spot 1.5 units below the player, with x doubled. For a
			// player at (0,3) and a target at (2,4), dir is (-2,-1.5), becomes (-4,-1.5), and the
			// force is (4,1.5) times mass times multiplier.
			dir = new Vector3(dir.x*2f, dir.y, dir.z);
			player.rigidbody.AddForce(dir*-1*player.rigidbody.mass * forceMultiplier);
			if (currentTarget != null && currentTarget.rigidbody != null) {
				// Applies the opposite push to the target, scaled by the target's own mass.
				currentTarget.rigidbody.AddForce(dir*currentTarget.rigidbody.mass * forceMultiplier);
			}
		}
		

	}
	
	public void Initialise() {
		if(gameObject == null)
			return;
		
		ssc = SideScrollingCamera.GetActiveCamera();
		lineRenderer = gameObject.GetComponent<LineRenderer>();
		lineRenderer.SetWidth(0.1f, 0.1f);	
				
		player = playerData.gameObject;
		canShoot = true;
		hasFired = false;
		attached = false;
		isActive = false;		
	}
	
	void Update() {
		
		if(gameObject == null) {
			return;
		}
		
		if(isActive) {
			if(grappleKit == null)
				return;
			
			// Draw the rope from the fire point to the hook
			lineRenderer.SetVertexCount(2);
			lineRenderer.SetPosition (0, firePoint.transform.position);
			lineRenderer.SetPosition (1, grappleKit.transform.position);
            // Atan2(dx, dy) measures clockwise from +y, so 360 minus it turns the hook along the
            // rope; a hook straight to the right gives 270, which aims local up at +x.
            float angle = 360f - Mathf.Atan2((grappleKit.transform.position.x - firePoint.transform.position.x), (grappleKit.transform.position.y - firePoint.transform.position.y)) * Mathf.Rad2Deg;
            grappleKit.transform.eulerAngles = new Vector3(0, 0, angle);
		
		} else {
			
			// Remove rope
			lineRenderer.SetVertexCount(0);			
		}
		
		if(attached) {
			
			if(currentTarget != null) {
				// Keeps the hook on a target that moves.
				grappleKit.transform.position = currentTarget.transform.position;
			}
			
			timeAttached += Time.deltaTime;
			
			// Only Fire(null) sets autoDetach; the timer counts from ReelTarget.
			if(timeAttached > playerData.grapplingHookAutoDetachTime && autoDetach) {
				Detach ();
			}
		}
	}
	
	public bool HasUsedGun() {
		// True once a hook has reached a target and then been released; Fire and Initialise clear
		// hasFired.
		return !attached && hasFired;
	}
	
	private void ReelTarget(AbstractTween tween) {
		// Runs as the fire tween's onComplete.
		Go.removeTween(tween);
		
		if(currentTarget == null)
			return;

		pushTarget = currentTarget.transform.position;
		pushTarget = new Vector3(pushTarget.x, pushTarget.y, 0);
		
		// Play the attached animation while in the air after having grapple hooked a target
		player.animation.CrossFade("grappling-gun-hang", 0.2f, PlayMode.StopAll);
		// A pull of 10x stays on while attached, and Detach restores 1.
		forceMultiplier = 10f;
		attached = true;
		hasFired = true;
		
		timeAttached = 0f;
	}
	
	public bool Fire(GameObject target) {
		
		// While reset is true, a detach tween that finishes only clears the flag, so an older
		// detach can't hide a newly fired hook.
		reset = false;
		autoDetach = false;
		
		if(target != null) {
			
			if(player == null) {
				// Sets up lazily on the first shot.
				Initialise();
			}	
			
			isActive = true;
			reset = true;
			
			// player from idle to hook ready
			player.animation.CrossFade("grappling-gun-shoot", 0.2f, PlayMode.StopAll);
			
			hasFired = false;
			
			attached = false;
			
			if(firePoint == null) {
				firePoint = GameObject.Find("FirePoint");
			}
						
			grappleKit.SetActive(true);
			grappleKit.transform.position = firePoint.transform.position;
			
			Go.removeTween(fireTween);
			Go.removeTween(retractTween);
			// Removes the earlier tweens, and a detach still tweening the hook home, so an old chain
			// can't move the hook or call ReelTarget and an old detach can't hide it.
			Go.removeTween(chain);
			Go.killAllTweensWithTarget(grappleKit.transform);
			
			chain = new TweenChain();
			chain.autoRemoveOnComplete = true;

			// if already has a target, retract back before firing at new target		
			if(currentTarget != null) {
				// The target let go of is no longer in use.
				var heldTarget = currentTarget.GetComponent<GrapplingHookTarget>();
				if(heldTarget != null) {
					heldTarget.isInUse = false;
				}
				// Retargeting retracts for 0.2 s and then fires for 0.2 s.
				retractTween = new Tween(grappleKit.transform, 0.2f, new TweenConfig()
				                         .position(firePoint.transform.position, false)
				                         .setEaseType(EaseType.Linear));
				retractTween.autoRemoveOnComplete = true;
				chain.append(retractTween);
			}
	
			currentTarget = target;
			
			var grapplingTarget = currentTarget.GetComponent<GrapplingHookTarget>();
			if(grapplingTarget != null) {
				// Stays marked in use until Detach, or a shot at another target, clears it.
				grapplingTarget.isInUse = true;
			}

			fireTween = new Tween(grappleKit.transform, 0.2f, new TweenConfig()
			                      .position(currentTarget.transform.position, false)
			                      .setEaseType(EaseType.Linear)
			                      .onComplete(ReelTarget));
			
			fireTween.autoRemoveOnComplete = true;
			
			chain.append(fireTween);
			chain.play();
			
			EntityData.SendNotification((int)EntityAction.GrapplingHookFire);

			return true;

		} else {
			autoDetach = true;
		}
		
		return false;
	}
	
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
		
		if(grappleKit) {
			grappleKit.SetActive(false);
		}
	}
	
	protected void Detach(bool tween = true) {

		// Return back to idle state
		if(currentTarget != null) {
			var grapplingTarget = currentTarget.GetComponent<GrapplingHookTarget>();
			if(grapplingTarget != null) {
				grapplingTarget.isInUse = false;
			}
		}

		currentTarget = null;
		
		attached = false;
		forceMultiplier = 1f;
		
		Go.removeTween(fireTween);
		Go.removeTween(retractTween);
		Go.removeTween(chain);
		
		// With tween false or no hook or fire point, it finishes at once without moving the hook.
		if(tween && grappleKit != null && firePoint != null) {
				
			Go.to(grappleKit.transform, 0.2f, new TweenConfig()
				.position(firePoint.transform.position, false)
				.setEaseType(EaseType.Linear)
				.onComplete(onDetachTweenComplete));


			player.animation.CrossFade("grappling-gun-idle", 0.2f, PlayMode.StopAll);
			
		} else {
			onDetachTweenComplete(null);
		}
	}
	
	public void Destroy() {
		// Detach(false) hides the hook already; hiding it here as well does no harm.
		Detach(false);
		
		if(grappleKit) {
			grappleKit.SetActive(false);
		}
	}

	public void OnDestroy() {
		Go.removeTween(fireTween);
		Go.removeTween(retractTween);
		Go.removeTween(chain);
		Destroy();
	}

}
