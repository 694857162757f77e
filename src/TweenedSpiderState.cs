/*
 * Ends a tween-driven spider state: the finished tween is removed, then SetState runs unless
 * wasKilled is set.
 */
using UnityEngine;

public class TweenedSpiderState : EnemySpiderState
{
	protected virtual void ExitStateOnAnimationComplete(AbstractTween tween)
	{
		Go.removeTween(tween);
		
		if(!wasKilled)
			SetState();
	}
}
