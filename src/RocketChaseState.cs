/*
 * Chase state that moves the rocket each frame straight toward a point 1.5 units above the target
 * at runSpeed, and falls back to Patrol once the target is lost.
 */
using UnityEngine;

public class RocketChaseState : BaseEnemyState
{
	protected Vector3 offset = new Vector3(0, 1.5f, 0);
	protected override void OnEnter ()
	{
		base.OnEnter ();
	}
	
	protected override void OnExit ()
	{
		base.OnExit ();
	}
	
	public override void Update ()
	{
		if(movement.target != null){
			GameObject target = movement.target;
			rigidbody.MovePosition(this.transform.position + ((target.transform.position + offset) - this.transform.position).normalized * movement.runSpeed * Time.deltaTime);
		}else{
			data.State = (int)EnemyState.Patrol;
		}
	}
}
