/*
 * Makes a physics-driven box walkable for pathfinding by registering its chain of nodes as a
 * platform in the scene's shared node graph, along with one interactive node. Start builds both.
 * After that, NodeGraphData's fixed-update event drives UpdatePlatform, which moves every node to
 * its marker transform in the spatial hash, derives isMoving from speed, and relinks the
 * interactive node to ground just beyond either platform edge. Collision callbacks feed a Contacts
 * record that decides isGrounded. A box resting on another box snaps on top of it and borrows its
 * mass until any collision exits.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LANROTO.PathFinding;


public class PushPullObject : MonoBehaviour, IStateHandler
{
    /// <summary>
    /// Raised by the isMoving setter with 1 when movement starts and 0 when it stops, and only when
    /// the value actually changes.
    /// </summary>
    public event StateChangeHandler StateChange;

    /// <summary>
    /// Marker transforms for the walkable surface; BuildPlatform creates one ground node per entry
    /// in this order, and UpdatePlatform pairs platform.nodes[i] with nodes[i] on every tick.
    /// </summary>
    public Transform[] nodes;
    public Transform interactiveNodePosition;

    private NodeGraphData nodeGraphData;
    private Platform platform;

    private LANROTO.PathFinding.InteractiveNode interactiveNode;

    private NodeGraph nodegraph;

    private Contacts contacts;
    private ContextObjectTrigger contextTrigger;

    /// <summary>
    /// Set by CheckForGroundedness; stays true for up to leftGroundTolerance seconds after the
    /// bottom contact disappears.
    /// </summary>
    public bool isGrounded;
    /// <summary>
    /// Real time at which the bottom contact was first missed; -1 means the box is currently
    /// touching ground.
    /// </summary>
    private float lastLeftGround = -1;
    private float leftGroundTolerance = 0.1f;

    bool _isMoving;
    public bool isMoving
    {
        get
        {
            return _isMoving;
        }
        set 
        {
            // Only a real transition notifies listeners, so assigning the same true or false on
            // every tick stays silent.
            if (_isMoving != value)
            {
                var val = 0;

                if (value == true)
                {
                    val = 1;
                }

                // Fire off changed
                if (StateChange != null)
                {
                    StateChange(val);
                }
            }

            _isMoving = value;
        }
    }

    private Vector3 lastPosition;

    private Node interactiveLinkLeft;
    private Node interactiveLinkRight;

    private ParticleEmitter[] statusGlowEmitters;
    private bool isOnOtherPushPullObject;
    /// <summary>
    /// Mass captured in Start, restored when the box stops resting on another PushPullObject.
    /// </summary>
    private float cachedMass;

    private PlatformSupport platformSupport;

    void Start()
    {
        // Captured here, before stacking in OnCollisionStay can overwrite rigidbody.mass.
        this.cachedMass = rigidbody.mass; 
        this.platformSupport = GetComponent<PlatformSupport>();

        this.contacts = new Contacts();
        // Must be read before CreateInteractiveNode below, which reuses this trigger's node when
        // one exists.
        this.contextTrigger = gameObject.GetComponentInChildren<ContextObjectTrigger>();
        // Without a NodeGraphData in the scene nothing is registered, nodegraph stays null and
        // OnFixedUpdate is never subscribed.
        nodeGraphData = FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;

        if (nodeGraphData != null)
        {
            if (nodes.Length > 0)
            {
                platform = BuildPlatform( nodes );
                nodeGraphData.AddPlatform( platform );
            }

            interactiveNode = CreateInteractiveNode( interactiveNodePosition );
            // OnEnable runs before Start on the first enable, while nodeGraphData is still null,
            // so this is the first subscription; later enables resubscribe from OnEnable.
            nodeGraphData.OnFixedUpdate += OnFixedUpdate;

            nodegraph = nodeGraphData.nodeGraph;
        }

        lastPosition = gameObject.transform.position;
        // Filled before Detach, which iterates these emitters.
        statusGlowEmitters = gameObject.GetComponentsInChildren<ParticleEmitter>();
        // Starts with the glow off and re-registers the platform built above.
        Detach();
    }

    void OnEnable()
    {
        if (nodeGraphData != null)
        {
            nodeGraphData.OnFixedUpdate += OnFixedUpdate;
        }
    }

    void OnDisable()
    {
        if (nodeGraphData != null)
        {
            nodeGraphData.OnFixedUpdate -= OnFixedUpdate;
        }
    }

    void OnFixedUpdate()
    {
        UpdatePlatform();
    }

    void OnCollisionEnter(Collision collision)
    {
        contacts.Update(collision, CollisionPhase.Enter);

        CheckForGroundedness();
    }

    void OnCollisionStay(Collision collision)
    {
        contacts.Update(collision, CollisionPhase.Stay);

        CheckForGroundedness();


        // Checking for collisions with other pushpull objects to make sense of the gravity
        var otherPushPullObject = collision.gameObject.GetComponent<PushPullObject>();
        // Stacking test: the other box's bounds center must be lower, within 0.4 horizontally, and
        // more than 0.9 below. With centers at their positions, a box at (2.2, 1.1) over one at
        // (2.0, 0.0) passes all three and is moved 0.9 of the way toward (2.0, 1.0), landing at
        // (2.02, 1.01).
        if (otherPushPullObject != null)
        {
            // Check if the collision object is beneath us
            if (otherPushPullObject.collider.bounds.center.y < gameObject.collider.bounds.center.y)
            {
                if (Mathf.Abs(otherPushPullObject.collider.bounds.center.x - gameObject.collider.bounds.center.x) < 0.4f)
                {
                    if (Mathf.Abs(otherPushPullObject.collider.bounds.center.y - gameObject.collider.bounds.center.y) > 0.9f)
                    {
                        if (platformSupport != null)
                        {
                            // While stacked, PlatformSupport is switched off and the mass is
                            // copied from the lower box; OnCollisionExit undoes both.
                            platformSupport.enabled = false;
                        }
                        isOnOtherPushPullObject = true;

                        rigidbody.mass = otherPushPullObject.rigidbody.mass;

                        var targetPosition = this.transform.position;
                        targetPosition.x = otherPushPullObject.transform.position.x;
                        targetPosition.y = otherPushPullObject.transform.position.y + 1f;

                        // Each Stay callback closes 90% of the remaining offset, so the box
                        // settles one unit above the lower box's transform, aligned on x.
                        rigidbody.MovePosition( Vector3.Lerp(this.transform.position, targetPosition, 0.9f) );
                    }
                }
            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        // Runs on the exit of any collision, not only the one with the lower box, restoring
        // support and the cached mass.
        if (isOnOtherPushPullObject)
        {
            if (platformSupport != null)
            {
                platformSupport.enabled = true;
            }
            rigidbody.mass = cachedMass;

            isOnOtherPushPullObject = false;
        }

        // The exit is recorded before the grounded check so that a lost floor contact is seen.
        contacts.Update(collision, CollisionPhase.Exit);

        CheckForGroundedness();
    }

    public void AddToNodeGraphData()
    {
        if (nodeGraphData != null)
        {
            Debug.Log("Wroked add");
            nodeGraphData.AddPlatform(platform);
        }
    }

    public void RemoveFromNodeGraphData()
    {
        if (nodeGraphData != null)
        {
            Debug.Log("Wroked remove");
            nodeGraphData.RemovePlatform(platform);
        }
    }

    /// <summary>
    /// Turns the status glow on; Detach only stops new emission and leaves the emitters enabled.
    /// </summary>
    public void Attach()
    {
        foreach( ParticleEmitter emitter in statusGlowEmitters )
        {
            emitter.enabled = true;
            emitter.emit = true;
        }
    }

    public void Detach()
    {
        foreach( ParticleEmitter emitter in statusGlowEmitters )
        {
            emitter.emit = false;
        }

        // Removing and then re-adding re-registers the platform in nodeGraphData; this is skipped
        // when there are no marker nodes and so no platform.
        if (nodes.Length > 0 && nodeGraphData != null)
        {
            nodeGraphData.RemovePlatform( platform );
            nodeGraphData.AddPlatform( platform );
        }
    }

    /// <summary>
    /// Returns null when the position transform is null. With a ContextObjectTrigger child, the
    /// trigger's existing node is reused and only moved and given a large clearance. Otherwise a
    /// new PushPull node is built and added to nodeGraphData here.
    /// </summary>
    protected LANROTO.PathFinding.InteractiveNode CreateInteractiveNode( Transform transform )
	{
        LANROTO.PathFinding.InteractiveNode interactiveNode = null;
        if (contextTrigger != null && transform != null)
        {
            interactiveNode = contextTrigger.Node;
            interactiveNode.position3 = transform.position;
            interactiveNode.clearance = 100000;
        }
        else if (transform != null)
        {
            interactiveNode = new LANROTO.PathFinding.InteractiveNode( gameObject );
            interactiveNode.subType = LANROTO.PathFinding.InteractiveNode.Type.PushPull;
            interactiveNode.position3 = transform.position;
            interactiveNode.clearance = 100000;

            if (nodeGraphData != null)
            {
                nodeGraphData.AddInteractiveNode( interactiveNode );
            }
        }

		return interactiveNode;
	}

    /// <summary>
    /// Chains one GroundNode per transform, each linked both ways to its predecessor, so markers A,
    /// B, C yield A&lt;-&gt;B&lt;-&gt;C with one link at each end. The first collider on this
    /// object or its children becomes the platform's collider and is added to ignoredObstructions
    /// on the climb and fall nodes of both edge connection groups.
    /// </summary>
    protected Platform BuildPlatform( Transform[] transforms )
    {
        if( transforms.Length == 0 ) return null;

        Platform platform = new Platform();

        var nodes = new List<LANROTO.PathFinding.Node>();
        LANROTO.PathFinding.Node previousNode = null;
        LANROTO.PathFinding.Node currentNode = null;
        foreach( Transform transform in transforms )
        {
            previousNode = currentNode;

            var node = new LANROTO.PathFinding.GroundNode();
            node.type = LANROTO.PathFinding.Node.Type.Ground;
            node.position3 = transform.position;
            node.clearance = 100000;
            node.distToleranceDown = 0.05f;
            nodes.Add( node );

            currentNode = node;

            if( previousNode != null )
            {
                // link
                currentNode.linkedNodes.Add( previousNode );
                previousNode.linkedNodes.Add( currentNode );
            }
        }
        platform.nodes = nodes;

        Collider collider = gameObject.GetComponentInChildren<Collider>();
        if (collider != null)
        {
            platform.colliders = new List<Collider>();
            platform.colliders.Add( collider );
        }

        ConnectionGroup connection = platform.leftConnections;

        connection.climbNode.ignoredObstructions.Add( collider );
        connection.fallGroundNode.ignoredObstructions.Add( collider );
        connection.fallNode.ignoredObstructions.Add( collider );
        connection.climbGroundNode.ignoredObstructions.Add( collider );

        connection = platform.rightConnections;

        connection.climbNode.ignoredObstructions.Add( collider );
        connection.fallGroundNode.ignoredObstructions.Add( collider );
        connection.fallNode.ignoredObstructions.Add( collider );
        connection.climbGroundNode.ignoredObstructions.Add( collider );

        return platform;
    }

    void UpdatePlatform()
    {
        // Until a platform exists, neither the surface nodes nor the interactive node are updated.
        if (platform == null || platform.nodes == null)
        {
            return;
        }

        for (var i = 0; i < platform.nodes.Count; i++)
        {
            var node = platform.nodes[i];
            var positioner = nodes[i];
            // Removal looks the node up by its old coordinates, so it must happen before position3
            // is overwritten; the node is then reinserted at its new point.
            nodegraph.SpatialHash.RemoveObjectForPoint(node.position3.x, node.position3.y, node);
            node.position3 = positioner.position;
            nodegraph.SpatialHash.InsertObjectForPoint(node.position3.x, node.position3.y, node);
        }

        // Speed in units per second: a move of 0.02 over a 0.02 s step gives 1, above the 0.5
        // threshold, so isMoving becomes true.
        var deltaPosition = (gameObject.transform.position - lastPosition) / Time.deltaTime;
        this.lastPosition = gameObject.transform.position;
        // && binds tighter than ||, so this reads as (nonzero and |x| > 0.5) or |y| > 0.5.
        if (!deltaPosition.Equals(Vector3.zero) && Mathf.Abs(deltaPosition.x) > 0.5f || Mathf.Abs(deltaPosition.y) > 0.5)
        {
            this.isMoving = true;
        }
        else
        {
            this.isMoving = false;
        }

        UpdateInteractiveNode();
    }

    /// <summary>
    /// Each call first removes last call's links, then re-adds one for each side whose fall height
    /// is under 1.1 and whose fall-ground node leads to a node outside this platform. The link is
    /// one-way: only that neighbour's linkedNodes gains the interactive node.
    /// </summary>
    void UpdateInteractiveNode()
    {
        if (interactiveNodePosition != null)
        {
            // Update position
            nodegraph.SpatialHash.RemoveObjectForPoint(interactiveNode.position3.x, interactiveNode.position3.y, interactiveNode);
            interactiveNode.position3 = interactiveNodePosition.position;
            nodegraph.SpatialHash.InsertObjectForPoint(interactiveNode.position3.x, interactiveNode.position3.y, interactiveNode);

            // Manage connections
            if (interactiveLinkLeft != null)
            {
                // The remembered neighbours are kept when a side fails the test below, so later
                // calls repeat this removal; List.Remove on an absent item just returns false.
                interactiveLinkLeft.linkedNodes.Remove(interactiveNode);
            }

            if (interactiveLinkRight != null)
            {
                interactiveLinkRight.linkedNodes.Remove(interactiveNode);
            }

            var connection = platform.leftConnections;
            if (connection.fallNode.fallHeight < 1.1f && connection.fallGroundNode.linkedNodes.Count > 0)
            {
                var node = connection.fallGroundNode.linkedNodes[0];
                // Excluding the platform's own nodes keeps the interactive node from being linked
                // to the box's own surface.
                if (node != null && !platform.nodes.Contains(node))
                {

                    connection.fallGroundNode.linkedNodes[0].linkedNodes.Add(interactiveNode);
                    interactiveLinkLeft = connection.fallGroundNode.linkedNodes[0];
                }
            }

            connection = platform.rightConnections;
            if (connection.fallNode.fallHeight < 1.1f && connection.fallGroundNode.linkedNodes.Count > 0)
            {
                var node = connection.fallGroundNode.linkedNodes[0];
                if (node != null && !platform.nodes.Contains(node))
                {

                    connection.fallGroundNode.linkedNodes[0].linkedNodes.Add(interactiveNode);
                    interactiveLinkRight = connection.fallGroundNode.linkedNodes[0];
                }
            }
        }
    }

    /// <summary>
    /// Contacts are cleaned before the bottom side is read. For example, if the bottom contact
    /// vanishes at 10.00 s real time, a check at 10.05 still reports grounded and one at 10.12 does
    /// not. realtimeSinceStartup is used, so time scale does not stretch the tolerance.
    /// </summary>
    protected virtual void CheckForGroundedness()
    {
        contacts.Cleanup();

        // isCurrentlyFalling is true when there is no bottom contact, meaning the box has left the
        // ground.
        var isCurrentlyFalling = !this.contacts.CollisionOnSide(Contacts.Side.Bottom);

        if (isCurrentlyFalling)
        {
            if (this.lastLeftGround == -1)
            {
                this.lastLeftGround = Time.realtimeSinceStartup;
            }

            if (Time.realtimeSinceStartup - this.lastLeftGround > this.leftGroundTolerance)
            {
                this.isGrounded = false;
            }
            else
            {
                this.isGrounded = true;
            }
        }
        else
        {
            // Any bottom contact resets the timer to its sentinel.
            this.lastLeftGround = -1;
            this.isGrounded = true;
        }
    }
}
