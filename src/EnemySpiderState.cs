/*
 * Shared base for every spider state. On entry it caches the spider's and player's components,
 * looks up the target and the spinneret by scene name only when they are unset, and records the
 * spider's position as the web anchor, then runs the base entry. On exit it flags the state as
 * killed, runs the subclass CleanUp hook and then stops every tween on the spider. Subclasses
 * therefore put their teardown in CleanUp and name their next state in SetState.
 */
using UnityEngine;
using LANROTO.PathFinding;

public abstract class EnemySpiderState : BaseEnemyState
{
	protected GameObject firePoint;
	protected Vector3 attachedPosition;
	protected LineRenderer lineRenderer;
	protected Tween tweenMain;
	protected TweenChain tweenChain;
	protected bool wasKilled;

	protected SpiderData spiderData;
	protected PlayerData playerData;
	protected SpiderMovement spiderMovement;
	protected EntityPathPainter playerPathFinder;
	protected EnemyPathFinder pathFinder;

	protected string stateName;

	public override void OnCollisionEnter (Collision collision)
	{
	}

	protected override void OnEnter ()
	{
		// Used only for naming.
		stateName = ((EnemyState)data.State).ToString ();
		wasKilled = false;
		spiderData = data as SpiderData;
		spiderMovement = (SpiderMovement)movement;
		//ensures its replaced or else there is no target
		if (spiderData.spiderTarget == null) {
			spiderData.spiderTarget = GameObject.Find ("Figaro");
		}
		// The target must have a PlayerData component, because the player states read playerData
		// without checking it.
		playerData = spiderData.spiderTarget.GetComponent<PlayerData>();
		spiderData.EnterTime = Time.realtimeSinceStartup;
		pathFinder = gameObject.GetComponent<EnemyPathFinder> ();
		playerPathFinder = spiderData.spiderTarget.GetComponent<EntityPathPainter>();
		lineRenderer = gameObject.GetComponent<LineRenderer>();
		lineRenderer.SetWidth(0.01f,0.01f);
		if (firePoint == null) {
			firePoint = GameObject.Find ("Spinneret");
		}
		// The spider's position at entry becomes the fixed end of the thread that the enter state
		// draws.
		attachedPosition = transform.position;
		base.OnEnter ();
	}

	protected override void OnExit ()
	{
		wasKilled = true;
		// CleanUp runs before the tweens are killed, so subclass teardown still sees the tween
		// fields as they were.
		CleanUp ();
		Go.killAllTweensWithTarget (gameObject);

		base.OnExit ();
	 }

	protected virtual void CleanUp ()
	{}

	protected virtual void SetState ()
	{}

}
