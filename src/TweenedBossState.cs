/*
 * Gives tween-driven boss states a completion handler that removes the finished tween and, unless
 * the state was killed, calls SetState.
 */
using UnityEngine;

public class TweenedBossState : BaseBossState
{
    public TweenedBossState()
    {
    }

	protected virtual void ExitStateOnAnimationComplete(AbstractTween tween)
	{
		Debug.Log("Complete");
		Go.removeTween(tween);
		
		if ( !wasKilled )
			SetState();
	}
}
