/*
 * A pathed walk that looks up its child view cone once, turns off auto-rotation and then runs the
 * base walk entry.
 */
using UnityEngine;
using System.Collections;

public class CockroachWalkState : PathedWalkState
{
	protected ViewFrustrum viewCone;
	
	public CockroachWalkState() : base() 
	{
	
	}
	
	protected override void OnEnter () {
		if (viewCone == null) {
			viewCone = gameObject.GetComponentInChildren<ViewFrustrum>();
		}
		
		// The cone is enabled on the next frame rather than during entry, through a coroutine on
		// the controller.
		controller.StartCoroutine(YieldAndEnable());
		
		autoRotate = false;
		
		base.OnEnter();
	}
	
	private IEnumerator YieldAndEnable() {
		yield return null;
		viewCone.enabled = true;
	}
}
