/*
 * Lunges the spider onto the player. On entry it puts the player into the spider-death state,
 * stops both bodies and disables both colliders. After 0.3 s it tweens the spider to one unit
 * above the player while adding a -45 degree x rotation. Completion goes to
 * ExitStateOnAnimationComplete, SetState names AttackRetreat as the next state, and on exit
 * CleanUp switches the player to ragdoll.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class SpiderAttackState : TweenedSpiderState
{

	GameObject player;

	protected override void OnEnter ()
	{
		base.OnEnter ();
		playerData.State = PlayerData.SPIDER_DEATH;
		gameObject.rigidbody.velocity = Vector3.zero;
		gameObject.collider.enabled = false;
		spiderData.spiderTarget.collider.enabled = false;
		playerData.gameObject.rigidbody.velocity = Vector3.zero;
		
		Jump ();
	}

	public override void Update ()
	{
		gameObject.rigidbody.velocity = Vector3.zero;
	}

	public void Jump ()
	{

		tweenChain = new TweenChain ();
		// The position is absolute and the rotation is relative, so the tilt adds to the spider's
		// current angle.
		tweenMain = new Tween (transform, 0.4f, new TweenConfig ().position (new Vector3 (spiderData.spiderTarget.transform.position.x, spiderData.spiderTarget.transform.position.y + 1, 0), false).rotation (new Vector3 (-45, 0, 0), true).setEaseType (EaseType.CircOut).onComplete (ExitStateOnAnimationComplete));
		tweenChain.appendDelay(0.3f);
		tweenChain.append (tweenMain);
		tweenChain.play ();
	}
	protected override void CleanUp ()
	{
		PlayerController playerController = playerData.gameObject.GetComponent<PlayerController>();
		playerController.ActivateRagdoll();
	}

	protected override void SetState ()
	{
		data.State = (int)EnemyState.AttackRetreat;
	}
}
