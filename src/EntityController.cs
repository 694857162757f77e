using System.Collections.Generic;
using LANROTO.PathFinding;
using UnityEngine;

/// <summary>
/// Drives an entity through BaseEntityState objects chosen on each StateChange, and checks paths
/// against the node graph.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class EntityController : MonoBehaviour
{
	#region properties Public
	public Transform spawnPoint= null;
	#endregion
	#region properties Protected
	/// <summary>
	/// Reference to our entity data
	/// </summary>
	public 	EntityData data				= null;
	BaseEntityState cachedState =  null;

	protected BaseEntityState 			currentState		= null;

	protected List<Node> 				pathNodes;
	protected Node 						tempNodeA;
	protected Node 						tempNodeB;

	NodeGraph nodeGraph = null;
	#endregion
	#region Init
	/// <summary>
	/// Gets the idle state.
	/// </summary>
	/// <returns>The idle state.</returns>
	public virtual int GetIdleState()
	{
		return 0;
	}	

	/// <summary>
	/// Invoked on start, adds event handlers and spawns the entity
	/// </summary>
	public virtual void Start()
	{
		// rigidbody
		rigidbody.freezeRotation = true;
		
		// data
		data = gameObject.GetComponent<EntityData>();
		// initial direction

		data.Movement.direction = transform.TransformDirection(Vector3.right);

		// pathfinding
		NodeGraphData graphData = FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;
		// Throws if no NodeGraphData is in the scene.
		nodeGraph = graphData.nodeGraph;

		// events
		AddEventHandlers();
		// Handlers are added before Spawn so a state set from OnSpawn reaches SetState.
		Spawn();
	}

	public virtual void OnDestroy()
	{
		RemoveEventHandlers();
		// Throws if no state was ever set.
		currentState.Destroy();
		currentState = null;
	}

	/// <summary>
	/// A state that is not yet entered is entered first. If Enter changes the state, this frame's
	/// Update is skipped, and the new state is entered on a later call.
	/// </summary>
	public virtual void Update()
	{
		// ensure we have a state
		if (currentState == null) {return;}

		// Cache the state - this protects from state changes
		// that occur during this update cycle.
		cachedState = currentState;
		
		// call the lifecycle methods of the states in order,
		// intercepting any state changes.
		if (!currentState.Entered)
		{
			currentState.Enter(data);
		}

		if (cachedState == currentState)
		{
			currentState.Update();
		}
		cachedState = null;
		
	}

	public virtual void FixedUpdate()
	{
		// ensure we have a state
		if (currentState == null) {return;}

		// Cache the state - this protects from state changes
		// that occur during this update cycle.
		cachedState = currentState;
		
		// call the lifecycle methods of the states in order,
		// intercepting any state changes.
		if (!currentState.Entered)
		{
			currentState.Enter(data);
		}
		if (cachedState == currentState)
		{
			currentState.FixedUpdate();
		}
	}
	public virtual void LateUpdate()
	{
		// ensure we have a state
		if (currentState == null) {return;}
		
		// Cache the state - this protects from state changes
		// that occur during this update cycle.
		cachedState = currentState;
		
		// call the lifecycle methods of the states in order,
		// intercepting any state changes.
		if (!currentState.Entered)
		{
			currentState.Enter(data);
		}
		if (cachedState == currentState)
		{
			currentState.LateUpdate();
		}
	}
	#endregion
	#region Collisions
	/// <summary>
	/// Collisions are passed on only once the state has a movement reference.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collision)
	{
		// ensure we have a state
		if (currentState == null || currentState.movement == null) { return; }
				
		currentState.OnCollisionEnter(collision);
	}
	
	public virtual void OnCollisionStay(Collision collision)
	{
		// ensure we have state
		if (currentState == null  || currentState.movement == null) { return; }
		
		currentState.OnCollisionStay(collision);
	}
	
	public virtual void OnCollisionExit(Collision collision)
	{
		// ensure we have state
		if (currentState == null  || currentState.movement == null) { return; }
		
		currentState.OnCollisionExit(collision);
	}
	#endregion
	#region Path
	/// <summary>
	/// Removes any nodes that are not directly accessible from the final paths current node
	/// </summary>
	/// <returns><c>true</c>, if path was validated, <c>false</c> otherwise.</returns>
	/// <param name="path">Path.</param>
	public virtual bool ValidatePath(Path path)
	{
		int 					i = 0;
		bool					success = true;

		pathNodes 				= path.Nodes;

		// Stops at the first pair that is obstructed or not linked; an Interactive next node is
		// allowed without a link.
		for (i = 0; i < pathNodes.Count - 1; i++)
		{
			tempNodeA			= pathNodes[i];
			tempNodeB			= pathNodes[i + 1];

			if (tempNodeA.obstruction != null || tempNodeB.obstruction != null)
			{
				success			= false;
				break;
			}

			if (tempNodeB.type != Node.Type.Interactive && tempNodeA.linkedNodes.Contains(tempNodeB) == false)
			{
				success			= false;
				break;
			}
		}

		// Keeps nodes 0 to i and drops the rest. When the loop ends normally, i is Count-1 and
		// nothing is cut; with 5 nodes and a break at i = 2, nodes 3 and 4 go.
		if (i < pathNodes.Count - 1)
		{
			pathNodes.RemoveRange(i + 1, pathNodes.Count - i - 1);
		}

		// A grounded entity more than 1.001 units from the path's current ground node, whose
		// nearest ground node is not linked to it, has left the path; the trimmed path is kept but
		// false is returned.
		if (success && data.Movement.isGrounded && path.CurrentNode != null && path.CurrentNode.type == Node.Type.Ground)
		{
			Node nearestNode 	= nodeGraph.FindNearestNode(transform.position, Node.Type.Ground);

			if (nearestNode != null)
			{
				if (path.CurrentNode != null)
				{
					if (Vector3.Distance(path.CurrentNode.position3, nearestNode.position3) > 1.001f && path.CurrentNode != nearestNode )
					{
						if(path.CurrentNode.linkedNodes.Contains(nearestNode) == false)
						{
							return false;
						}
					}
				}
			}
		}

		// Cleared so the field does not keep the last path's node list.
		pathNodes				= null;
		
		return success;
	}
	#endregion
	#region Spawn
	void Spawn()
	{
		// clear the time since last grounded value to allow slide movement to operate
		data.Movement.lastGrounded = Time.time;
		
		if (spawnPoint != null)
		{
			this.transform.position = spawnPoint.position;
			this.transform.rotation = spawnPoint.rotation;
		}
				
		OnSpawn();
	}
	#endregion
	#region StateManagement
	protected virtual void AddEventHandlers()
	{
		data.StateChange 		+= SetState;
	}
	protected virtual void RemoveEventHandlers()
	{
		data.StateChange 		-= SetState;
	}

	/// <summary>
	/// The old state exits before the subclass builds the new one in OnSetState.
	/// </summary>
	protected virtual void SetState(int state)
	{
		if (currentState != null)
		{
			currentState.Exit();
		}
		OnSetState(state);
	}
	#endregion

	#region Overidable
	protected virtual void OnSetState(int state)
	{
	
	}
	public virtual void OnDeathTriggerEnter(Collider trigger)
	{
		
	}
	public virtual void OnHitByObject(Collider hitObject, string type)
	{
		
	}
	protected virtual void OnSpawn()
	{
		
	}
	public virtual int GetStateFromNode(Node node, Node prev = null)
	{
		return 0;
	}

	#endregion
}
