/*
 * Attaches the player to a movable block and moves the block sideways along paths picked by
 * tapping. OnEnter first checks that the path's current node is an interactive node. It then
 * places the player in front of the block, raises the block's mass and turns off jumping, falling
 * and climbing in the path painter, caching the old values. A coroutine adds the joint a quarter
 * second later. A tap in OnFingerRelease builds a path, OnSetPath starts the move, Update advances
 * nodes and stops on arrival or wall contact, and FixedUpdate applies the motion. OnExit restores
 * everything it cached and removes the joint, or stops the pending coroutine if the joint was
 * never added.
 */
using System.Collections;
using System.Collections.Generic;
using LANROTO.PathFinding;
using UnityEngine;

public class PushPullState : BasePlayerState {

    /// <summary>
    /// Stays null until OnEnter gets past its checks, and OnExit uses that to tell whether anything
    /// has to be restored.
    /// </summary>
    private PushPullObject pushObject;

    protected Vector3 targetVelocity = Vector3.zero;

    protected float targetSpeed;

    protected float maxVelocityChange;

    protected InteractiveNode iNode;

    protected ConfigurableJoint joint;

    protected Vector2 currentFingerPos;

    protected bool isPushPulling = false;

    protected Node targetNode;

    /// <summary>
    /// These three hold the path painter settings from before entry, because OnEnter overwrites
    /// them while attached and OnExit writes them back.
    /// </summary>
    protected bool cachedCanJump;

    protected float cachedMaxFallHeight;

    protected float cachedMaxClimbHeight;

    /// <summary>
    /// Only x is set, to -1 or 1, pointing from the player toward the block; it drives both the
    /// rotation and the push-or-pull choice.
    /// </summary>
    protected Vector3 facingDirection;

    protected PlayerAnimationController animationController;

    /// <summary>
    /// The block's mass before OnEnter set it to 20, put back in OnExit.
    /// </summary>
    protected float cachedObjectMass;

    protected Vector3 prevPos;

    protected Camera cam;

    /// <summary>
    /// Looked up once and kept across entries; IsFingerOverDrop reads its tile map.
    /// </summary>
    private NodeGraphData ngd;

    private NodeGraph nodegraph;

    protected override void OnEnter() {

        data.InputContextual.ShowInputContext("PushPullExit");
        pushObject = null;
        
        // Entry needs a path whose current node is the interactive node of the block; anything
        // else drops straight to idle before any component is touched.
        if (path == null || path.Nodes == null || path.Nodes.Count == 0) {
            data.State = PlayerData.IDLE;
            return;
        }

        iNode = path.CurrentNode as InteractiveNode;
        if (iNode == null) {
            data.State = PlayerData.IDLE;
            return;
        }

        if (ngd == null) {
            ngd = FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;
            if (ngd != null) {
                nodegraph = ngd.nodeGraph;
            }
        }

        cam = SideScrollingCamera.GetActiveCamera().camera;
        
        base.OnEnter();

        isStateControllable = true;
        autoRotate = false;
        prevPos = transform.position;

        pushObject = iNode.item.GetComponent<PushPullObject>();
        pushObject.Attach();

        cachedObjectMass = pushObject.rigidbody.mass;
        pushObject.rigidbody.mass = 20;

        pathFinder = gameObject.GetComponent<EntityPathPainter>();
        pathFinder.ClearRenderer();
        cachedCanJump = pathFinder.canJump;
        cachedMaxFallHeight = pathFinder.maxFallHeight;
        cachedMaxClimbHeight = pathFinder.maxClimbHeight;
        pathFinder.isInteracting = true;
        pathFinder.canJump = false;
        pathFinder.maxFallHeight = 0;
        pathFinder.maxClimbHeight = 0;

        scrollingCameraTargetAttributes = gameObject.GetComponent<ScrollingCameraTargetAttributes>();

        // Clearing the path leaves Update with no current node, so nothing moves until a tap sets
        // a new path.
        path.RemoveAllNodes();

        targetSpeed = movement.walkSpeed;
        maxVelocityChange = movement.maxVelocityChange;

        // Player at x 3 and block at x 5 gives 3 > 5 false, so facing is +1 and the player faces
        // right toward the block.
        this.facingDirection.x = transform.position.x > pushObject.transform.position.x ? -1 : 1;

        animationController = gameObject.GetComponent<PlayerAnimationController>();

        RaycastHit hit;
        Ray r = new Ray(transform.position + (Vector3.up * 0.25f), (pushObject.transform.position - transform.position).normalized);
        // The ray starts a quarter unit above the player and aims at the block centre, hitting
        // within 2 units. Facing +1 with the hit at x 4.5 moves the player to x 4.0, half a unit
        // in front of the block face.
        if (pushObject.collider.Raycast(r, out hit, 2)) {
            
            //  position player so we're nicely positioned in front of this pull/push object
            rigidbody.MovePosition(new Vector3(hit.point.x - (this.facingDirection.x * 0.5f), transform.position.y, transform.position.z));
        
        }else{
            
            //  this is a safety, because we're picking up null nodes somewhere - sometimes we end up next to it, not inside it
            data.State = PlayerData.IDLE;
            return;
        
        }   

        rigidbody.velocity *= 0;


        // The same collider is passed to every path search in OnFingerRelease.
        data.ignoredCollision = pushObject.collider;

        // Started on the controller so OnExit can cancel it there if it exits before the joint
        // exists.
        controller.StartCoroutine(WaitAndAttachJoint());
    }


    /// <summary>
    /// After a quarter second, the joint locks x and z relative to the block and leaves y free, so
    /// the block follows the player's horizontal moves.
    /// </summary>
    private IEnumerator WaitAndAttachJoint() {

        yield return new WaitForSeconds(0.25f);

        joint = gameObject.AddComponent<ConfigurableJoint>();
            joint.xMotion = ConfigurableJointMotion.Locked;
            joint.yMotion = ConfigurableJointMotion.Free;
            joint.zMotion = ConfigurableJointMotion.Locked;
            joint.connectedBody = pushObject.rigidbody;
    }


    protected override void OnExit() {

        data.InputContextual.ShowInputContext(string.Empty);
        
        data.ignoredCollision = null;

        rigidbody.velocity *= 0;

        // An entry that dropped to idle before fetching the block has nothing to put back.
        if (pushObject == null) {
            base.OnExit();
            return;
        }

        pushObject.rigidbody.mass = cachedObjectMass;
        pushObject.rigidbody.velocity *= 0;
        pushObject.Detach();

        pathFinder.canJump = cachedCanJump;
        pathFinder.maxFallHeight = cachedMaxFallHeight;
        pathFinder.maxClimbHeight = cachedMaxClimbHeight;
        pathFinder.isInteracting = false;

        isPushPulling = false;

        // A null joint means the coroutine is still waiting. Stopping the controller's coroutines
        // keeps a joint from being added after exit, but it also stops any other coroutine running
        // on the controller.
        if (joint != null) {
            joint.connectedBody = null;

            Destroy(joint);

        } else {
            controller.StopAllCoroutines();
        }

        base.OnExit();
    }


    public override void Update() {

        base.Update();
        
        // HasReleased only becomes true once the button has been seen up, so a press that is still
        // held on entry can't end the state; leaving needs a release and a new press.
        if (!data.IsContextualPressed) {
            data.InputContextual.HasReleased = true;
        }

        // Jump leaves at once, with no release needed.
        if ((data.IsContextualPressed && data.InputContextual.HasReleased) || Input.GetButtonDown("Jump")) {

            data.InputContextual.HasReleased = false;
            data.State = PlayerData.IDLE;
            return;
        }
        
        if(path == null) {
            return;
        }

        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(this.facingDirection), Time.deltaTime * movement.rotationSmoothing);

        targetNode = path.CurrentNode;

        if(targetNode == null) {
            return;
        }

        // The direction comes from the path's last node, not the current one, so every step of a
        // path pushes the same way.
        movement.direction = path.Nodes[path.Nodes.Count - 1].position3.x < transform.position.x ? Vector3.left : Vector3.right;
                
        if(isPushPulling) {

            // Reaching a node within 0.05 advances to the next one. At the last node the move
            // ends, the path is cleared and SetAnimationState falls back to push-idle.
            if (ReachedNode(targetNode, 0.05f)) {

                if(path.CanIncrement) {
                    path.Increment();
                    SetAnimationState();
                }else{
                    
                    isPushPulling = false;
                    path.RemoveAllNodes();
                    SetAnimationState();
                }
                
            }else if(DidHitWall()) {

                // Wall contact ends the move the same way as reaching the end of the path.
                isPushPulling = false;
                path.RemoveAllNodes();
                SetAnimationState();
                return;
            }       

        }

        prevPos = transform.position;
    }


    public override void FixedUpdate() {

        base.FixedUpdate();
        
        if (isPushPulling){
            Move(targetSpeed, maxVelocityChange);
        }

        // Runs every physics step, even when not moving. Player at y 1.0 and block at y 1.15
        // differ by 0.15, which is over 0.1, so the state drops to idle.
        if (Mathf.Abs(pushObject.transform.position.y - transform.position.y) > 0.1f) {

            data.State = PlayerData.IDLE;
            return;
        }
    }


    /// <summary>
    /// Shrinks the box collider to 70% of its height for the sweep, so surfaces that touch only the
    /// top or bottom band of the box, such as the floor it rests on, are not reported. The box size
    /// is restored before each return.
    /// </summary>
    private bool DidHitWall() {

        int envLayer = LayerMask.NameToLayer("Environment");

        BoxCollider box = pushObject.collider as BoxCollider;
        Vector3 bsize = box.size;
        Vector3 nsize = box.size;
        nsize.y *= 0.7f;
        box.size = nsize;

        // Sweeps the block 0.1 units in the current direction.
        RaycastHit[] hits = pushObject.rigidbody.SweepTestAll(movement.direction, 0.1f);

        foreach (RaycastHit h in hits)
        {
            if(h.collider.isTrigger) {
                continue;
            }
            
            if(h.collider.gameObject.layer != envLayer) {
                continue;
            }

            // Block at x 5 and hit at x 5.5 gives +1. That counts only when moving right, so
            // contacts behind the block are skipped.
            int hitside = h.point.x < pushObject.transform.position.x ? -1 : 1;

            if(hitside != movement.direction.x) {
                continue;
            }
            
            box.size = bsize;
            return true;
        }
        
        box.size = bsize;

        return false;
    }


    /// <summary>
    /// A tap on the attached node ends the state, a path ending at another interactive node goes to
    /// the base handling, and any other path, empty ones included, starts pushing or pulling.
    /// </summary>
    protected override void OnSetPath() {

        if (path.Nodes != null && path.Nodes.Count > 0){
            
            Node last = path.Nodes[path.Nodes.Count - 1];

            // if the selected node is the interactive one we are attached to, just return to Idle state
            if (last == iNode) {
                data.State = PlayerData.IDLE;
                return;
            }
            
            // if the last node is an interactive one than this should be a magnetic interaction
            if (last.type == Node.Type.Interactive) {

                base.OnSetPath();
                return;
            }
        }

        isPushPulling = true;

        SetAnimationState();
    }

    #region Input

    protected override void OnFingerDown( int fingerIndex, Vector2 fingerPos ) { }


    /// <summary>
    /// Taps on interactive selectors, or on selectors not belonging to the player, are ignored with
    /// no marker.
    /// </summary>
    protected override void OnFingerRelease( int fingerIndex, Vector2 fingerPos ) {

        Color pointerColor = Color.green;

        InteractiveSelector selector = FindInteractiveSelector(fingerPos);
        if(selector != null) {
            Debug.Log("There was an interactive selector ?");
            return;
        }

        GameObject obj = FindSelectorAtPoint(fingerPos);
        if(obj != null && obj.transform.root.gameObject != gameObject) {
            Debug.Log("There was an selector ?");
            return;
        }
        
        // we do this to find a path to the back of the object - assume we want to go to the left of the crate           
        Vector3 difference = (pushObject.transform.position - transform.position);

                 
        Vector3 worldPos = cam.ScreenToWorldPoint(fingerPos);
        worldPos.z = transform.position.z;
        // Offsetting by the player-to-block gap aims the player so the block ends at the tap.
        // Block at x 5 and player at x 4 give a gap of 1, so a tap at x 10 targets x 9.
        worldPos = worldPos - difference;

                    
        Path p = null;        
        p = pathFinder.FindPathToScreenPoint(cam.WorldToScreenPoint(worldPos), data.ignoredCollision);
        if (p == null) {
            // If the offset point has no path, the raw tap point is tried.
            p = pathFinder.FindPathToScreenPoint(fingerPos, data.ignoredCollision);            
        }


        // Recomputed because worldPos was shifted above, and the drop test needs the real tap
        // position.
        worldPos = cam.ScreenToWorldPoint(fingerPos);
        if(p == null && IsFingerOverDrop(worldPos)) {

            int dir = worldPos.x < transform.position.x ? -1 : 1;
            // Asks for a ledge path on the side of the tap.
            p = pathFinder.FindPathToLedge(dir, data.ignoredCollision);
        }
        
        if (p != null) {
            SetPath(p);
        }else{
            pointerColor = Color.red;
        }
        
        data.InputMarker.Show(fingerPos, pointerColor);
    }

    #endregion
    
    /// <summary>
    /// Pushes when the target node lies on the side the player faces, otherwise pulls. Facing +1
    /// with the node to the right is a push, and the node to the left is a pull. With no node it
    /// plays push-idle and sends no notification.
    /// </summary>
    protected void SetAnimationState() {

        Node targetNode = path.CurrentNode;
        if(targetNode == null) {
            animationController.Play("push-idle", 0.2f, PlayMode.StopAll);
            return;
        }

        EntityAction actionType = EntityAction.Pulling;

        string animName = "pull";

        if (targetNode.position3.x < transform.position.x && facingDirection.x == -1) {

            animName = "push";
            actionType = EntityAction.Pushing;

        } else if (targetNode.position3.x > transform.position.x && facingDirection.x == 1) {

            animName = "push";
            actionType = EntityAction.Pushing;

        }

        EntityData.SendNotification((int)actionType);

        animationController.Play(animName, 0.2f, PlayMode.StopAll);
    }


    /// <summary>
    /// Probes down from half a unit above the player's height at the tap's x. A tile there is no
    /// drop. The nearest non-trigger environment hit within 20 units decides the result, and
    /// finding nothing also counts as a drop.
    /// </summary>
    protected bool IsFingerOverDrop(Vector3 fingerWorldPosition) {

        Vector3 pos = fingerWorldPosition;
        pos.y = gameObject.transform.position.y + 0.5f;
        pos.z = gameObject.transform.position.z;

        // if click is over a tile, then it is not a drop 
        if(ngd.tileMap.GetTileIdAtPosition(pos, 0) != -1) {
            return false;
        }

        // is there something to stand on under that finger position that is close to the player's y position ?
        RaycastHit[] hits = Physics.RaycastAll(pos, Vector3.down, 20, 1 << LayerMask.NameToLayer("Environment"));
        RaycastHit hit;

        // Sorted nearest first, so the loop decides on the first solid surface below the probe.
        List<RaycastHit> sortedHits = RaycastUtilities.QuicksortHitsByDistance(new List<RaycastHit>(hits), pos);
        for (int i = 0; i < sortedHits.Count; i++)
        {
            hit = sortedHits[i];

            if (hit.collider.isTrigger)
            {
                continue;
            }

            // we need the distance the other way around, we have to fall .. i do not understand why it is the other way around here, but heyho

            //      ^ y
            //      |
            //      |
            //      *player
            //      |
            //      |
            //      *hit
            //      |
            //      |
            //      --> x

            if ((transform.position - hit.point).y > 0.5f){

                // we found something to fall on and we are allowed to fall on it
                return true;
            }

            // ok, we found a drop but cannot fall
            return false;
        }

        return true;
    }
}
