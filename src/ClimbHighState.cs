/*
 * Climb variant that names the climb-high clip before ClimbState's OnEnter runs.
 */
using LANROTO.PathFinding;
using UnityEngine;

public class ClimbHighState : ClimbState
{
    protected override void OnEnter()
    {
        animationName = "climb-high";
        base.OnEnter();
    }
}
