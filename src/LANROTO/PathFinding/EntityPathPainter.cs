/*
 * Turns taps, drags and swipes into routes over a graph of typed nodes (ground, fall, climb, jump,
 * interactive) for one side-scrolling entity. Start builds a single Path that is shared with
 * EntityData and a PathPainter, and gives the painter this component's validation, valuation and
 * waypoint callbacks. Screen points are projected onto the entity's depth plane and resolved to
 * ground nodes, either to ask the painter for a whole route or, through Begin and End, to extend
 * the painted route step by step. Swipe helpers test the entity's nearest node for a climb, a jump
 * or a one-tile move. The node classes below hold the graph data those checks read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LANROTO.PathFinding;

public class EntityPathPainter : MonoBehaviour
{	
	public bool isInteracting; 
	
	protected PathPainter pathPainter;
	
	protected EntityData data;
	
	protected PlayerJump jump;
	
	protected NodeGraphData nodeGraphData;
	
	protected GameObject selector;
	
	protected int fingerIndex;
	
	protected Camera cam;
	
	protected Path path;
	
	private Vector3 dirA;
	
	private Vector3 dirB;
	
	/// <summary>
	/// Upper bound for FallNode.fallHeight in ValidateFallNode; a value of 0 also makes IsFall
	/// return false.
	/// </summary>
	public float maxFallHeight = 1000;
	
	/// <summary>
	/// Nodes whose clearance is below this are rejected by ValidatePathNode, so with the default of
	/// 2 a node with 1.5 units of sky above it is not usable.
	/// </summary>
	public float minClearance = 2f; 
	
	public float maxClimbHeight = 2f;
	
	/// <summary>
	/// Read by both IsJump and ValidateJumpNode, so clearing it stops jumps from being painted and
	/// from being pathed.
	/// </summary>
	public bool canJump = true;
	
	/// <summary>
	/// Reused buffer that FindNearestNodes fills in End, so no new list is allocated on each
	/// release.
	/// </summary>
	private List<Node> nearestNodes = new List<Node>();
	
	/// <summary>
	/// Holds at most the two latest finger positions for IsChangeInDirection.
	/// </summary>
	private List<Vector3> prevFingerPos = new List<Vector3>();

	void Start()
	{
		data = gameObject.GetComponent<EntityData>();
		// The same Path instance goes to EntityData and to the painter, so edits the painter makes
		// are seen through data.CurrentPath without reassignment; it must exist before the painter
		// is built.
		path = new Path(new List<Node>());
		data.CurrentPath = path;
		jump = gameObject.GetComponent<PlayerJump>();
		nodeGraphData = FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;
		// The painter calls back into ValidatePathNode, ValuatePathNode and ValidateWayPoint, so
		// overriding those in a subclass changes which routes it builds.
		pathPainter = new PathPainter(nodeGraphData.nodeGraph, path, ValidatePathNode, ValuatePathNode, ValidateWayPoint);
		selector = gameObject.FindSelector();
		cam = SideScrollingCamera.GetActiveCamera().camera;
	}
	
	/// <summary>
	/// Resolves a tapped screen point to a ground node and asks the painter for a route there from
	/// the ground node nearest the entity; returns null when no end node is found.
	/// </summary>
	public virtual Path FindPathToScreenPoint(Vector2 screenPoint, Collider ignoredCollision)
	{
		Node startNode = nodeGraphData.nodeGraph.FindNearestNode(gameObject.transform.position, Node.Type.Ground, true);
		// The depth is the entity's z minus the camera's z, so the point lands on the entity's
		// plane; with the camera at z -10 and the entity at 0 the depth is 10.
		Vector3 worldPosition = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, (transform.position.z - cam.transform.position.z)));
		int gridIndex = nodeGraphData.tileMap.GetTileIdAtPosition(worldPosition, 0);
		Node endNode = null;
		RaycastHit[] hits;
		List<RaycastHit> sortedHits;
		RaycastHit hit;
		// A tile id other than -1 means the tap is inside solid tiles.
		if (gridIndex != -1)
		{
			Vector3 overPosition = new Vector3(worldPosition.x, worldPosition.y, worldPosition.z);
			// Steps up one unit at a time until the point leaves the solid tiles, then takes the
			// nearest ground node there, so a tap inside a wall targets the surface above it.
			while (gridIndex != -1)
			{
				overPosition += Vector3.up;
				gridIndex = nodeGraphData.tileMap.GetTileIdAtPosition(overPosition, 0);
				if (gridIndex == -1)
				{
					endNode = (ignoredCollision == null) ? nodeGraphData.nodeGraph.FindNearestNode(overPosition, Node.Type.Ground, true) : nodeGraphData.nodeGraph.FindNearestNode(overPosition, Node.Type.Ground, true, true, ignoredCollision);
				}
			}
		}
		else
		{
			int layerMask = 1 << LayerMask.NameToLayer("Environment");
			Vector3 overPosition = new Vector3(worldPosition.x, worldPosition.y, cam.transform.position.z);
			// When the tap is not inside a tile, a 20-unit ray is cast forward from the camera's
			// depth through the finger's x and y against the Environment layer.
			hits = Physics.RaycastAll(new Ray(overPosition, Vector3.forward), 20f, layerMask);
			sortedHits = RaycastUtilities.QuicksortHitsByDistance(new List<RaycastHit>(hits), overPosition);
			for (int hitIndex = 0; hitIndex < sortedHits.Count; hitIndex++)
			{
				hit = sortedHits[hitIndex];
				// Triggers and the ignored collider are skipped, so the first solid hit after
				// sorting decides the target.
				if (hit.collider.isTrigger)
				{
					continue;
				}
				if (hit.collider == ignoredCollision)
				{
					continue;
				}
				Vector3 tmpVec = hit.point;
				// Moves the point to the top of the hit collider's bounds; a collider centred at y
				// 3 with a y extent of 0.5 gives y 3.5, so the search starts on its walkable top.
				tmpVec.y = hit.collider.bounds.center.y + hit.collider.bounds.extents.y;
				endNode = (ignoredCollision == null) ? nodeGraphData.nodeGraph.FindNearestNode(tmpVec, Node.Type.Ground, true) : nodeGraphData.nodeGraph.FindNearestNode(tmpVec, Node.Type.Ground, true, true, ignoredCollision);
				break;
			}
			// When nothing lies in front, a ray is cast 40 units straight down from the projected
			// point to find the floor under the finger.
			if (endNode == null)
			{
				hits = Physics.RaycastAll(new Ray(worldPosition, Vector3.down), 40f, layerMask);
				sortedHits = RaycastUtilities.QuicksortHitsByDistance(new List<RaycastHit>(hits), overPosition);
				for (int hitIndex = 0; hitIndex < sortedHits.Count; hitIndex++)
				{
					hit = sortedHits[hitIndex];
					if (hit.collider.isTrigger)
					{
						continue;
					}
					if (hit.collider == ignoredCollision)
					{
						continue;
					}
					endNode = (ignoredCollision == null) ? nodeGraphData.nodeGraph.FindNearestNode(hit.point, Node.Type.Ground, true) : nodeGraphData.nodeGraph.FindNearestNode(hit.point, Node.Type.Ground, true, true, ignoredCollision);
					break;
				}
			}
		}
		return (endNode != null) ? pathPainter.FindPathToNode(startNode, endNode, ignoredCollision) : null;
	}
	
	/// <summary>
	/// Lighter variant: a single 40-unit downward ray on the Environment layer with no tile check,
	/// returning null when the ray hits nothing.
	/// </summary>
	public virtual Node FindNearestGroundNodeToScreenPoint(Vector2 screenPoint, Collider ignoredCollision = null)
	{
		RaycastHit hit;
		Node endNode = null;
		Vector3 worldPosition = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, (transform.position.z - cam.transform.position.z)));
		
		if (Physics.Raycast(new Ray(worldPosition, Vector3.down), out hit, 40f, 1 << LayerMask.NameToLayer("Environment")))
		{
			endNode = (ignoredCollision == null) ? nodeGraphData.nodeGraph.FindNearestNode(hit.point, Node.Type.Ground, true) : nodeGraphData.nodeGraph.FindNearestNode(hit.point, Node.Type.Ground, true, true, ignoredCollision);
		}
		return endNode;
	}

	public virtual Path FindPathToInteractiveNode(InteractiveNode node)
	{
		Node startNode = nodeGraphData.nodeGraph.FindNearestNode(gameObject.transform.position, Node.Type.Ground, true);
		return pathPainter.FindPathToNode(startNode, node, null);
	}
	
	/// <summary>
	/// Builds a straight run of linked ground nodes heading one way from the entity, ending when no
	/// further node exists in that direction.
	/// </summary>
	public virtual Path FindPathToLedge(int direction, Collider ignoredCollision = null)
	{
		Node startNode = nodeGraphData.nodeGraph.FindNearestNodeInDirection(direction, gameObject.transform.position, Node.Type.Ground, true, true, ignoredCollision);
		Node parent = startNode;
		Node temp;
		Path newPath = new Path(new List<Node>());
		newPath.AddNode(startNode);
		while ((temp = FindNodeInDirection(direction, Node.Type.Ground, ignoredCollision, parent)) != null)
		{
			// Stops if a node repeats, so a cycle of links cannot loop forever.
			if (newPath.Nodes.Contains(temp) == true) { break; }
			newPath.AddNode(temp);
			parent = temp;
		}
		// A run holding only the start node means there is no movement, and null is returned.
		return (newPath.Nodes.Count <= 1) ? null : newPath;
	}
	
	/// <summary>
	/// Returns a linked node of the given type on the requested side of the parent; links are read
	/// from last to first, so the latest matching link wins.
	/// </summary>
	public virtual Node FindNodeInDirection(int direction, Node.Type type, Collider ignoredCollision, Node parent)
	{
		if (parent == null || parent.linkedNodes == null) { return null; }
		Node child;
		int directionToChild;
		for (int index = parent.linkedNodes.Count - 1; index >= 0; index--)
		{
			child = parent.linkedNodes[index];
			if (child.type != type) { continue; } // we only want nodes that are the same type we are using
			// An obstructed child is accepted only when its obstruction is the collider the caller
			// chose to ignore.
			if(child.obstruction != null && ignoredCollision == null) { continue; } // can't go through things
			if(child.obstruction != null && ignoredCollision != null && child.obstruction != ignoredCollision) { continue; } // can't go through things
			// A child at the same x as its parent counts as direction +1.
			directionToChild = (child.position3.x < parent.position3.x) ? -1 : 1;
			if (directionToChild != direction) { continue; } // we have to go in the given direction
			return child;
		}
		return null;
	}
	
	public void ClearRenderer()
	{
	}
	
	/// <summary>
	/// Clears the drag history and restarts the painter from the ground node nearest the entity, so
	/// each gesture begins a fresh route.
	/// </summary>
	public virtual void Begin(Vector2 fingerPosition)
	{		
		prevFingerPos.Clear();
		pathPainter.Reset(nodeGraphData.nodeGraph, path, nodeGraphData.nodeGraph.FindNearestNode(gameObject.transform.position, Node.Type.Ground, true));
	}
	
	/// <summary>
	/// Linear scan for the closest node of one type; returns null when none match, and on a tie the
	/// earlier node is kept.
	/// </summary>
	protected virtual Node SelectNearest(Vector3 start, List<Node> nodes, Node.Type type)
	{
		Node nearestNode = null;
		float nearestDist = float.MaxValue;
		Node neighbor;
		float currentDist;
		for (int i = 0; i < nodes.Count; i++)
		{
			neighbor = nodes[i];
			if (neighbor.type != type) { continue; } // we only want nodes that are the correct type
			currentDist = Vector3.Distance(neighbor.position3, start);
			if (currentDist < nearestDist)
			{
				nearestDist = currentDist;
				nearestNode = neighbor;
			}
		}
		return nearestNode;
	}
	
	/// <summary>
	/// On release, tries to extend the route from its last node (or, when the route is empty, from
	/// the nearest ground node) toward the finger, checking jump, then fall, then walk in that
	/// order.
	/// </summary>
	public virtual void End(Vector2 fingerPosition, Collider ignoredObstruction)
	{
		Node nodeInPath = null;
		if (path.Nodes == null) { return; }
		Node lastNode = (path.Nodes.Count == 0) ? nodeGraphData.nodeGraph.FindNearestNode(gameObject.transform.position, Node.Type.Ground) : path.Nodes[path.Nodes.Count - 1];
		if (lastNode == null) { return; }
		Vector3 worldFinger = cam.ScreenToWorldPoint(new Vector3(fingerPosition.x, fingerPosition.y, (transform.position.z - cam.transform.position.z)));		
		nodeGraphData.nodeGraph.FindNearestNodes(worldFinger, ignoredObstruction, nearestNodes);		
		Node groundNode = SelectNearest(worldFinger, nearestNodes, Node.Type.Ground);
		// Jump is tested first because it applies only when no ground node is near the finger, the
		// case in which a walk cannot apply.
		if (IsJump(worldFinger, groundNode, lastNode, out nodeInPath))
		{
			if (nodeInPath != null)
			{
				pathPainter.Update(path, nodeInPath, ignoredObstruction);
			}
		}
		else if (IsFall(worldFinger, groundNode, lastNode, out nodeInPath))
		{
			if (nodeInPath != null)
			{
				pathPainter.Update(path, nodeInPath, ignoredObstruction);
			}
		}
		else if (IsWalk(worldFinger, groundNode, lastNode, out nodeInPath))
		{
			if (nodeInPath != null)
			{
				pathPainter.Update(path, nodeInPath, ignoredObstruction);
			}
		}
	}
		
	/// <summary>
	/// Reports a jump when jumping is allowed, the finger is not near ground, and it lies at least
	/// one unit sideways from the route's last node.
	/// </summary>
	bool IsJump(Vector3 worldFinger, Node groundNode, Node endNode, out Node target)
	{
		// set up out params
		target = null;
		// check for multiple jump conditions		
		if (canJump == false) { return false; }
		if (groundNode != null) { return false; }
		if (endNode == null) { return false; }
		Vector3 delta = worldFinger - endNode.position3;
		// With the last node at x 5, a finger at x 5.6 gives |0.6| < 1 and no jump; a finger at x
		// 3 gives -2, so a left-heading jump node is looked for.
		if (Mathf.Abs(delta.x) < 1f) { return false; }
		// jump detected, attempt insertion
		target = FindLinkedJumpNode(endNode, (delta.x < 0) ? -1 : 1);
		if (target == null) { return false; }	// the node we found was not valid for linkage	
		return true;
	}
	
	/// <summary>
	/// Says only whether a fall applies, meaning falls are enabled and the finger is away from
	/// ground.
	/// </summary>
	bool IsFall(Vector3 worldFinger, Node groundNode, Node endNode, out Node target)
	{
		target = null;
		if (maxFallHeight == 0) { return false; }
		if (groundNode != null) { return false; }
		return true;
	}
	
	/// <summary>
	/// A walk needs ground near the finger that differs from the route's current end, which stops
	/// the same node from being added twice.
	/// </summary>
	bool IsWalk(Vector3 worldFinger, Node groundNode, Node endNode, out Node target)
	{
		target = null;
		if (groundNode == null) { return false; }
		if (groundNode == endNode) { return false; }
		target = groundNode;
		return true;
	}
	
	/// <summary>
	/// The first two calls only record positions and return false; after that, the latest two moves
	/// are compared and the stored pair is shifted forward.
	/// </summary>
	protected bool IsChangeInDirection(Vector3 position)
	{		
		bool changeInDirection = false;
		if (prevFingerPos.Count == 2)
		{
			dirA = prevFingerPos[1] - prevFingerPos[0];
			dirB = position - prevFingerPos[1];
			// Only a strict sign flip in x counts; positions (0), (2), (1) give moves of +2 then
			// -1, which is a change, while a move of exactly zero never counts.
			if ((dirA.x > 0 && dirB.x < 0) || (dirA.x < 0 && dirB.x > 0)) // change detected
			{
				changeInDirection = true;
			}
			prevFingerPos[0] = prevFingerPos[1];
			prevFingerPos[1] = position;
		}
		else
		{
			prevFingerPos.Add(position);
		}
		return changeInDirection;
	}
	
	/// <summary>
	/// While dragging, a waypoint is forced only when a ground node lies near the finger; over open
	/// air the method returns without touching the painter.
	/// </summary>
	public virtual void Paint(Vector2 fingerPosition, Collider ignoredObstruction)
	{
		Vector3 worldFinger = cam.ScreenToWorldPoint(new Vector3(fingerPosition.x, fingerPosition.y, (transform.position.z - cam.transform.position.z)));		
		Node groundNode = nodeGraphData.nodeGraph.FindNearestNode(worldFinger, Node.Type.Ground);
		if (groundNode == null) // a jump
		{
			if (IsJump(worldFinger, null, (path.Nodes.Count == 0) ? null : path.Nodes[path.Nodes.Count - 1], out groundNode))
			{
				if (nodeGraphData.nodeGraph.FindNearestNode(worldFinger, Node.Type.Ground, false, true) == null)
				{
					return;
				}
			}
			return;
		}
		pathPainter.ForceWaypoint();
	}
	
	/// <summary>
	/// Empties the shared path first, so it is left empty whenever this returns false.
	/// </summary>
	public virtual bool CanClimbOnJump(FingerGestures.SwipeDirection direction)
	{				
		path.RemoveAllNodes();
		// we only want climb nodes		
		Node startNode = nodeGraphData.nodeGraph.FindNearestNode(gameObject.transform.position, Node.Type.Ground);
		// Any swipe other than Left is treated as rightward.
		int climbDir = (direction == FingerGestures.SwipeDirection.Left) ? -1 : 1;			
		Node closestClimbNode = nodeGraphData.nodeGraph.FindNearestNodeInDirection(climbDir, gameObject.transform.position, Node.Type.Climb, ignoreTolerance: false, allowObstructed: false);
		if (closestClimbNode != null) { startNode = closestClimbNode; }
		else
		{
			// When no climb node lies in the swipe direction, the first climb node among those
			// near the entity is used, whatever side it is on.
			List<Node> nearestAnyNodes = new List<Node>();
			nodeGraphData.nodeGraph.FindNearestNodes(gameObject.transform.position, null, nearestAnyNodes);
			foreach(Node node in nearestAnyNodes)
			{
				if (node.type == Node.Type.Climb)
				{
					startNode = node;
					break;
				}
			}
		}	
		
		Node target;
		// On success the path becomes the climb node followed by its first link, which must be
		// active and unobstructed.
		if (startNode != null && CanClimbInDirection(direction, startNode, out target) && target.linkedNodes.Count != 0 && target.linkedNodes[0].active == true && target.linkedNodes[0].obstruction == null)
		{
			path.AddNode(target);
			path.AddNode(target.linkedNodes[0]);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Takes the first active, unobstructed ground link strictly to the swiped side; links at the
	/// same x and Up or Down swipes never match.
	/// </summary>
	protected bool CanMoveOneTileInDirection(FingerGestures.SwipeDirection direction, Node start, out Node target)
	{
		target = null;
		float diff;
		Node linked;
		for (int i = 0; i < start.linkedNodes.Count; i++)
		{
			linked = start.linkedNodes[i];
			if (linked.active == false) { continue; }
			if (linked.obstruction != null) { continue; }
			if (linked.type != Node.Type.Ground) { continue; }			
			diff = linked.position3.x - start.position3.x;
			if ((diff < 0 && direction == FingerGestures.SwipeDirection.Left) || (diff > 0 && direction == FingerGestures.SwipeDirection.Right))
			{
				target = linked;
				return true;
			}
		}
		return false;
	} 
	
	/// <summary>
	/// The start node itself qualifies when it is a climb node facing the swipe and its climbHeight
	/// is at most 2; otherwise the first active, unobstructed climb link facing that way is
	/// returned, with no height check.
	/// </summary>
	protected bool CanClimbInDirection(FingerGestures.SwipeDirection direction, Node start, out Node target)
	{
		target = null;
		ClimbNode climbLinked;
		if (start.type == Node.Type.Climb)
		{
			climbLinked = start as ClimbNode;
			if ((direction == FingerGestures.SwipeDirection.Left && climbLinked.climbDirection == ClimbNode.Direction.left) || (direction == FingerGestures.SwipeDirection.Right && climbLinked.climbDirection == ClimbNode.Direction.right))
			{
				if (climbLinked.climbHeight > 2f) { return false; }
				target = climbLinked;
				return true;			
			}
		}		
		for (int i = 0; i < start.linkedNodes.Count; i++)
		{
			Node linked = start.linkedNodes[i];
			if (linked.active == false) { continue; }
			if (linked.obstruction != null) { continue; }
			if (linked.type != Node.Type.Climb) { continue; }			
			climbLinked = linked as ClimbNode;
			if ((direction == FingerGestures.SwipeDirection.Left && climbLinked.climbDirection == ClimbNode.Direction.left) || (direction == FingerGestures.SwipeDirection.Right && climbLinked.climbDirection == ClimbNode.Direction.right))
			{
				target = linked;
				return true;			
			}
		}
		return false;
	}
	
	/// <summary>
	/// Matches a jump link by the sign of its direction.x, so a jump with x of zero never matches
	/// either swipe.
	/// </summary>
	protected bool CanJumpInDirection(FingerGestures.SwipeDirection direction, Node start, out Node target)
	{		
		target = null;
		JumpNode jumpLinked;
		for (int i = 0; i < start.linkedNodes.Count; i++)
		{
			Node linked = start.linkedNodes[i];						
			if (linked.active == false) { continue; }
			if (linked.obstruction != null) { continue; }
			if (linked.type != Node.Type.Jump) { continue; }			
			jumpLinked = linked as JumpNode;			
			if ((direction == FingerGestures.SwipeDirection.Left && jumpLinked.direction.x < 0) || (direction == FingerGestures.SwipeDirection.Right && jumpLinked.direction.x > 0))
			{
				target = linked;
				return true;			
			}
		}
		return false;
	}
		
	// node validation start
	protected virtual bool ValidatePathNode(Node node, Collider ignoredCollider)
	{
		// invalid if not active
		if (node.active == false) { return false; }
		// validate obstructions
		if (node.obstruction != null)
		{
			// An obstructed node passes only when its obstruction is exactly the ignored collider.
			if (ignoredCollider == null || ignoredCollider != node.obstruction) { return false; }
		}
		// validate clearance
		if (node.clearance < minClearance) { return false; }
		// invalid if nodeType not compatible with actor
		switch(node.type)
		{
			case Node.Type.Fall:			
				return ValidateFallNode(node as FallNode);
			case Node.Type.Climb:
				return ValidateClimbNode(node as ClimbNode);
			case Node.Type.Jump:
				return ValidateJumpNode(node as JumpNode);
		}		
		return true;
	}
	
	protected virtual bool ValidateFallNode(FallNode node)
	{
		return (node.fallHeight <= maxFallHeight) ? true : false;
	}
	
	protected virtual bool ValidateClimbNode(ClimbNode node)
	{
		return (node.climbHeight <= maxClimbHeight) ? true : false;
	}
	
	protected virtual bool ValidateJumpNode(JumpNode node)
	{
		// Jump nodes belong to one actor, so only those whose actor sits on this entity's game
		// object are usable.
		return (canJump == true && node.actor.gameObject == gameObject) ? true : false;
	}
	
	/// <summary>
	/// Gives the painter a per-node value: 1 for every type except jumps.
	/// </summary>
	protected virtual float ValuatePathNode(Node node)
	{
		float toReturn = 1f;
		switch(node.type)
		{
			case Node.Type.Jump:
				toReturn = ValuateJumpNode(node as JumpNode);				
				break;
			default:
				toReturn = 1f;
				break;
		}
		return toReturn;
	}
	
	protected virtual float ValuateJumpNode(JumpNode node)
	{
		// A jump's value grows with its trajectory sample count; 10 samples give 2.0, against 1
		// for a ground node.
		return node.trajectory.Count / 5.0f;
	}
	// node valuation end	
	
	public virtual Node FindNearestNode(Vector3 position, Node.Type targetType, bool ignoreTolerance = false, bool allowObstructed = false, Collider allowedObstruction = null)
	{		
		// The graph's allowObstructed flag is set from whether allowedObstruction refers to a live
		// collider, using Unity's object-to-bool conversion.
		return nodeGraphData.nodeGraph.FindNearestNode(position, targetType, ignoreTolerance, (allowedObstruction) ? true : false, allowedObstruction);
	}
	
	/// <summary>
	/// Marks ledge ground nodes, and ground nodes reached straight from a jump, fall or climb, as
	/// waypoints.
	/// </summary>
	protected bool ValidateWayPoint(Node current, Node previous, Node next)
	{
		if (current.type == Node.Type.Ground && current is GroundNode && (current as GroundNode).isLedge) { return true; }
		if (previous != null && current.type == Node.Type.Ground)
		{
			if (previous.type == Node.Type.Jump || previous.type == Node.Type.Fall || previous.type == Node.Type.Climb) { return true; }
		}
		return false;
	}
	
	protected bool HasConnection(Node node, Node.Type connectionType)
	{
		for (int index = 0; index < node.linkedNodes.Count; index++)
		{
			if (node.linkedNodes[index].type == connectionType) { return true; }
		}
		return false;	
	}
	
	/// <summary>
	/// Returns the first linked jump whose direction.x does not point against the requested side; a
	/// direction.x of zero is accepted for either side.
	/// </summary>
	protected JumpNode FindLinkedJumpNode(Node ledge, int direction)
	{
		JumpNode toReturn = null;
		foreach (Node childNode in ledge.linkedNodes)
		{
			if (childNode.type != Node.Type.Jump) {continue; }			
			JumpNode jumpChild = (JumpNode)childNode;
			if ((direction < 0 && jumpChild.direction.x > 0) || (direction > 0 && jumpChild.direction.x < 0)) { continue; } // jump lands in the wrong direction
			toReturn = childNode as JumpNode; // we found the node we are looking for
			break;
		}
		return toReturn;
	}
}

namespace LANROTO.PathFinding
{
	[Serializable]
	public class Node
	{
		public enum Type
		{
			None,
			Ground,
			Fall,
			Climb,
			Jump,
			Interactive
		}
					
		// node type is used in linkages and used to help determine the development of paths
		public Type type;
		
		// stores the amount of sky height above the node
		public float clearance = 0f;
		
		// used to determine the center point of the node
		// used when determining path
		public Vector2 position2;
		
		// used to determine the center point of the node
		// used when drawing path
		public Vector3 position3;
		
		// determines if the node is available for pathing
		public bool active = true;
		
		// stores adjacency information
		public List<Node> linkedNodes = new List<Node>();
		
		/// <summary>
		/// A node with an obstruction is skipped by the searches and validators above unless that
		/// exact collider is being ignored.
		/// </summary>
		public Collider obstruction;
		public GameObject occupier;
		
		// tolerance calculation data
		public float distToleranceLeft = 0.5f;
		public float distToleranceRight = 0.5f;
		public float distToleranceUp = 0.5f;
		public float distToleranceDown = 0.25f;
		
		public List<Collider> ignoredObstructions = new List<Collider>();
	}
	
	[Serializable]
	public class InteractiveNode : Node
	{
		public enum Type
		{
			Lever,
			PushPull,
			Exit,
			Cannon
		}
		
		/// <summary>
		/// Because the nested Type enum hides Node.Type inside this class, the constructor has to
		/// write Node.Type.Interactive in full.
		/// </summary>
		public Type subType;
		public GameObject item;		
		
		public InteractiveNode(GameObject item)
		{
			this.item = item;
			type = Node.Type.Interactive;
			// Widens the upward tolerance from the base 0.5 to 1.
			distToleranceUp = 1f;
			distToleranceLeft = 0.5f;
			distToleranceRight = 0.5f;
		}
	}
	
	[Serializable]
	public class GroundNode : Node
	{
		public bool isLedge = false;
		
		public GroundNode()
		{
			type = Node.Type.Ground;
		}
	}
	
	[Serializable]
	public class FallNode : Node
	{
		public float fallHeight = 0f;
		
		public FallNode ()
		{
			type = Node.Type.Fall;
		}
	}
	
	[Serializable]
	public class ClimbNode : Node
	{
		public enum Direction
		{
			left,
			right
		}

		public float climbHeight = 0f;
		public Direction climbDirection;

		public ClimbNode ()
		{
			type = Node.Type.Climb;
		}
	}

	[Serializable]
	public class JumpNode : Node
	{
		public ConnectionGroup ledgeConnections;
		public PlayerJump actor;
		public GroundNode ledge;
		public GroundNode landing;
		public List<Vector3> trajectory; // a series of positions
		public Vector3 direction;
		
		/// <summary>
		/// Every jump node is created with a fresh, active landing ground node as its first link,
		/// given a clearance of 1000 so it passes the minClearance check.
		/// </summary>
		public JumpNode() : base()
		{
			type = Node.Type.Jump;
			landing = new GroundNode();
			landing.active = true;
			landing.clearance = 1000;
			linkedNodes.Add(landing);
			
		}
		
		/// <summary>
		/// Sums the straight segments between consecutive samples; points (0,0,0) and (3,4,0) give
		/// 5, and fewer than two points give 0.
		/// </summary>
		public float TrajectoryLength
		{
			get
			{
				float toReturn = 0f;
				for (int index = 1; index < trajectory.Count; index++)
				{
					toReturn += (trajectory[index] - trajectory[index - 1]).magnitude; 
				}
				return toReturn;
			}
		}
	}
}
