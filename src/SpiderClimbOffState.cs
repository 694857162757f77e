/*
 * Drops the spider from a ledge to the path's next node. The target is shifted left by half the
 * collider's width, then gravity and the collider go off and a 0.2 s tween moves the spider there.
 * With no next node it goes straight to Idle. CleanUp restores physics, and SetState advances the
 * path and takes the next state from the new node.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class SpiderClimbOffState : TweenedSpiderState
{

	protected Vector3 climbTo = new Vector3();

	protected override void OnEnter ()
	{
		base.OnEnter ();
		Node next = path.NextNode;
		if (next != null) {
			climbTo = next.position3;
			climbTo.x -= gameObject.collider.bounds.extents.x;

			rigidbody.useGravity = false;
			rigidbody.velocity = Vector3.zero;
			// The second assignment replaces the zeroed velocity with an upward kick of 10 units
			// per second.
			rigidbody.velocity = Vector3.up * 10.0f;
			gameObject.collider.enabled = false;

			TweenChain tweenChain = new TweenChain ();
			Tween tweenTwo = new Tween (transform, 0.2f, new TweenConfig ().position (new Vector3 (climbTo.x, climbTo.y, climbTo.z), false).setEaseType (EaseType.CircOut).onComplete (ExitStateOnAnimationComplete));
			tweenChain.append (tweenTwo);
			tweenChain.play ();

		} else {
			data.State = (int)EnemyState.Idle;
		}
	}

	protected override void CleanUp ()
	{
		rigidbody.useGravity = true;
		rigidbody.velocity = Vector3.zero;
		gameObject.collider.enabled = true;
	}

	protected override void SetState ()
	{
		// If the path is missing or cannot advance, the spider settles into Idle.
		if (path != null && path.CanIncrement) {
			path.Increment ();
			data.State = GetStateFromNode (path.CurrentNode);
		} else {
			data.State = (int)EnemyState.Idle;
		}
	}
}
