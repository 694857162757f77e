/*
 * Plays the alien's alert pause, then hands it to the dash state. On entry it disables the view
 * frustum and caches the child sprite. It then replaces the controller's coroutines with one that
 * polls the sprite each frame until the Alert clip is no longer playing.
 */
using UnityEngine;
using System.Collections;

public class AlienAlertState : BaseEnemyState
{
	protected tk2dAnimatedSprite animation; 
	protected ViewFrustrum viewFrustrum;
	protected string animationName = "Alert";

	
	#region Overrides
	
	protected override void OnEnter ()
	{
		base.OnEnter();

		if(this.viewFrustrum == null)
		{
			this.viewFrustrum = this.gameObject.GetComponentInChildren<ViewFrustrum>();
		}
		this.viewFrustrum.enabled = false;
		
		if(this.animation == null)
		{
			this.animation = this.gameObject.GetComponentInChildren<tk2dAnimatedSprite>();
		}
		
		this.controller.StopAllCoroutines();
		this.controller.StartCoroutine(ExitStateOnAnimationComplete());
		this.rigidbody.AddForce (Vector3.zero);
	}

	protected override void OnExit ()
	{
		base.OnExit ();
	}
	
	#endregion
	
	protected virtual IEnumerator ExitStateOnAnimationComplete()
	{
		// The first yield delays the first check by a frame, so the sprite is read after this
		// entry has run.
		yield return null;
		
		while(this.animation.Playing && this.animation.CurrentClip.name == this.animationName)
		{
			yield return null;
		}
		yield return null;
		this.data.State = (int)EnemyState.Dash;
	}
}
