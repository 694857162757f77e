/*
 * Ground-node route finding for enemies built on the node graph. Platform-end and ledge paths
 * start at the nearest ground node and repeatedly take one linked neighbour on the facing side,
 * skipping obstructed, inactive or repeated nodes. GetPathToTarget instead hands both end nodes to
 * PathFinder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LANROTO.PathFinding;

public class EnemyPathFinder : EntityPathFinder 
{
    public enum Direction
    {
      Left,
      Right
    }
	
	/// <summary>
	/// The direction vector is reduced to Left or Right by the sign of its x.
	/// </summary>
	public Path GetPathToEndOfPlatform(Vector3 direction) {
		var path = new Path(null);
        var position = transform.position;
		var parent = nodeGraphData.nodeGraph.FindNearestNode(position, Node.Type.Ground, false, false);
		BuildPathToEndOfPlatform(parent, VectorToDirection(direction), path);
		path.Nodes = path.Nodes;
		return path;
	}
	
	/// <summary>
	/// direction is -1 for left and +1 for right, the same convention FindNodeInDirection uses when
	/// comparing x positions.
	/// </summary>
	public virtual Path FindPathToLedge(int direction, Collider ignoredCollision = null) {
		var parent = nodeGraphData.nodeGraph.FindNearestNodeInDirection(direction, 
		                                                                gameObject.transform.position, 
		                                                                Node.Type.Ground, true, true, ignoredCollision);

		Node child;
		var previous = parent;
		var path = new Path(new List<Node>());
		path.AddNode(parent);
		while (  (child = FindNodeInDirection(direction, Node.Type.Ground, ignoredCollision, previous)) != null) {
			// Stops when a node already on the path comes back, so a loop in the graph cannot
			// extend the path forever.
			if (path.Nodes.Contains(child)) {
				break;
			}
			
			path.AddNode(child);
			previous = child;
		}

        return path.Nodes.Count > 0 ? path : null;
    }
    
	/// <summary>
	/// Scans the links from last to first and returns the first child that passes every check. A
	/// child passes if it is of the wanted type, at least 0.25 away, active, unobstructed or
	/// blocked only by ignoredCollision, and on the requested side.
	/// </summary>
	public virtual Node FindNodeInDirection(int direction, Node.Type type, Collider ignoredCollision, Node parent) {
		if (parent == null || parent.linkedNodes == null) {
			return null;
		}
		
		for (int i = parent.linkedNodes.Count - 1; i >= 0; i--) {
			var child = parent.linkedNodes[i];
			if (child.type != type) {
				continue;
			}
			if (Vector3.Distance(child.position3, parent.position3) < .25f) {
				continue;
			}
            if (!child.active)
            {
                continue;
            }
			if (child.obstruction != null && ignoredCollision == null) {
				continue;
			}
			
			// An obstructed child is kept only when its obstruction is exactly the collider to
			// ignore.
			if (child.obstruction != null && ignoredCollision != null && child.obstruction != ignoredCollision) {
				continue;
			}
			
			// Equal x counts as +1. For example, a node straight above the parent is treated as
			// lying to the right.
			var childDirection = child.position3.x < parent.position3.x ? -1 : 1;
			if (childDirection != direction) {
				continue;
			}

			return child;
		}

		return null;
	}
	
	/// <summary>
	/// Both ends snap to their nearest ground nodes, and PathFinder searches between them with
	/// ValidatePathNode as the node check.
	/// </summary>
	public Path GetPathToTarget(Vector3 target, Collider ignoredObstruction = null) {
		var start = nodeGraphData.nodeGraph.FindNearestNode(transform.position, Node.Type.Ground, true, false);
		var finish = nodeGraphData.nodeGraph.FindNearestNode(target, Node.Type.Ground, true, false);
		var path = PathFinder.FindPath(nodeGraphData.nodeGraph,
										start,
										finish,
										ignoredObstruction,
										ValidatePathNode);

        return path;
	}
	
	/// <summary>
	/// Recursive greedy walk: each call appends start and then recurses into the first suitable
	/// linked ground node, so recursion depth equals path length. It returns the same path object
	/// it was given.
	/// </summary>
	private Path BuildPathToEndOfPlatform(Node start, Direction direction, Path path) {
		if (nodeGraphData == null || nodeGraphData.nodeGraph == null) {
			return path;
		}
		
		if (start == null) {
			return path;
		}

        // Adding start before scanning its links lets the Contains check below reject stepping
        // back onto it.
        path.Nodes.Add(start);
		
        Node child = null;
		foreach (var node in start.linkedNodes) {
			if (node.type != Node.Type.Ground) {
				continue;
			}
			if (node.position3 == start.position3) {
				continue;
			}
			if (node.obstruction != null) {
				continue;
			}
            if (!node.active)
            {
                continue;
            }
			if (path.Nodes.Contains(node)) {
				continue;
			}
			// Rejects links that lie behind the travel direction.
			if (!ValidatePathNode(node, start, direction)) {
				continue;
			}
			
			child = node;
			break;
		}
		
		if (child != null) {
			BuildPathToEndOfPlatform(child, direction, path);
		}
		
		return path;
	}
	
	/// <summary>
	/// A node counts as behind if it lies past prev against the direction, unless the two are
	/// within 0.01 of each other. For example, going Left with prev at x 5, a node at x 6 fails and
	/// one at x 4 goes on to the base check, which gets no previous node.
	/// </summary>
	protected bool ValidatePathNode(Node node, Node prev, Direction direction) {
		var distance = Vector3.Distance(node.position3, prev.position3);
		if (distance > 0.01f) {
			if (direction == Direction.Left && prev.position3.x < node.position3.x) {
				return false;
			}
			else if (direction == Direction.Right && prev.position3.x > node.position3.x) {
				return false;
			}
		}
		
		return base.ValidatePathNode(node, null);
	}
	
	private Direction VectorToDirection(Vector3 direction) {
		var dir = Direction.Left;
		// An x of zero or less gives Left; only a positive x gives Right.
		if (direction.x > 0) {
			dir = Direction.Right;
		}
		return dir;
	}
}
