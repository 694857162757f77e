/*
 * Parks the spider for good. It sets the state lock before the base entry, stops all tweens,
 * re-enables senses, then turns gravity on and the collider off so the spider drops without
 * colliding.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class SpiderDisabledState : EnemySpiderState
{

	protected override void OnEnter ()
	{
		data.IsStateLocked = true;
		base.OnEnter ();
		Go.killAllTweensWithTarget (gameObject);
		spiderData.spiderSenses.Enable ();
		rigidbody.useGravity = true;
		rigidbody.velocity = Vector3.zero;	
		gameObject.collider.enabled = false;
	}

	protected override void CleanUp ()
	{
	}
	
}
