/*
 * Attack phase of the bat. On entry it picks a fixed goal point: a named neck bone in the target's
 * hierarchy or, without a target, the last known position. It then starts a coroutine that
 * switches to ReturnToPatrol after attackDuration. Each frame the bat turns toward the goal and
 * moves to it at runSpeed through the rigidbody.
 */
using System.Collections;

using UnityEngine;

public class BatAttackState : BaseEnemyState
{
	private Vector3 position;
	private GameObject target;
	
	private float attackDuration = 1f;
	
	private BatController batController;

	public float AttackDuration { set { attackDuration = value; } }

	protected override void OnEnter()
	{
		batController = (BatController)controller;
	
		batController.CurrentTarget = movement.target;
		target = batController.CurrentTarget;
		
		rigidbody.mass = 1f;
		
		if(target != null)
		{
			// Needs the target to have exactly this bone path. The goal is read once here and does
			// not follow the target afterwards.
			Transform neck = target.transform.Find("Main/FKSystem/CenterExtra_M/Center_M/Root_M/BackA_org_M/FKBackA_M/BackB_org_M/FKBackB_M/Chest_org_M/FKChest_M/Neck_org_M");
			position = neck.position;
		}
		else
		{
			position = movement.lastKnownTargetPosition;
		}

		batController.animations.animation.CrossFade("patrol", 0.25f, PlayMode.StopAll);

		base.OnEnter();

		controller.StartCoroutine(FinishAttack());
	}
	
	private IEnumerator FinishAttack()
	{
		yield return new WaitForSeconds(attackDuration);
		
		data.State = ((int)EnemyState.ReturnToPatrol);
	}
	
	public override void Update()
	{
		Vector3 direction = (position - transform.position).normalized;

		Quaternion lookRotation = Quaternion.LookRotation(direction);
		
		if(direction.x < 0)
		{
			lookRotation = lookRotation * Quaternion.AngleAxis(-90f, Vector3.forward);
		}
		else
		{
			lookRotation = lookRotation * Quaternion.AngleAxis(90f, Vector3.forward);			
		}
		
		transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, 0.1f);

		Vector3 additionalMovement = (position - transform.position).normalized * movement.runSpeed * Time.deltaTime;

		rigidbody.MovePosition(transform.position + additionalMovement);		
	}
}
