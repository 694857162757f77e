/*
 * Hauls the spider up out of view on a web. On entry it fires the web end toward a point above the
 * screen at the spider's own x, and a tween moves it there after a 0.3 s delay. When that tween
 * completes, ReelTarget turns off the collider and starts the pull in FixedUpdate, with a
 * three-second coroutine as a backstop. Detach then removes the web, snaps the spider to the point
 * and switches to Threat. While the web is active, Update redraws the line between the spinneret
 * and the web end.
 */
using UnityEngine;
using System.Collections;
using LANROTO.PathFinding;

public class SpiderAnticipateRetreatState : EnemySpiderState {
	private Vector3 currentTarget;
	private GameObject webLineEnd;
	private GameObject player;

	protected bool canShoot;
	private Vector3 lookTarget;

	public float upForce = 80;

	private float forceMultiplier = 1;
	private Vector3 pushTarget = Vector3.zero;
	private bool attached;
	private bool isActive;
	private float timeAttached;

	public float minAutoDetattachTime = 0.35f;
	public float smoothTime = 0.3f;

	private Vector3 velocity = Vector3.zero;

	protected override void OnEnter(){
		base.OnEnter ();
		velocity = Vector3.zero;
		spiderData.spiderSenses.Disable ();
		
		// A screen y of the screen height plus 50 pixels lies just past the top edge, so the
		// target is off screen directly above the spider.
		Vector3 target = SideScrollingCamera.GetActiveCamera ().camera.ScreenToWorldPoint (new Vector3 (0, Screen.height + 50));
		Fire (new Vector3 (transform.position.x, target.y, 0));
	}

	public override void FixedUpdate(){
		if (attached) {
			Vector3 antiGrav = transform.position - pushTarget;
			// Doubling the horizontal offset makes the pull correct sideways drift harder. For
			// example, an offset of (0.5, -3, 0) becomes (1, -3, 0), and with forceMultiplier at
			// 10 the force is (-10, 30, 0).
			antiGrav = new Vector3(antiGrav.x * 2, antiGrav.y, antiGrav.z);
			rigidbody.AddForce (antiGrav * -1 * forceMultiplier);
			transform.position = Vector3.SmoothDamp(transform.position,pushTarget,ref velocity, .5f);
			// Detaches once the weighted squared offset falls under 0.3, which is about 0.55 units
			// when the spider is straight below the point.
			if(antiGrav.sqrMagnitude < 0.3f){
				Detach ();
			}
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(0.1f, 0, -0.8f)), Time.deltaTime * movement.rotationSmoothing);
		}
	}

	protected override void OnExit(){
		// This replaces the base exit entirely. It only stops the controller's coroutines, which
		// cancels a pending SafetySwitch.
		controller.StopAllCoroutines ();

	}
	public override void Update(){
		if (isActive) {
			//update linerenderer active
			lineRenderer.SetVertexCount (2);
			lineRenderer.SetPosition (0, firePoint.transform.position);
			lineRenderer.SetPosition (1, webLineEnd.transform.position);
		} else {
			lineRenderer.SetVertexCount (0);
		}

		if (attached) {
			timeAttached += Time.deltaTime;
		}
	}

	//a safety switch. 
	IEnumerator SafetySwitch ( ) {
		// If the pull has not reached the point within three seconds, Detach runs anyway.
		yield return new WaitForSeconds(3);
		Detach ();
	}
	private void ReelTarget (AbstractTween tween)
	{
		pushTarget = currentTarget;
		pushTarget = new Vector3 (pushTarget.x, pushTarget.y, 0);
		gameObject.collider.enabled = false;
		forceMultiplier = 10;
		attached = true;
		timeAttached = 0;
		controller.StartCoroutine (SafetySwitch ());
	}

	public void Fire (Vector3 target)
	{
		// Firing at the current target again does nothing, so repeated calls do not restart the
		// tween. Detach resets currentTarget to zero so that the next entry fires again.
		if (target != currentTarget) {
			attached=false;
			if (webLineEnd == null) {
				// The web end object is created once and reused until Detach destroys it.
				webLineEnd = Object.Instantiate (Resources.Load ("Items/SpiderWeb"), firePoint.transform.position, Quaternion.identity) as GameObject;
			}
			isActive = true;
			tweenChain = new TweenChain ();
			currentTarget = target;
			tweenMain = new Tween (webLineEnd.transform, 0.4f, new TweenConfig ().position (currentTarget, false).setEaseType (EaseType.CircOut).onComplete (ReelTarget));
			tweenChain.appendDelay(0.3f);
			tweenChain.append (tweenMain);
			tweenChain.play ();
		}
	}

	public void TargetReached (Vector3 target)
	{
	}

	protected void Detach(){
		isActive = false;
		Object.Destroy (webLineEnd);
		data.State = (int)EnemyState.Threat;
		// Leaves the spider still at the pull point with gravity off before Threat takes over.
		rigidbody.useGravity = false;
		transform.position = pushTarget;
		rigidbody.velocity = Vector3.zero;
		currentTarget = Vector3.zero;
		attached = false;
		forceMultiplier = 1;
	}
}
