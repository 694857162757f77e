/*
 * Re-enables senses and switches to Idle during its own entry, so it lasts no longer than the
 * entry call. CleanUp restores the gravity and collider that the enter state turned off.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class SpiderLandState : TweenedSpiderState
{
	protected override void OnEnter ()
	{
		base.OnEnter ();
		spiderData.spiderSenses.Enable ();
		data.State = (int)EnemyState.Idle;
	}

	protected override void CleanUp ()
	{
		rigidbody.useGravity = true;
		rigidbody.velocity = Vector3.zero;
		gameObject.collider.enabled = true;
	}

	protected override void SetState ()
	{
		data.State = (int)EnemyState.Idle;
	}
}
