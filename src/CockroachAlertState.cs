/*
 * Holds the cockroach in its alert animation and then switches to Dash. Entry disables the view
 * frustum and caches the sprite on first use.
 */
using UnityEngine;
using System.Collections;

public class CockroachAlertState : BaseEnemyState
{
    protected tk2dAnimatedSprite animation;
    protected ViewFrustrum viewFrustrum;
    protected string animationName = "Alert";
    
	public CockroachAlertState()
	{
		
	}

	protected override void OnEnter()
	{
		base.OnEnter();

		if (viewFrustrum == null)
        {
            viewFrustrum = gameObject.GetComponentInChildren<ViewFrustrum>();
        }

        viewFrustrum.enabled = false;

        if (animation == null)
        {
        	animation = gameObject.GetComponentInChildren<tk2dAnimatedSprite>();
        }

    	// Other controller coroutines are stopped first, so only this wait can change the state.
    	controller.StopAllCoroutines();
		controller.StartCoroutine(ExitStateOnAnimationComplete());
		rigidbody.AddForce(Vector3.zero);
	}

	protected override void OnExit()
	{
		base.OnExit();
	}

	protected virtual IEnumerator ExitStateOnAnimationComplete()
	{
		// Waiting one frame lets the Alert clip start before Playing and the clip name are tested;
		// the loop ends once the clip stops or another clip plays.
		yield return null;
		
		while (animation.Playing && animation.CurrentClip.name == animationName)
		{
			yield return null;
		}
		
		yield return null;
		
		data.State = (int)EnemyState.Dash;
	}
}
