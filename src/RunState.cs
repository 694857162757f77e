using LANROTO.PathFinding;
using UnityEngine;

/// <summary>
/// Runs along ground nodes, easing speed up, and hands off to Jumping when the player leaves the
/// ground.
/// </summary>
public class RunState : BasePlayerState 
{
    #region Vars

    protected float targetSpeed;
    protected float currentSpeed;
    protected float maxVelocityChange;

    protected Vector3 targetVelocity = Vector3.zero;

    protected Node targetNode;

    #endregion

    protected override void OnEnter() {

        // Speed carries over only when coming from Idle; every other state starts from zero.
        if (data.PreviousState != PlayerData.IDLE) {
            currentSpeed = 0;
        }

        isStateControllable = true;
        base.OnEnter();

        if(path == null || path.Nodes == null || path.Nodes.Count == 0) {
            data.State = PlayerData.IDLE;
            return;
        }

        if (path.Nodes.Count > 1) {

            Vector3 currentNodePosition = path.CurrentNode.position3;
            Vector3 nextNodePosition = path.NextNode.position3;

            // When both nodes lie on the same side, head for the current node; otherwise the
            // player is between them and heads toward the next.
            if (currentNodePosition.x > transform.position.x && nextNodePosition.x > transform.position.x ||
                currentNodePosition.x <= transform.position.x && nextNodePosition.x <= transform.position.x) {

                movement.direction = path.CurrentNode.position3.x > transform.position.x ? Vector3.right : Vector3.left;

            } else {

                movement.direction = nextNodePosition.x > transform.position.x ? Vector3.right : Vector3.left;
            }

        } else {

            movement.direction = path.CurrentNode.position3.x > transform.position.x ? Vector3.right : Vector3.left;
        }

        targetSpeed = movement.runSpeed;
        maxVelocityChange = movement.maxVelocityChange;

        targetNode = path.CurrentNode;

        // Check if we are passing the current point 
        // This can happen, when we click very quickly in the opposite direction but the fade-out isn't over yet
        // so we have a false node still running and moving us in that direction..it take too much time to wait
        // until the player reaches the wrong node, so let's just remove it.
        if(path != null && path.Nodes != null && path.Nodes.Count > 1) {

            Node firstNode = path.Nodes[1];
            
            if(firstNode.type == Node.Type.Ground) {

                Node secondNode = path.Nodes[0];

                float firstNodeDiff = firstNode.position3.x - transform.position.x;
                float secondNodeDiff = secondNode.position3.x - transform.position.x;
            
                // The player lies between the two first nodes, so node 0 is already passed;
                // ChangeState is run instead of walking back to it.
                if((firstNodeDiff < 0 && secondNodeDiff > 0) || firstNodeDiff > 0 && secondNodeDiff < 0) {
            
                    // state is changed to stop movement and remove unneeded target.  this also enables movement again
                    ChangeState();
                    return;    
                }
            }
        }
    }


    protected override void OnExit() {

        base.OnExit();
    }


    public override void Update() 
    {
        if (!movement.isGrounded) {

            data.State = PlayerData.JUMP;
            return;
        }
        
        if(path == null) {
            
            data.State = PlayerData.IDLE;
            return;
        }

        targetNode = path.CurrentNode;
        if(targetNode == null) {

            data.State = PlayerData.IDLE;
            return;
        }

        if (!controller.ValidatePath(path)) {
            // we have a target points, but it does not validate against the current nodepath 
            // may be because the player tabbed several times successive and the last one is at another height than the current path..
            path.RemoveAllNodes();
            data.State = PlayerData.IDLE;
            return;
        }

        if(targetNode.type == Node.Type.Ground) {
            if(ReachedNode(targetNode, 0.1f)) {
                ChangeState();
                return;
            }
        }

        base.Update();
    }

    
    public override void FixedUpdate() {

        // Closes 10% of the gap each physics step, e.g. 0 toward 6 gives 0.6, then 1.14.
        currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, 0.1f);                
        Move(currentSpeed, maxVelocityChange);

        // Run animation plays in proportion to current speed, reaching normal rate at full speed.
        controller.animation["run"].speed = currentSpeed / targetSpeed;
    }
}
