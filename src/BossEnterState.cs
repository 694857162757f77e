/*
 * Brings the boss onto its enter node with physics off: gravity and the collider are disabled and
 * velocity is zeroed. A chain then plays a delay, a 0.1 s hold on the current position and a 1 s
 * move to one unit above the node. When the move completes, the shared handler calls SetState to
 * go to Threat, and CleanUp turns physics back on and removes all three tweens. With no enter node
 * nothing is tweened.
 */
using UnityEngine;

using LANROTO.PathFinding;

public class BossEnterState : TweenedBossState
{
	private Tween tweenActivate;

	public BossEnterState()
	{

	}

    protected override void OnEnter()
    {
        base.OnEnter();

		var node = bossData.EnterNode;
		
		rigidbody.useGravity = false;
        rigidbody.velocity = Vector3.zero;
        gameObject.collider.enabled = false;
        
        if (node != null)
        {
	        var position = new Vector3(node.position3.x, node.position3.y + 1, node.position3.z);
	        
	        tweenChain = new TweenChain();

	        tweenMain = new Tween(
	            transform, 1,
	            new TweenConfig().position(position, false).setEaseType(EaseType.ExpoInOut).onComplete(ExitStateOnAnimationComplete));

	        // The delay shrinks on each entry because TimesEntered is incremented after it is
	        // read: with enterDelay 6, counts 1, 2 and 3 give 6, 3 and 2 seconds.
	        tweenChain.appendDelay(bossData.enterDelay / bossData.TimesEntered);

			tweenActivate = new Tween(
	            transform, 0.1f,
	            new TweenConfig().position(transform.position).onComplete(ActivateOnTween));

			bossData.TimesEntered++;
	        tweenChain.append(tweenActivate);
	        tweenChain.append(tweenMain);
	        tweenChain.play();
        }
    }

	private void ActivateOnTween(AbstractTween tween)
	{
	}

	public override void Update()
	{
		// Each frame turns a fraction (deltaTime times rotationSmoothing) of the way toward a
		// fixed direction that points mostly along negative z.
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(0.1f, 0, -0.8f)), Time.deltaTime * movement.rotationSmoothing);
	}

	protected override void CleanUp()
	{
		rigidbody.useGravity = true;
        rigidbody.velocity = Vector3.zero;
        gameObject.collider.enabled = true;

		Go.removeTween(tweenMain);
        Go.removeTween(tweenActivate);
        Go.removeTween(tweenChain);
	}

	protected override void SetState()
	{
		data.State = (int)EnemyState.Threat;
	}
}
