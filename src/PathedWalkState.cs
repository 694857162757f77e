/*
 * Walk state that follows a path of ground nodes toward the ledge in the facing direction. OnEnter
 * caches speed limits and builds the path. Update checks the path, advances past reached nodes and
 * rebuilds at the end. FixedUpdate pushes the rigidbody toward facing times target speed. Losing
 * the path, or meeting a solid environment collider ahead, requests Idle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LANROTO.PathFinding;

public class PathedWalkState : BaseEnemyState 
{
	protected float targetSpeed;
	protected float maxVelocityChange;
	protected Vector3 targetVelocity = Vector3.zero;
	protected Node targetNode;
	protected List<Node> pathNodes;
	protected Node tempNodeA;
	protected Node tempNodeB;
	protected EnemyPathFinder pathFinder;
	protected int exitState;
	protected Vector3 distanceToTarget;
	
    public PathedWalkState() : base() {
	
	}
	
	protected override void OnEnter() {
		// Empties any path left over from an earlier entry before the new one is built.
		if (path != null && path.Nodes != null && path.Nodes.Count > 0) {
			path.RemoveAllNodes();	
		}
		if (pathFinder == null) {
			pathFinder = gameObject.GetComponent<EnemyPathFinder>();
		}
		
		// These values are copied once per entry. A walkSpeed change made before this runs, as the
		// dash does, takes effect; later changes wait for the next entry.
		maxVelocityChange = movement.maxVelocityChange;
		targetSpeed = movement.walkSpeed;
		
		UpdatePath();
	}
	
	public override void OnCollisionEnter(Collision collision) {
		base.OnCollisionEnter(collision);
		
		// The ray starts 0.1 above the pivot and runs along the facing direction for half the
		// collider width plus 0.1. For example, extents.x 0.5 gives a 0.6 reach on the Environment
		// layer.
		var hits = Physics.RaycastAll(transform.position + Vector3.up * 0.1f,
										movement.direction,
										rigidbody.collider.bounds.extents.x + 0.1f,
										1 << LayerMask.NameToLayer("Environment"));
		
		foreach (var hit in hits) {
			// Triggers do not count as a wall; the first solid hit is enough to stop.
			if (hit.collider.isTrigger) {
				continue;
			}
			
			data.State = (int)EnemyState.Idle;
			break;
		}
	}
	
	protected void UpdateMovement() {
		if (path == null) {
			return;
		}
		
		targetNode = path.CurrentNode;
		// A current node that is not ground type is neither advanced past nor rebuilt.
		if (targetNode == null || targetNode.type != Node.Type.Ground) {
			return;
		}
		
		if (ReachedNode(targetNode))
        {
			// Steps to the next node. At the last node it searches for a new ledge path instead.
			if (path.CanIncrement) {
				path.Increment();
			}
			else {
				UpdatePath();
			}
		}
	}
	
	public override void Update() {
		if (path == null || path.CurrentNode == null) {
			data.State = (int)EnemyState.Idle;
			return;
		}
		
		// An invalid path is rebuilt and movement is skipped for this frame.
		if (!controller.ValidatePath(path)) {
			UpdatePath();
			return;
		}
		
		UpdateMovement();
		
		// The node is read again because UpdateMovement may have advanced or replaced the path.
		targetNode = path.CurrentNode;
		if (targetNode == null) {
			targetSpeed = 0.0f;
			// With the target speed at zero, this direct call applies one braking change before
			// the velocity is zeroed.
			FixedUpdate();
			if (!gameObject.rigidbody.isKinematic) {
				gameObject.rigidbody.velocity *= 0;
			}
			data.State = (int)EnemyState.Idle;
			return;
		}
		
		base.Update();
	}
	
	private void UpdatePath() {
		// An x of zero or less counts as left, giving -1.
		var direction = movement.direction.x > 0 ? 1 : -1;
		
		var path = pathFinder.FindPathToLedge(direction);
		
		// A rejected or missing path stops the body the same way as running out of nodes, then
		// requests Idle.
		if (path != null && controller.ValidatePath(path)) {
			data.CurrentPath = path;
			this.path = data.CurrentPath;
		}
		else {
			targetSpeed = 0.0f;
			FixedUpdate();
			if (!gameObject.rigidbody.isKinematic) {
				gameObject.rigidbody.velocity *= 0;
			}
			data.State = (int)EnemyState.Idle;
			return;
		}
	}

	public override void FixedUpdate() {
		// Calculate how fast we should be moving
		targetVelocity.x = movement.direction.x;
		targetVelocity.y = movement.direction.y;
		targetVelocity.z = movement.direction.z;
		targetVelocity *= targetSpeed;

		// Apply a force that attempts to reach our target velocity
		Vector3 velocity = rigidbody.velocity;
		// For example, target x 3, current x 1 and maxVelocityChange 1 give a change of 1. y is
		// dropped so gravity alone handles vertical motion.
		Vector3 velocityChange = (targetVelocity - velocity);
		velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
		velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
		velocityChange.y = 0;
		// VelocityChange mode ignores mass, so heavy and light bodies react alike.
		rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
		
		movement.velocity = rigidbody.velocity;
	}
	
	/// <summary>
	/// A node counts as reached once the body has passed it in the facing direction, or is within
	/// one collider width of it.
	/// </summary>
	public bool ReachedNode(Node targetNode) {
		// If we are facing left and the current x position is less than left most node then reached node is true
        if(movement.direction.x > 0) {
            // For example, facing right at x 4.2 with the node at x 4 counts as reached.
            if(transform.position.x > targetNode.position3.x) {
                return true;
            }
        }
        if(movement.direction.x < 0) {
            if(transform.position.x < targetNode.position3.x) {
                return true;
            }
        }
		
        var distance = Vector3.Distance( transform.position, targetNode.position3);
        // For example, a collider 1 wide at distance 0.8 counts as reached even before the node is
        // passed.
        return distance <= gameObject.collider.bounds.size.x;
	}
}
