/*
 * Marks the player dead and at once hands control to the ragdoll death state.
 */
using UnityEngine;

public class DeathFallState : BasePlayerState
{
    protected override void OnEnter()
    {
        data.IsDead = true;
        data.State = (int)PlayerState.DeathRagdoll;
    }
}
