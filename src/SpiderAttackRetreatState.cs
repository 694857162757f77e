/*
 * Carries the caught player off the top of the screen. On entry the spider stops, its collider
 * goes off and a web end is tweened toward a point far above the screen. When the web lands,
 * ReelTarget plays the flailing clip on the player and the hang clip on the spider and swings the
 * spider over. Retreat then frees the player from collisions and gravity and tweens the spider up
 * to the web point. Fire also asks the scene transition to reload the current level.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class SpiderAttackRetreatState : EnemySpiderState {
	private Vector3 currentTarget;
	private GameObject webLineEnd;
	private GameObject player;

	protected bool canShoot;
	private Vector3 lookTarget;
	public float upForce = 80;

	private Vector3 pushTarget = Vector3.zero;
	
	private bool isActive;
	private float startTime;
	private float duration;

	protected override void OnEnter(){
		base.OnEnter ();
		gameObject.rigidbody.velocity = Vector3.zero;
		gameObject.collider.enabled = false;
		// A screen y 1000 pixels past the screen height puts the target far above the visible
		// area.
		Vector3 target = SideScrollingCamera.GetActiveCamera ().camera.ScreenToWorldPoint (new Vector3 (0, Screen.height + 1000));
		Fire (new Vector3 (transform.position.x, target.y, 0));
	}

	protected override void OnExit(){
	}
	public override void Update(){
		// Zeroing the velocity every frame holds the spider against physics while tweens move it.
		gameObject.rigidbody.velocity = Vector3.zero;
		if (isActive) {
			//update linerenderer active
			lineRenderer.SetVertexCount (2);
			lineRenderer.SetPosition (0, firePoint.transform.position);
			lineRenderer.SetPosition (1, webLineEnd.transform.position);
		} else {
			lineRenderer.SetVertexCount (0);
		}
	}

	private void Death(AbstractTween tween){

		// Only removes the finished tween. Nothing else happens at the end of the retreat.
		Go.removeTween (tween);

	}

	private void ReelTarget (AbstractTween tween)
	{
		spiderData.spiderTarget.animation.CrossFade("death-above-flailing",0.1f,PlayMode.StopAll);
		gameObject.animation.CrossFade("hang",0.1f,PlayMode.StopAll);
		// A 0.2 s absolute rotation to (90, 180, 0) comes first, and Retreat runs only after it
		// finishes.
		Go.to(transform,0.2f,new TweenConfig().rotation(new Vector3(90,180,0),false).setEaseType(EaseType.CircOut).onComplete(Retreat));
	}
	private void Retreat(AbstractTween tween){
		gameObject.collider.enabled = false;
		spiderData.spiderTarget.collider.enabled = false;
		spiderData.spiderTarget.rigidbody.mass = 1;
		spiderData.spiderTarget.rigidbody.useGravity = false;
		pushTarget = currentTarget;
		pushTarget = new Vector3 (pushTarget.x, pushTarget.y, 0);
		Go.to(transform,0.5f,new TweenConfig().position(pushTarget,false).setEaseType(EaseType.CircOut).onComplete(Death));
	}

	public void Fire (Vector3 target)
	{
		if (target != currentTarget) {
			if (webLineEnd == null) {
				webLineEnd = Object.Instantiate (Resources.Load ("Items/SpiderWeb"), firePoint.transform.position, Quaternion.identity) as GameObject;
			}
			isActive = true;
			TweenChain tweenChain = new TweenChain ();
			currentTarget = target;
			Tween tweenMain = new Tween (webLineEnd.transform, 0.4f, new TweenConfig ().position (currentTarget, false).setEaseType (EaseType.CircOut).onComplete (ReelTarget));
			tweenChain.appendDelay(0.3f);
			tweenChain.append (tweenMain);
			tweenChain.play ();
		}
		// This runs on every call, outside the target check, so the reload is requested as soon as
		// the web fires, while the tweens are still running.
		GameData.Instance.SceneTransition.LoadScene (Application.loadedLevel, "death");
	}
}
