namespace LANROTO.PathFinding{ 
	using System.Collections.Generic;
	using LANROTO.DataStructure;
	using UnityEngine;

	/// <summary>
	/// Extends a path piece by piece toward touched nodes, keeping a waypoint list that marks where
	/// to resume from.
	/// </summary>
	public class PathPainter {
		public delegate bool WaypointValidator(Node current, Node previous, Node next);

		protected WaypointValidator IsWayPoint;
		protected PathFinder.PathNodeValidator IsValidNode;
		protected PathFinder.PathNodeValuator GetNodeCost;
		protected NodeGraph nodeGraph;
		protected Path path;
		protected List<Node> waypoints = new List<Node>();

		protected Node startNode;
		protected Node tempNode;
		protected Node prevNode;
		protected Node nextNode;
		protected Path pathSegment;
		protected int index;

		public PathPainter(NodeGraph nodeGraph, Path path, 
			PathFinder.PathNodeValidator pathNodeValidator = null,
			PathFinder.PathNodeValuator pathNodeValuator = null, 
			WaypointValidator waypointValidator = null) {

			if(nodeGraph == null) { Debug.LogError("Need a node graph, but node graph was null."); }

			this.IsValidNode = pathNodeValidator;
			this.GetNodeCost = pathNodeValuator;
			this.IsWayPoint = waypointValidator;
			this.nodeGraph = nodeGraph;
			this.path = path;

			// startNode is always null here, so until Reset is called Update reports no waypoint.
			waypoints.Add(startNode);
		}

		public virtual Path FindPathToNode(Node start, Node target, Collider ignoredCollision) {
			return PathFinder.FindPath(nodeGraph, start, target, ignoredCollision, IsValidNode, GetNodeCost);
		}

		public void Reset(NodeGraph nodeGraph, Path path, Node startPosition) {
			this.nodeGraph = nodeGraph;
			this.path = path;
			waypoints.Clear();
			waypoints.Add(startPosition);
		}

		public bool IsOverlap() {
			// need to check if path is overlapping with itself
			return false;
		}

		public bool Update(Path path, Node targetNode, Collider ignoredObstruction) {
			// Resumes from the most recent waypoint.
			startNode = waypoints[waypoints.Count-1];
			if(startNode == null) { Debug.Log("Something's wrong, there are no waypoints to path from"); return false; }

			// find index of last node on the path
			index = path.Nodes.Count - 1;
			// Trims the path back to the waypoint. If the waypoint isn't on it, the whole path is
			// emptied.
			while(index >= 0) {
				if(path.Nodes[index] == startNode) { break; }
				path.Nodes.RemoveAt(index);
				index--;
			}
			
			// find path from last node on path to target node
			pathSegment = PathFinder.FindPath(nodeGraph, startNode, targetNode, ignoredObstruction, IsValidNode, GetNodeCost);
			if(pathSegment == null) { Debug.Log("Could not path to destination"); return false; }
			// remove first node from set, since startNode we found is already in the path
			if(IsOverlap()) { return false; }
			// The segment starts at startNode; when that is already the path's last node it is
			// dropped to avoid a duplicate, and kept when the path was trimmed away.
			if(path.Nodes.Count > 0) pathSegment.Nodes.RemoveAt(0);
			
			// find waypoints
			if(IsWayPoint != null) {
				// Scans from the segment's end and records only the last qualifying waypoint.
				index = pathSegment.Nodes.Count-1;
				while(index >= 0) {
					tempNode = pathSegment.Nodes[index];
					nextNode = pathSegment.Nodes.Count > index+1 ? pathSegment.Nodes[index+1] : null;
					prevNode = index-1 >= 0 ? pathSegment.Nodes[index-1] : null;
					
					if(IsWayPoint(tempNode, prevNode, nextNode)) {
						waypoints.Add(tempNode);
						break;
					}
					index--;
				}
			}
			
			tempNode = null; startNode = null; prevNode = null; nextNode = null;
			
			// add found path to path
			path.Nodes.AddRange(pathSegment.Nodes);
			// Self-assignment refreshes current and next and raises Change.
			path.Nodes = path.Nodes; // dangumit this is lame!

			return true;
		}

		/// <summary>
		/// Makes the path's last node a waypoint so the next Update resumes from there.
		/// </summary>
		public void ForceWaypoint() {
			if(waypoints.Count == 0 || path.Nodes.Count == 0) return;
			if(waypoints[waypoints.Count-1] != path.Nodes[path.Nodes.Count-1]){
				waypoints.Add(path.Nodes[path.Nodes.Count-1]);
			}
		}
	}
}
