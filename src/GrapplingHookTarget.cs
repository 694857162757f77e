/*
 * Marks an object as a grappling target. Its trigger raises a static event carrying this object
 * when a collider whose layer is outside collisionLayerMask enters. GrapplingHook sets isInUse.
 */
using UnityEngine;

public class GrapplingHookTarget : MonoBehaviour
{
    public LayerMask collisionLayerMask;

    public bool isInUse = false;

    /// <summary>
    /// Static, so one list is shared by all targets, and subscribers stay referenced until they
    /// unsubscribe.
    /// </summary>
    public static event GrapplingHookTargetReached OnGrapplingHookTargetReached;
    public delegate void GrapplingHookTargetReached(GameObject target);

    private void OnTriggerEnter(Collider collision)
    {
		// Return if the colliding object's layer is in the collision layer mask
		if((collisionLayerMask.value & (1 << collision.gameObject.layer)) != 0)
			return;

		if (OnGrapplingHookTargetReached != null)
		{
			OnGrapplingHookTargetReached(this.gameObject);
		}
    }
    
    private void OnTriggerStay(Collider collision)
    {
    }

}
