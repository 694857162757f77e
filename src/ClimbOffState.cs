/*
 * Lowers the player off a ledge toward the next path node. OnEnter locks state changes and turns
 * the player to face against the travel direction. It then places an anchor just past the edge,
 * switches off gravity and the collider, advances the path and starts a coroutine on the
 * controller. That coroutine holds the player beside the current node while climb-off plays, then
 * snaps to the rig root's position and restores physics. It plays the -end clip for one frame and,
 * if PreviousState still matches the value read on entry, reverses direction, unlocks and switches
 * to Fall.
 */
using System.Collections;
using UnityEngine;
using LANROTO.PathFinding;

public class ClimbOffState : BaseEntityState
{
    #region Member Variables

    protected Vector3 climbTo;
    protected string animationName = "climb-off";
    protected string postFix = "-end";
    
    private Node nextNode;
    private Node currentNode;
    private float distFromEdge = 0.5f;
    private Vector3 p;
    private int prevState;

    #endregion

    #region @see BaseEntityState Implementation

    protected override void OnEnter()
    {
        prevState = data.PreviousState;
        
        autoRotate = false;
        currentNode = path.CurrentNode;
        nextNode = path.NextNode;
        data.IsStateLocked = true;

        if (nextNode != null)
        {
            climbTo = nextNode.position3;
            movement.direction = (climbTo.x > transform.position.x) ? Vector3.right : Vector3.left;
            transform.rotation = Quaternion.LookRotation(movement.direction * -1);
            
            RaycastHit hit;
            
            // The ray starts one unit ahead and half a unit down and is cast back toward the
            // player for 2 units on the Environment layer: a hit at 0.3 gives 0.7, and a miss
            // gives 0.5.
            distFromEdge = (Physics.Raycast(transform.position - Vector3.up * 0.5f + movement.direction, movement.direction * -1, out hit, 2, 1 << CollisionLayer.Environment))
                                ? 1 - hit.distance : 0.5f;
            
            p = transform.position + Vector3.up * 0.1f + movement.direction * distFromEdge;
            
            rigidbody.useGravity = false;
            rigidbody.velocity = Vector3.zero;
            gameObject.collider.enabled = false;
        }

        base.OnEnter();
        
        contacts = movement.contacts;
        contacts.Flush();
        
        path.Increment();

        controller.StartCoroutine(ExitStateOnAnimationComplete());
    }

    public override void Update()
    {
        base.Update();
    }

    #endregion

    #region Member Methods

    protected IEnumerator ExitStateOnAnimationComplete()
    {
        // The offset from the current node is fixed here, and each frame closes 25% of the gap to
        // node plus offset.
        Vector3 offset = p - currentNode.position3;

        while (gameObject.animation.IsPlaying(animationName))
        {
            if (nextNode != null && currentNode != null)
            {
                climbTo = nextNode.position3;
                transform.position = Vector3.Lerp(transform.position, currentNode.position3 + offset, 0.25f);
            }
            yield return null;
        }
        
        // The snap position is the rig root's position with z set to 0, read through PlayerData.
        Vector3 pos = ((PlayerData)data).root.position;
        pos.z = 0;
        transform.position = pos;
        rigidbody.useGravity = true;
        rigidbody.velocity = Vector3.zero;
        gameObject.collider.enabled = true;
        gameObject.animation.Play(animationName + postFix, PlayMode.StopAll);

        // The -end clip runs for a single frame before it is stopped.
        yield return null;

        gameObject.animation.Stop(animationName + postFix);

        if (data.PreviousState == prevState)
        {
            movement.direction *= -1;
            data.IsStateLocked = false;
            data.State = (int)PlayerState.Fall;
        }
    }

    #endregion
}
