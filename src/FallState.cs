using UnityEngine;

/// <summary>
/// Airborne state with a slippery physics material so the player slides off walls instead of
/// sticking to them.
/// </summary>
public class FallState : BasePlayerState
{
    protected override void OnEnter()
    {
        controller.ActivateSlipperyMaterial();
    }

    protected override void OnExit()
    {
        // The controller may already be gone during teardown, so the exit is skipped.
        if (controller == null)
            return;

        controller.ResetPhysicsMaterial();
        base.OnExit();
    }

    public override void Update()
    {
        Quaternion r = Quaternion.LookRotation(movement.direction, Vector3.up);
        
        // A factor of 3 times deltaTime turns the player gradually toward the movement direction
        // while in the air.
        transform.rotation = Quaternion.Slerp(transform.rotation, r, Time.deltaTime * 3);

        if (movement.isGrounded)
        {
            gameObject.GetComponent<PlayerAnimationController>().Land();

            // if the player doesn't have anything to follow, play a roll/landing, and set the
            // state to run or idle
            if (path == null || 
                path.Nodes == null || 
                path.Nodes.Count == 0 || 
                path.CurrentNode == null || 
                path.CurrentNode.type == LANROTO.PathFinding.Node.Type.Fall)
            {
                data.State = PlayerData.RUN;
            }
            // if the player is still navigating a path, rotate to location looking towards the
            // node, then follow the node's instruction, like the other non-fall states
            else
            {
                // The velocity is cleared so leftover fall speed does not carry into the next path
                // state.
                rigidbody.velocity = Vector3.zero;
                data.State = GetStateFromNode(path.CurrentNode);
            }
            base.Update();
        }
    }
}
