/*
 * Lifts the player onto a ledge at the next path node, using a clip that subclasses name. OnEnter
 * locks state changes, faces the node on x and measures the gap to the wall. It then turns off
 * gravity, makes the collider a trigger, flushes contacts and starts a coroutine on the
 * controller. The coroutine keeps the player at a fixed offset from the node while the clip plays,
 * then unlocks, restores the collider and gravity and sets the player at the node. Finally it
 * plays the -end clip for one frame and picks the next state from the path, or Run.
 */
using System.Collections;
using LANROTO.PathFinding;
using UnityEngine;

public class ClimbState : BasePlayerState
{
    #region Member Variables

    protected Vector3 climbTo;
    protected string animationName = string.Empty;
    protected string postFix = "-end";

    private Node nextNode;
    private float distFromWall = 0.5f;
    private Vector3 p;
    private int prevState;
    
    #endregion

    #region @see BasePlayerState Implementation

    protected override void OnEnter()
    {
        prevState = data.PreviousState;
        nextNode = path.NextNode;
        data.IsStateLocked = true;
        
        if (nextNode != null)
        {
            climbTo = nextNode.position3;
            movement.direction = (climbTo.x > transform.position.x) ? Vector3.right : Vector3.left;

            RaycastHit hit;

            // The ray runs from half a unit up along the climb direction for 2 units on the
            // Environment layer. The hit distance, or 0.5 on a miss, is reduced by the collider's
            // half width: a hit at 1.2 with a half width of 0.3 gives 0.9.
            distFromWall = (Physics.Raycast(transform.position + Vector3.up * 0.5f, movement.direction, out hit, 2, 1 << CollisionLayer.Environment))
                               ? hit.distance : 0.5f;
            
            distFromWall -= gameObject.collider.bounds.extents.x;
            p = transform.position + Vector3.up * 0.1f + movement.direction * distFromWall;
            
            rigidbody.useGravity = false;
            rigidbody.velocity = Vector3.zero;

            gameObject.collider.isTrigger = true;
            
            contacts = movement.contacts;
            contacts.Flush();
        }

        controller.StartCoroutine(ExitStateOnAnimationComplete());
    }
    
    protected virtual IEnumerator ExitStateOnAnimationComplete()
    {
        // With no next node the offset is zero and the player is not moved while the clip plays.
        Vector3 offset = (nextNode != null) ? p - nextNode.position3 : Vector3.zero;

        yield return null;
        
        while (gameObject.animation.IsPlaying(animationName))
        {
            if (nextNode != null)
            {
                climbTo = nextNode.position3;
                // Each frame closes 25% of the gap to node plus offset.
                transform.position = Vector3.Lerp(transform.position, climbTo + offset, 0.25f);
            }
            yield return null;
        }

        data.IsStateLocked = false;
        
        rigidbody.useGravity = true;
        rigidbody.velocity = Vector3.zero;
        gameObject.collider.enabled = true;
        gameObject.collider.isTrigger = false;

        // Pulls the final position back, against the climb direction, by half the collider width
        // from the node.
        climbTo.x -= movement.direction.x * gameObject.collider.bounds.extents.x;
        transform.position = climbTo;

        gameObject.animation.Play(animationName + postFix);

        yield return null;

        gameObject.animation.Stop(animationName + postFix);
        
        // The path advances only when it can; the next state then comes from the new current node,
        // and otherwise it is Run.
        if (path != null && path.CanIncrement)
        {
            path.Increment();

            // don't change states if the state was set by something else
            if (data.PreviousState == prevState)
            {
                data.State = GetStateFromNode(path.CurrentNode);
            }
        }
        else
        {
            // don't change states if the state was set by something else
            if (data.PreviousState == prevState)
            {
                data.State = PlayerData.RUN;
            }
        }
    }

    #endregion
}
