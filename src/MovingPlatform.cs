/*
 * Moves a platform between its start position and positionB when the player touches it, once
 * switches have enabled it. Start records the start position, builds a pathfinding Platform from
 * the node transforms and registers it, and FixedUpdate keeps those nodes in step with the moving
 * transforms in the node graph's spatial hash. A move is started by BeginMove, runs as a tween,
 * and is closed by a coroutine calling EndMove after the duration. The isMoving property raises
 * StateChange and toggles the death collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LANROTO.PathFinding;

public class MovingPlatform : MonoBehaviour, IStateHandler
{
    public enum mode
    {
        Once,
        PingPong
    }

    public float moveDuration = 2f;
    public bool isEnabled;

    private Vector3 positionA;
    public Vector3 positionB;
    
    public Switch[] switches;
    public bool switchesToggle;
    
    public Transform[] nodes;
    
    private bool _isMoving;

    private int numberSwitched = 0;
    private ElevatorView elevatorView;
    private NodeGraphData nodeGraphData;
    private GameObject selector;
    private Platform platform;
    private Vector3 destination;
    private NodeGraph nodegraph;
    private DeathCollider deathCollider;

    private event StateChangeHandler _stateChange;

    public event StateChangeHandler StateChange
    {
        add { _stateChange += value; }
        remove { _stateChange -= value; }
    }

    /// <summary>
    /// The explicit interface event shares the same backing delegate, so listeners added through
    /// either the class or IStateHandler all receive the same notifications.
    /// </summary>
    event StateChangeHandler IStateHandler.StateChange
    {
        add { _stateChange += value; }
        remove { _stateChange -= value; }
    }

    public void SetEnabled(bool val)
    {
        isEnabled = val;
        collider.enabled = val;
    }

    /// <summary>
    /// Every assignment sets the death collider, but StateChange fires only on a real change, with
    /// 1 when starting to move and 0 when stopping.
    /// </summary>
    public bool isMoving { get { return _isMoving; } 
        set
        {       
                deathCollider.Active = value;
                if(_isMoving != value)
                {
                    int newState = value ? 1 : 0;
                    
                    #region State Event Dispatching
                    if(_stateChange != null) _stateChange(newState);
                    #endregion State Event Dispatching
                } // END if(_isMoving!=value)
                _isMoving = value;
        }
    }
    
	private void Start () {
        deathCollider = GetComponent<DeathCollider>();
        deathCollider.Active = false;
		positionA = transform.position;
        selector = gameObject.FindSelector();
		
        elevatorView = GetComponentInChildren<ElevatorView>();

		nodeGraphData = FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;
		if (nodeGraphData != null) {
			// The platform is only built and registered when a NodeGraphData exists; otherwise
			// platform and nodegraph stay null and UpdatePlatform does nothing.
			platform = BuildPlatform(nodes);
			if (platform != null) nodeGraphData.AddPlatform(platform);
			
			nodegraph = nodeGraphData.nodeGraph;
		}
	}

	private void FixedUpdate() {
		UpdatePlatform();
	}
	
	private void OnEnable()
    {
        AddEventListeners();
    }
    
    private void OnDisable()
    {
        RemoveEventListeners();
    }
    private void AddEventListeners()
    {
        FingerGestures.OnFingerDown += OnFingerDown;
        foreach (Switch _switch in switches) _switch.StateChange += OnSwitch;
    }
    private void RemoveEventListeners()
    {
        FingerGestures.OnFingerDown -= OnFingerDown;        
        foreach (Switch _switch in switches) _switch.StateChange -= OnSwitch;
    }
    
    /// <summary>
    /// Turns the transforms into a chain of ground nodes, each linked both ways with its
    /// predecessor, so three transforms give links 0-1 and 1-2; an empty array returns null.
    /// </summary>
    protected Platform BuildPlatform(Transform[] transforms)
    {
        if(transforms.Length==0)
        {
            return null;
        }
       
        Platform platform = new Platform();

        List<Node> nodes = new List<Node>();

        Node node = null;
        Node previousNode = null;
		
		Collider platformCollider = gameObject.GetComponentInChildren<Collider>();

        foreach (Transform t in transforms)
        {
            previousNode = node;
            node = new GroundNode();
            node.position3 = t.position;
            // A very large clearance and ignoring the platform's own collider keep the platform
            // from blocking its own nodes.
            node.clearance = 100000f;
			node.ignoredObstructions.Add(platformCollider);
            nodes.Add(node);

            
            //# Add links between the last two nodes
            if (previousNode != null)
            {
                node.linkedNodes.Add(previousNode);
                previousNode.linkedNodes.Add(node);
            }


        }
        
        platform.nodes = nodes;
        if(platformCollider != null) {
			platform.colliders = new List<Collider>();
			platform.colliders.Add(platformCollider);
		}
		
		// Update nodes with collider for proper obstruction checking
		ConnectionGroup cg = platform.leftConnections;
		cg.climbNode.ignoredObstructions.Add(platformCollider);
		cg.fallGroundNode.ignoredObstructions.Add(platformCollider);
		cg.fallNode.ignoredObstructions.Add(platformCollider);
		cg.climbGroundNode.ignoredObstructions.Add(platformCollider);
		
		cg = platform.rightConnections;
		cg.climbNode.ignoredObstructions.Add(platformCollider);
		cg.fallGroundNode.ignoredObstructions.Add(platformCollider);
		cg.fallNode.ignoredObstructions.Add(platformCollider);
		cg.climbGroundNode.ignoredObstructions.Add(platformCollider);

        return platform;
    }
    
    // Moving
    private void BeginMove()
    {
        isMoving = true;

        // Picks the far end: within 0.1 units of the start (squared distance below 0.01) it goes
        // to positionB, from anywhere else it returns to the start.
        destination = ((transform.position - positionA).sqrMagnitude < 0.01f) ? positionB : positionA;
        transform.positionTo(moveDuration, destination, UpdateType.TimeScaleIndependentUpdate, EaseType.SineInOut, false);
        StartCoroutine(WaitAndComplete(moveDuration));
        
        elevatorView.Down();
    }

    public void EndMove()
    {
        isMoving = false;
        transform.position = destination;
        
        elevatorView.Up();
    }

    /// <summary>
    /// Waits the move duration plus one more frame, then EndMove snaps the platform exactly onto
    /// the destination and clears isMoving.
    /// </summary>
    private IEnumerator WaitAndComplete(float duration)
    {
        yield return new WaitForSeconds(duration);
        yield return null;

        EndMove();
    }
	
	/// <summary>
	/// Each physics step moves every node to its transform; the node is removed from the spatial
	/// hash at its old coordinates before updating and reinserted at the new ones, so lookups find
	/// it in the right cell. Nodes are inactive while the platform moves.
	/// </summary>
	private void UpdatePlatform() {
		// With no node graph in the scene, or no nodes, there is no platform to move.
		if (platform == null || nodegraph == null) { return; }
		int i = 0;
		foreach(Node n in platform.nodes) {
			Transform t = nodes[i++];
			this.nodegraph.SpatialHash.RemoveObjectForPoint(n.position3.x, n.position3.y, n);
			n.position3 = t.position;
			this.nodegraph.SpatialHash.InsertObjectForPoint(n.position3.x, n.position3.y, n);
			n.active = !isMoving;
		}
	}

    #region Event Handlers
    
    /// <summary>
    /// A touch starts a move only when the platform is enabled, not already moving and the touch
    /// hits its selector as seen by the active camera.
    /// </summary>
    private void OnFingerDown(int fingerIndex, Vector2 position)
    {
        if (isEnabled && !isMoving && selector.IsTouchTarget(position, SideScrollingCamera.GetActiveCamera().camera))
        {
            BeginMove();
        }
    }
    
    /// <summary>
    /// In toggle mode each switch event flips isEnabled; otherwise events are counted and the
    /// platform is enabled once the count reaches the number of switches, e.g. the third event with
    /// three switches, repeated events from one switch counting too.
    /// </summary>
    private void OnSwitch(Switch _switch, Switch.State state)
    {
        if (switchesToggle)
        {
            SetEnabled(!isEnabled);
        }
        else
        {
            numberSwitched++;
            if (numberSwitched >= switches.Length)
            {
                SetEnabled(true);
            }
        }
    }
    
    #endregion Event Handlers
}
