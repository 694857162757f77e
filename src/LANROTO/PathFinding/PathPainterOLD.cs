/*
 * Extends or trims a path toward the node nearest a screen touch. The touch is turned into a world
 * point at the target's depth. If the nearest node is already on the path, everything after its
 * last occurrence is cut. Otherwise a route is searched from the path's end, or from the node
 * nearest the target when the path is empty, and appended.
 */
namespace LANROTO.PathFinding{ 
	using System;
	using System.Collections.Generic;
	using LANROTO.DataStructure;
	using UnityEngine;
	
	// OLD
	public class PathPainterOLD {
		private GameObject target;
		private NodeGraph nodeGraph;
		private PathFinder.PathNodeValidator IsValidPathNode;
		
		private Node tempNodeA;
		private Node tempNodeB;
		private Vector3 tempVector;
		
		public PathPainterOLD(GameObject target, NodeGraph nodeGraph, PathFinder.PathNodeValidator pathNodeValidator = null) {
			this.target = target;
			this.nodeGraph = nodeGraph;
			this.IsValidPathNode = pathNodeValidator != null ? pathNodeValidator : new PathFinder.PathNodeValidator(DefaultPathNodeValidator);
		}
		
		public void Update(Path path, Vector2 fingerPosition, Camera cam) {
			// get end node from finger position
			tempVector.x = fingerPosition.x;
			tempVector.y = fingerPosition.y;
			// z is the distance from the camera to the target's plane, which ScreenToWorldPoint
			// uses to place the point at that depth.
			tempVector.z = target.transform.position.z - cam.transform.position.z;
			tempNodeB = FindNearestNode(cam.ScreenToWorldPoint(tempVector));
			
			if(tempNodeB == null) return;
			
			// if end node is already on path, return
			if(path.Nodes.Contains(tempNodeB)) {
				if(path.Nodes[path.Nodes.Count-1] == tempNodeB) return;
				
				int index = path.Nodes.LastIndexOf(tempNodeB);
				// With five nodes and the touched node at index 2, this removes the two nodes
				// after it (indices 3 and 4).
				path.Nodes.RemoveRange(index+1, path.Nodes.Count-index-1);
				
			}else{
				
				// else find start node based on current path
				bool onPath = path.Nodes.Count > 0;
				tempNodeA = onPath ? path.Nodes[path.Nodes.Count-1] : FindNearestNode(target.transform.position);
				
				if(tempNodeA == null) return;
				
				Path tempPath = PathFinder.FindPath(nodeGraph, tempNodeA, tempNodeB, null, IsValidPathNode);
				
				if(tempPath == null || tempPath.Nodes == null || tempPath.Nodes.Count == 0) return;
				
				// The route starts with the path's last node, which is already present, so it is
				// dropped to avoid a duplicate.
				if(onPath) tempPath.Nodes.RemoveAt(0);
				path.Nodes.AddRange(tempPath.Nodes);
				// Assigning the list to itself refreshes current and next and raises Change.
				path.Nodes = path.Nodes; // dangumit this is lame!
			}
		}
		
		private bool DefaultPathNodeValidator(Node pathNode, Collider ignoredObstruction) {
			return true;
		}
		
		/// <summary>
		/// Both callers use the default, so only unobstructed ground nodes are considered.
		/// </summary>
		private Node FindNearestNode(Vector3 position, bool allowFallNodes = false) {
			Node closestNode = null;
			float sqrDist = float.MaxValue;
			
			foreach(Node node in nodeGraph.nodes) {
				if(node.obstruction != null) continue;
				
				if(node.type == Node.Type.Ground 
				   || (allowFallNodes && node.type == Node.Type.Fall)) {
					float temp = (position-node.position3).sqrMagnitude;
					
					// A squared distance of 2 limits matches to about 1.41 units from the
					// position.
					if(temp > 2) continue;
					
					if(temp < sqrDist) {
						sqrDist = temp;
						closestNode = node;
					}
				}
			}
			
			if(closestNode == null)
				Debug.Log("No node to path to. Maybe should be checking to see if we should render a jump or fall guide.");
		    
			return closestNode;
			
		}
	}
}
