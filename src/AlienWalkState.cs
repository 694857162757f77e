/*
 * Walks the alien along its path with auto-rotation off, and re-enables the view frustum one frame
 * after entry through a coroutine on the controller.
 */
using UnityEngine;
using System.Collections;

public class AlienWalkState : PathedWalkState
{
	#region vars
	
	protected ViewFrustrum viewFrustrum;
	
	#endregion
	
	
	#region Overrides
	
	protected override void OnEnter ()
	{
		if(this.viewFrustrum == null)
		{
			this.viewFrustrum = this.gameObject.GetComponentInChildren<ViewFrustrum>();
		}
		this.controller.StartCoroutine(YieldAndEnable());
		this.autoRotate = false;
		base.OnEnter ();
	}
	
	private IEnumerator YieldAndEnable()
	{
		yield return null;
        this.viewFrustrum.enabled = true;
	}
	#endregion
}
