/*
 * Return-to-patrol state. On entry it fades the view frustum back to the alpha cached by
 * RocketController, then faces and heads straight for movement.currentSplineNode at walkSpeed. It
 * switches to Patrol once within 0.4 units of that node.
 */
using UnityEngine;

public class RocketReturnToPatrolState : BaseEnemyState
{
	protected Vector3 startPosition;
	protected Vector3 direction;
	
	protected override void OnEnter ()
    {
        if (vf == null)
            vf = gameObject.GetComponentInChildren<ViewFrustrum>();
        
        if (vf != null)
        {
            Color finalColor = vf.renderer.material.color;
            // The controller must be a RocketController; the alpha it cached at spawn undoes the
            // alert state's fade to 0.
            finalColor.a = (this.controller as RocketController).cachedMaterialAlpha;

            TweenConfig c = new TweenConfig();
            c.addTweenProperty(new MaterialColorTweenProperty(finalColor, MaterialColorType.Color));

            Go.killAllTweensWithTarget(vf.renderer.material);
            Go.to(vf.renderer.material, 2, c.setDelay(0.4f));
        }
        
		Vector3 tempDiffDirection = movement.currentSplineNode.Point - transform.position;
        movement.direction = tempDiffDirection.x > 0 ? Vector3.right : Vector3.left;
		rigidbody.isKinematic = true;
		
		base.OnEnter();
	}

	public override void Update ()
    {
        // At walkSpeed 2 and 60 frames per second, each step covers about 0.033 units.
        Vector3 velocity = (movement.currentSplineNode.Point - transform.position).normalized * movement.walkSpeed * Time.deltaTime;
        rigidbody.MovePosition(transform.position + velocity);
	
		if(Vector3.Distance (this.transform.position, movement.currentSplineNode.Point) < 0.4f)
        {
			data.State = (int)EnemyState.Patrol;
		}
	}

	private ViewFrustrum vf;
}
