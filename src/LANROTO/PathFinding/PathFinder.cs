/*
 * Finds a route between two nodes by listing every simple path through linkedNodes with a
 * depth-first search, then scoring each path as the sum of its node costs and keeping the lowest.
 * The validator and cost function are held in static fields and set on each call before the search
 * uses them, so every call works with its own callbacks. The result is null when start or end is
 * not in the graph or no path exists.
 */
namespace LANROTO.PathFinding{ 
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using LANROTO.DataStructure;
	using UnityEngine;

	public class PathFinder {
		
		public delegate bool PathNodeValidator(Node pathNode, Collider ignoredObstruction);
		public delegate float PathNodeValuator(Node pathNode);
		public enum LedgeDir {none, left, right, both };
		/// <summary>
		/// Static, so all PathFinder calls share whichever callbacks were set last.
		/// </summary>
		private static PathNodeValidator IsValidPathNode;
		private static PathNodeValuator ValuatePathNode;
		
		public PathFinder() {}
		
		public static Path FindPath(NodeGraph nodegraph, Node start, Node end, Collider ignoredObstruction, PathNodeValidator pathNodeValidator = null, PathNodeValuator pathNodeValuator = null) {
			Path shortestPath = null;
			ValuatePathNode = pathNodeValuator != null ? pathNodeValuator : new PathNodeValuator(DefaultPathNodeValuator);
			float dist = float.MaxValue, tempDist;
			
			List<Path> paths = new List<Path>();
			FindPaths(paths, nodegraph, start, end, ignoredObstruction, pathNodeValidator);
			
			foreach(Path path in paths) {
				tempDist = ValuatePath(path);
				
				// Strict less-than keeps the first path found when two score the same.
				if(tempDist < dist) {
					dist = tempDist;
					shortestPath = path;
				}
			}
			
			return shortestPath;
		}
		
		/***
		 * FindPaths
		 * - find all paths between two nodes
		 * - currently only searches for paths from the start node
		 *  		Start node is node with 0 previous nodes
		 */
		protected static List<Path> FindPaths(List<Path> paths, NodeGraph nodegraph, 
			Node start, Node end, Collider ignoredObstruction, PathNodeValidator pathNodeValidator = null) {
			// Set here, after FindPath has already set the cost function, so both are ready before
			// the recursion runs.
			IsValidPathNode = pathNodeValidator != null ? pathNodeValidator : new PathNodeValidator(DefaultPathNodeValidator);
			
			if(!nodegraph.Contains(start) || !nodegraph.Contains(end)) return paths;
			
			SearchForAvailablePaths(start, end, paths, ignoredObstruction);
			
			return paths;
		}
		
		protected static List<Path> SearchForAvailablePaths(Node current, Node target, List<Path> paths, Collider ignoredObstruction) {
			return SearchForAvailablePaths(current, target, new List<Node>(), paths, ignoredObstruction);
		}
		
		/// <summary>
		/// A node that fails validation ends its branch, and so do all the routes that would pass
		/// through it.
		/// </summary>
		protected static List<Path> SearchForAvailablePaths(Node current, Node target, List<Node> previousNodes, List<Path> paths, Collider ignoredObstruction) {
			// filters whether a node can be accessed by actor
			if(!IsValidPathNode(current, ignoredObstruction)) return paths;
			
			// Each branch works on its own copy, so nodes visited down one branch do not block its
			// sibling branches.
			List<Node> newPrevNodes = new List<Node>();
			newPrevNodes.AddRange(previousNodes); 
			newPrevNodes.Add(current);
			
			// Reaching the target closes the path; the search does not carry on past the target.
			if(current == target) {
				paths.Add(new Path(newPrevNodes));
			}else{
				if(current.linkedNodes != null)  {
					Node tempNode;
					for(int i = 0; i < current.linkedNodes.Count; i++) {
						tempNode = current.linkedNodes[i];
						// Skipping nodes already on this branch keeps cycles from recursing
						// forever.
						if(!newPrevNodes.Contains(tempNode)) { // if visited, ignore
							// all links from current node
							paths = SearchForAvailablePaths(tempNode, target, newPrevNodes, paths, ignoredObstruction);
						}
					}
				}
			} 
			return paths;
		}

		private static float ValuatePath(Path path) {
			float dist = 0;
			foreach(Node node in path.Nodes) {
				dist += ValuatePathNode(node);
			}
			return dist;
		}

		private static bool DefaultPathNodeValidator(Node pathNode, Collider ignoredObstruction) {
			return true;
		}

		/// <summary>
		/// With cost 1 per node a four-node path scores 4, so the route with the fewest nodes wins.
		/// </summary>
		private static float DefaultPathNodeValuator(Node pathNode) {
			return 1;
		}
	}
}
