/*
 * Climbs the spider up to the path's next node in two tweened steps. First it rises vertically to
 * the node's height at its current x in 0.2 s, then it slides across to the node's x in 0.3 s. The
 * collider and gravity are off during the climb and restored in CleanUp. With no next node it goes
 * straight to Idle. After the climb, SetState advances the path and picks the state for the new
 * node.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class SpiderClimbState : TweenedSpiderState 
{
	protected Vector3 climbTo = new Vector3();

	protected override void OnEnter(){
		base.OnEnter ();
		Node next = path.NextNode;
		if (next != null) {
			climbTo = next.position3;
			// Shifts the target left by half the collider's width. For example, node x 4 with
			// extents.x 0.5 gives 3.5.
			climbTo.x -= gameObject.collider.bounds.extents.x;

			rigidbody.useGravity = false;
			rigidbody.velocity = Vector3.zero;
			gameObject.collider.enabled = false;
			contacts = movement.contacts;
			contacts.Flush();

			tweenChain = new TweenChain ();
			// The first tween keeps the current x, so the rise is purely vertical before the
			// sideways move.
			Tween tweenOne = new Tween (transform, 0.2f, new TweenConfig ().position (new Vector3 (transform.position.x, climbTo.y, climbTo.z), false).setEaseType (EaseType.CircOut));
			Tween tweenTwo = new Tween (transform, 0.3f, new TweenConfig ().position (new Vector3 (climbTo.x, climbTo.y, climbTo.z), false).setEaseType (EaseType.CircOut).onComplete (ExitStateOnAnimationComplete));
			tweenChain.append (tweenOne);
			tweenChain.append (tweenTwo);
			tweenChain.play ();

		} else {
			data.State = (int)EnemyState.Idle;
		}
	}

	protected override void CleanUp()
	{
		rigidbody.useGravity = true;
		rigidbody.velocity = Vector3.zero;
		gameObject.collider.enabled = true;
	}

	protected override void SetState()
	{
		if (path != null && path.CanIncrement) {
			path.Increment ();
			data.State = GetStateFromNode (path.CurrentNode);
		} else {
			data.State = (int)EnemyState.Idle;
		}
	}
}
