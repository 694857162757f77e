/*
 * Shrinks the player's capsule while crouching. OnEnter caches height and center, scales the
 * height by the crouch modifier and lowers the center so the capsule's bottom stays in place;
 * OnExit writes both cached values back.
 */
using UnityEngine;

public class CrouchState : BasePlayerState
{
    #region Member Variables
    
    private CapsuleCollider playerCollider;
    private float cachedColliderHeight;
    private Vector3 cachedColliderCenter;
    private Vector3 newColliderCenter;
    
    #endregion

    #region @see BasePlayerState Implementation

    protected override void OnEnter()
    {
        playerCollider = gameObject.GetComponent<CapsuleCollider>();
        cachedColliderHeight = playerCollider.height;
        cachedColliderCenter = playerCollider.center;
        playerCollider.height = cachedColliderHeight * data.Crouch.colliderHeightModifier;
        newColliderCenter = playerCollider.center;
        // The center drops by half the lost height: height 2 with modifier 0.5 becomes 1, so
        // center y falls by 0.5.
        newColliderCenter.y -= 0.5f * (cachedColliderHeight - playerCollider.height);
        playerCollider.center = newColliderCenter;
    }

    protected override void OnExit()
    {
        playerCollider.height = cachedColliderHeight;
        playerCollider.center = cachedColliderCenter;
    }

    #endregion
}
