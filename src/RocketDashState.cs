/*
 * Dash state. On entry the rocket becomes non-kinematic and fixes a unit direction toward a point
 * 1.5 units above the last known target position. Each frame it moves along that fixed line at
 * runSpeed and turns toward it as the alert state does. Update never changes state itself.
 */
using UnityEngine;

public class RocketDashState : BaseEnemyState
{
	protected Vector3 startPosition;
	protected Vector3 direction;
	protected Vector3 offset = new Vector3(0, 1.5f, 0);
	
	protected override void OnEnter ()
	{
		rigidbody.isKinematic = false;
		direction = (movement.lastKnownTargetPosition + offset - gameObject.transform.position).normalized;
		base.OnEnter();
	}
	
	public override void Update ()
	{
		rigidbody.MovePosition(transform.position + (direction * movement.runSpeed * Time.deltaTime));
        Quaternion lookRotation = Quaternion.LookRotation(direction, Vector3.up);
        if (direction.x < 0)
        {
            lookRotation *= Quaternion.AngleAxis(90, Vector3.up);
            lookRotation *= Quaternion.AngleAxis(90, Vector3.forward);
        }
        else
        {
            lookRotation *= Quaternion.AngleAxis(-90, Vector3.up);
            lookRotation *= Quaternion.AngleAxis(-90, Vector3.forward);
        }

        transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, 0.1f);
	}
}
