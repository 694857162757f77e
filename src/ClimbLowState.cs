/*
 * Climb variant that names the climb-low clip before ClimbState's OnEnter runs.
 */
using LANROTO.PathFinding;
using UnityEngine;

public class ClimbLowState : ClimbState
{
    protected override void OnEnter()
    {
        animationName = "climb-low";
        base.OnEnter();
    }
}
