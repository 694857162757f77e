/*
 * Alert phase of the rocket enemy. On entry it fades the view frustum out, records the target's
 * position and shakes for alertDuration. Each frame it turns toward the last known target
 * position, and once alertDuration real seconds have passed it switches to Dash. With no target at
 * entry it goes straight to ReturnToPatrol.
 */
using UnityEngine;

public class RocketAlertState : BaseEnemyState
{
	public float AlertDuration
    {
		set { alertDuration = value; }
	}

	private float alertDuration = 2;
	private Vector3 offset = new Vector3(0, 1.5f, 0);
	
	private float startTime;

    private ViewFrustrum vf;
    private Vector3 direction;

	protected override void OnEnter ()
    {

        if (vf == null)
            vf = gameObject.GetComponentInChildren<ViewFrustrum>();

        if (vf != null)
        {
            Color finalColor = vf.renderer.material.color;
            finalColor.a = 0;

            TweenConfig c = new TweenConfig();
            c.addTweenProperty(new MaterialColorTweenProperty(finalColor, MaterialColorType.Color));

            // Killing existing tweens first stops a fade-in started by the return-to-patrol state
            // from competing with this fade to alpha 0 over 0.2 s.
            Go.killAllTweensWithTarget(vf.renderer.material);
            Go.to(vf.renderer.material, 0.2f, c);
        }

		startTime = Time.realtimeSinceStartup;
		if(movement.target != null){
			movement.lastKnownTargetPosition = movement.target.transform.position;
		}else{
			data.State = (int)EnemyState.ReturnToPatrol;
			// Returning here skips both the shake and base.OnEnter.
			return;
		}
		
		Go.to(transform, alertDuration, new TweenConfig().shake(new Vector3(0.1f, 0.1f, 0.1f)).setEaseType(EaseType.SineIn));


		
		base.OnEnter ();

	}
	
	public override void Update ()
    {
		if(movement.target != null)
        {
            movement.lastKnownTargetPosition = movement.target.transform.position;
        }

        direction = (movement.lastKnownTargetPosition + offset) - transform.position;
        Quaternion lookRotation = Quaternion.LookRotation(direction, Vector3.up);

        // The extra quarter turns go one way for a target on the left and the other way for the
        // right. A Lerp factor of 0.1 covers a tenth of the remaining turn each frame.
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

		// This uses unscaled real time, so with alertDuration 2 the dash starts just over 2 s
		// after entry whatever the time scale.
		if((Time.realtimeSinceStartup - startTime) > alertDuration){
			data.State = (int)EnemyState.Dash;
		}
	}
}
