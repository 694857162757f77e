/*
 * Death variant that plays death-forward while turning toward the movement direction.
 */
using UnityEngine;

public class DeathForwardState : DeathState
{
    protected override void OnEnter()
    {
        animationToPlay = "death-forward";
        lookDirection = movement.direction;

        base.OnEnter();
    }
}
