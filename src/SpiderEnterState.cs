/*
 * Lowers the spider on its thread toward the node beneath the player. Entry disables senses,
 * gravity and the collider, then chains a delay, a 0.1 s tween that re-enables senses, and a 1 s
 * tween to one unit above the enter node. With a null enter node, no tweens are made. Update draws
 * the thread to the entry anchor and eases the rotation toward a fixed facing. CleanUp restores
 * physics, hides the line, disables senses and removes the three tweens, and SetState goes to
 * Land.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class SpiderEnterState : TweenedSpiderState
{
	private Tween tweenActivate;

	protected override void OnEnter ()
	{
		base.OnEnter ();
		Node enterNode = spiderData.EnterNode;
		
		spiderData.spiderSenses.Disable ();
		rigidbody.useGravity = false;
		rigidbody.velocity = Vector3.zero;
		gameObject.collider.enabled = false;
		if (enterNode != null) {
			Vector3 nodeLoc = new Vector3 (enterNode.position3.x, enterNode.position3.y + 1, enterNode.position3.z);
			tweenChain = new TweenChain ();
			tweenMain = new Tween (transform, 1f, new TweenConfig ().position (nodeLoc, false).setEaseType (EaseType.CircOut).onComplete (ExitStateOnAnimationComplete));
			// The delay shrinks with each entry. For example, enterDelay 6 with TimesEntered 1, 2
			// and 3 gives delays of 6, 3 and 2 seconds.
			tweenChain.appendDelay(spiderData.enterDelay / spiderData.TimesEntered);
			// Tweens to the spider's present position, so it moves nothing and only fires
			// ActivateOnTween once the delay ends.
			tweenActivate = new Tween(transform,0.1f,new TweenConfig().position(transform.position,false).onComplete(ActivateOnTween));
			spiderData.TimesEntered ++;
			tweenChain.append(tweenActivate);
			tweenChain.append (tweenMain);
			tweenChain.play ();
		}
	}

	private void ActivateOnTween(AbstractTween tween){
		spiderData.spiderSenses.Enable ();
	}
	public override void Update(){
		//update linerenderer active
		lineRenderer.SetVertexCount (2);
		lineRenderer.SetPosition (0, firePoint.transform.position);
		lineRenderer.SetPosition (1, attachedPosition);

		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(0.1f, 0, -0.8f)), Time.deltaTime * movement.rotationSmoothing);
	}

	protected override void CleanUp ()
	{
		rigidbody.useGravity = true;
		rigidbody.velocity = Vector3.zero;
		gameObject.collider.enabled = true;
		lineRenderer.SetVertexCount (0);
		spiderData.spiderSenses.Disable ();
		Go.removeTween(tweenMain);
		Go.removeTween (tweenActivate);
		Go.removeTween (tweenChain);
	}

	protected override void SetState ()
	{
		data.State = (int)EnemyState.Land;
	}
}
