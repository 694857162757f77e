using UnityEngine;
using System.Collections;

/// <summary>
/// Holds for a fixed half second, then switches to the run (dash) state.
/// </summary>
public class GenericAlertState : BaseEnemyState {
    protected tk2dAnimatedSprite animation;
    protected string animationName = "Alert";
    
    public GenericAlertState() : base()
    {
    }
	
	protected override void OnEnter() {
        if (animation == null)
        {
            animation = gameObject.GetComponentInChildren<tk2dAnimatedSprite>();
        }
        
		// The coroutine runs on the controller because the state is not a component.
		controller.StartCoroutine(ExitStateOnAnimationComplete());
	}
	
	protected override void OnExit() {
		// A state set before the wait ends is not overridden by the run. An alert left before it
		// was ever entered has no controller yet.
		if (controller != null) {
			controller.StopAllCoroutines();
		}
	}
    
    protected virtual IEnumerator ExitStateOnAnimationComplete()
    {
        // Fixed wait; the cached animation is not used to time it.
        yield return new WaitForSeconds(0.5f);
        
        data.State = (int)EnemyState.Run;
    }
}
