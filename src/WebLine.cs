/*
 * Grapple line for the player. Fire tweens a grapple end from the fire point to the target in
 * 0.2s. When the tween completes, ReelTarget starts a pull that FixedUpdate applies each step.
 * Update draws the line while it is active. Detach tweens the end back and destroys it.
 * TargetReached triggers Detach once the player has been attached long enough. Initialise must
 * supply the player before any attach.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class WebLine : MonoBehaviour {
	public PlayerData playerData;
	public GameObject firePoint;
	
	
	private GameObject currentTarget;
	private GameObject webLineEnd;
	private LineRenderer lineRenderer;
	private GameObject player;
	protected bool canShoot;
	private Vector3 lookTarget;
	protected SideScrollingCamera ssc;
	private bool attached;
	private bool isActive;
	private bool hasFired;
	private float timeAttached;
	
	public float upForce = 80f;
	/// <summary>
	/// 1 while free, raised to 10 while attached.
	/// </summary>
	private float forceMultiplier = 1f;
	private Vector3 pushTarget = Vector3.zero;
	
	public float minAutoDetattachTime = 0.35f;
	public float smoothTime = 0.3F;
	
	private void FixedUpdate()
	{
		if (attached)
		{
			// Pulls the point 1.5 below the player toward the target, with x weighted double. For
			// example, player (0,5,0) and target (4,2,0) give (-4,1.5,0), then (-8,1.5,0), then a
			// force of (8,-1.5,0) times mass times the multiplier.
			var pushDirection = player.transform.position - 1.5f * Vector3.up - pushTarget;
			pushDirection = new Vector3(pushDirection.x * 2, pushDirection.y, pushDirection.z);
			player.rigidbody.AddForce(pushDirection * -1 *
											player.rigidbody.mass * 
											forceMultiplier);
		}
	}
	
	public void Initialise(GameObject player) {
		this.player = player;
		canShoot = true;
	}
	
	private void Start()
	{
		ssc = SideScrollingCamera.GetActiveCamera();
		gameObject.AddComponent<LineRenderer>();
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.SetWidth (.1f, .1f);
	}
	
	private void OnDestroy()
	{
	}
	
	private void Update()
	{
		if (isActive) {
			// Two vertices draw the line; zero hides it.
			lineRenderer.SetVertexCount(2);
			lineRenderer.SetPosition(0, firePoint.transform.position);
			lineRenderer.SetPosition(1, webLineEnd.transform.position);
		}
		else {
			lineRenderer.SetVertexCount(0);
		}
		if (attached)
		{
			// Only time spent attached counts toward the auto-detach threshold.
			timeAttached += Time.deltaTime;
		}
	}
	
	public bool HasUsedGun() {
		// True once a shot has attached and then let go. A new shot clears hasFired again.
		return !attached && hasFired;
	}
	
	private void ReelTarget(AbstractTween tween)
	{
		pushTarget = currentTarget.transform.position;
		// z is flattened to 0 so the pull stays in the side-scrolling plane.
		pushTarget = new Vector3(pushTarget.x, pushTarget.y, 0);
		forceMultiplier = 10;
		
		attached = true;
		hasFired = true;
		timeAttached = 0f;
	}
	
	public bool Fire(GameObject target)
	{
		// Only a new non-null target starts a shot. A null or repeated target detaches if attached
		// and returns false.
		if(target != null && target != currentTarget)
		{
			hasFired = false;
			attached = false;
			// The attach timer restarts with each shot, so an earlier attach can't let the new line go.
			timeAttached = 0f;
			
			if (firePoint == null) {
				firePoint = GameObject.Find ("FirePoint");
			}
			
			if (webLineEnd == null) {
				// The end is loaded once and reused across shots until a detach tween destroys it.
				webLineEnd = Instantiate(Resources.Load("Items/Grapple"), firePoint.transform.position, Quaternion.identity) as GameObject;
			}
			// A detach still tweening the reused end back is dropped, so its callback can't destroy it.
			Go.killAllTweensWithTarget(webLineEnd.transform);
			
			isActive = true;
			
			var tweenChain = new TweenChain();
			currentTarget = target;
			
			// The tween heads for the target's position at firing time, and ReelTarget starts the
			// pull when it arrives.
			var tween = new Tween(webLineEnd.transform, 0.2f, new TweenConfig().position( currentTarget.transform.position, false).setEaseType(EaseType.Linear).onComplete(ReelTarget));
			tweenChain.append(tween);
			tweenChain.play();
			
			return true;
		}
		else if (attached) {
			Detach();
		}
		
		return false;
	}
	
	public void TargetReached(GameObject target)
	{
		// Ignores other targets, and with the default 0.35 it waits until the player has been
		// attached longer than that.
		if (target == currentTarget && timeAttached > minAutoDetattachTime)
		{
			Detach ();
		}
	}
	
	protected void onDetachTweenComplete(AbstractTween tween)
	{
		// Hides the line and destroys the end, so the next shot loads a fresh one.
		isActive = false;
		Destroy(webLineEnd);
	}
	
	protected void Detach()
	{	
		if (webLineEnd != null)
		{
			// The flags below reset at once, so the pull stops before the end finishes returning.
			Go.to(webLineEnd.transform, 0.2f, new TweenConfig().position(firePoint.transform.position, false).setEaseType(EaseType.Linear).onComplete(onDetachTweenComplete));
		}
		
		currentTarget = null;
		attached = false;
		forceMultiplier = 1f;
	}
}
