/*
 * A pathed walk that looks up its child view cone once, turns off auto-rotation and runs the base
 * walk entry.
 */
using UnityEngine;
using System.Collections;

public class GenericWalkState : PathedWalkState 
{
	protected ViewFrustrum viewFrustrum;
	
    public GenericWalkState() : base() 
	{
	
	}
	
	protected override void OnEnter() {
		if (viewFrustrum == null) {
			viewFrustrum = gameObject.GetComponentInChildren<ViewFrustrum>();
		}
		
		// The coroutine yields one frame, so the cone is enabled on the next frame rather than
		// during entry.
		controller.StartCoroutine(YieldAndEnable());
		
		autoRotate = false;
		
		base.OnEnter();
	}
	
	private IEnumerator YieldAndEnable() {
		yield return null;
		viewFrustrum.enabled = true;
	}
}
