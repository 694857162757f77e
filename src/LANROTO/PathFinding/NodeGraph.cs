namespace LANROTO.PathFinding{ 
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using LANROTO.DataStructure;
	using UnityEngine;

	[Serializable]
	public class NodeGraph	{
		private SpatialHash2 spatialHash;

		private float tileSize;
		
		public List<Node> nodes = new List<Node>();

		// temporary node list
		private List<object> localNodes = new List<object>();
		/// <summary>
		/// A 1x2 box, re-centred on each query position, bounds the spatial hash search for nearby
		/// nodes.
		/// </summary>
		private Rect tempRect = new Rect(0,0,1,2);

		public NodeGraph(float tileSize) {
			this.tileSize = tileSize;
			spatialHash = new SpatialHash2(tileSize);
		}
		
		public float TileSize{
			get{return tileSize;}
		}
		
		public SpatialHash2 SpatialHash{
			get{return spatialHash;}
		}

		public bool Contains(Node node) {
			if(node == null) return false;
			return nodes.Contains(node);
		}
		
		public void SetNodes(List<Node> nodes) {
			this.nodes.RemoveRange(0, this.nodes.Count);
			this.nodes.AddRange(nodes);
		}
		
		/// <summary>
		/// Returns the closest active node of targetType within the node's own directional
		/// tolerances, or null if none qualifies.
		/// </summary>
		public Node FindNearestNode(Vector3 position, Node.Type targetType, bool ignoreTolerance = false, bool allowObstructed = false, Collider allowedObstruction = null) {
			Node node = null, temp;
			float sqrDist = float.MaxValue, tempSqrDist;
			
			tempRect.center = position; // temporary Rect to do spatial hash cast
			
			localNodes.Clear();
			SpatialHash.GetObjectsForBox(tempRect, localNodes);
			
			for (int i = localNodes.Count - 1; i >= 0; i--) {
				temp = localNodes[i] as Node;
				if(temp == null) continue; // not a Node
				if(temp.type != targetType) continue; // not correct node type
				if(!temp.active) continue; // node is not active
				// Obstructed nodes are skipped unless allowObstructed is set. When
				// allowedObstruction is also given, only that collider may obstruct.
				if(!allowObstructed && temp.obstruction != null) continue; // node is obstructed
				if(allowObstructed 
				   && allowedObstruction != null 
				   && temp.obstruction != null
				   && temp.obstruction != allowedObstruction) continue;
				
				tempSqrDist = (position - temp.position3).sqrMagnitude;
				
				// With <= a later candidate at equal distance replaces the earlier one. Candidates
				// are visited in reverse list order.
				if(tempSqrDist <= sqrDist) {
					if (!ignoreTolerance)
					{
						// check whether node is within tolerance
						float dif = position.x - temp.position3.x;
						if (dif < 0) {
							if (Mathf.Abs(dif)> temp.distToleranceLeft) continue; 
						} else if (Mathf.Abs(dif) > temp.distToleranceRight) continue;
						dif = position.y - temp.position3.y;
						if (dif < 0) {
							if (Mathf.Abs(dif) > temp.distToleranceDown) continue;  
						} else if (Mathf.Abs(dif) > temp.distToleranceUp) continue;  
					}
						
					sqrDist = tempSqrDist;
					node = temp;
				}
			}
			
			return node;
		}	
		
		/// <summary>
		/// Same as FindNearestNode but keeps only nodes on the given side: -1 for left of position,
		/// 1 otherwise. A node at the same x counts as right.
		/// </summary>
		public Node FindNearestNodeInDirection(int direction, Vector3 position, Node.Type targetType, bool ignoreTolerance = false, bool allowObstructed = false, Collider allowedObstruction = null) {
			Node node = null, temp;
			float sqrDist = float.MaxValue, tempSqrDist, xOrientation;
			
			tempRect.center = position; // temporary Rect to do spatial hash cast
			
			localNodes.Clear();
			SpatialHash.GetObjectsForBox(tempRect, localNodes);
			
			for (int i = localNodes.Count - 1; i >= 0; i--) {
				temp = localNodes[i] as Node;
				if(temp == null) continue; // not a Node
				if(temp.type != targetType) continue; // not correct node type
				if(!temp.active) continue; // node is not active
				if(!allowObstructed && temp.obstruction != null) continue; // node is obstructed
				if(allowObstructed 
				   && allowedObstruction != null 
				   && temp.obstruction != null
				   && temp.obstruction != allowedObstruction) continue;
				
				tempSqrDist = (position - temp.position3).sqrMagnitude;
				
				if(tempSqrDist <= sqrDist) {
					
					xOrientation = temp.position3.x < position.x ? -1 : 1;
					if (xOrientation != direction) continue;
					
					if (!ignoreTolerance)
					{
						// check whether node is within tolerance
						float dif = position.x - temp.position3.x;
						if (dif < 0) {
							if (Mathf.Abs(dif)> temp.distToleranceLeft) continue; 
						} else if (Mathf.Abs(dif) > temp.distToleranceRight) continue;
						dif = position.y - temp.position3.y;
						if (dif < 0) {
							if (Mathf.Abs(dif) > temp.distToleranceDown) continue;  
						} else if (Mathf.Abs(dif) > temp.distToleranceUp) continue;  
					}
						
					sqrDist = tempSqrDist;
					node = temp;
				}
			}
			
			return node;
		}	


		/// <summary>
		/// Finds the nearest Nodes whose obstruction reference
		/// is the same as the collider passed in. Useful for getting
		/// nodes connected to a platform.
		/// </summary>
		/// <returns>The nearest nodes.</returns>
		/// <param name="position">Position.</param>
		/// <param name="ignoredObstruction">Obstruction the nodes must be owned by.</param>
		/// <param name="output">List that receives the nodes.</param>
		public List<Node> FindNearestNodes(Vector3 position, Collider ignoredObstruction, List<Node> output) {
			output.Clear();
			
			Node temp = null;
			tempRect.center = position;
			
			localNodes.Clear();
			SpatialHash.GetObjectsForBox(tempRect, localNodes);
			for (int i = localNodes.Count - 1; i >= 0; i--) {
				temp = localNodes[i] as Node;
				if(temp == null) continue; // not a Node
				if(!temp.active) continue; // node is not active
				if(temp.obstruction != ignoredObstruction) continue; // node is not owned by ignoredObstruction
				// check whether node is within tolerance
				float dif = position.x - temp.position3.x;
				if (dif < 0) {
					if (Mathf.Abs(dif)>= temp.distToleranceLeft) continue; 
				} else if (Mathf.Abs(dif) > temp.distToleranceRight) continue;
				dif = position.y - temp.position3.y;
				if (dif < 0) {
					if (Mathf.Abs(dif) >= temp.distToleranceDown) continue;  
				} else if (Mathf.Abs(dif) > temp.distToleranceUp) continue;  
				
				output.Add(temp);
			}
			
			return output;
		}
	}
}
