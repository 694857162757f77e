/*
 * Death variant that plays death-backward while turning toward the movement direction.
 */
using UnityEngine;

public class DeathBackwardState : DeathState
{
    protected override void OnEnter()
    {
        animationToPlay = "death-backward";
        lookDirection = movement.direction;

        base.OnEnter();
    }
}
