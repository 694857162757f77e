/*
 * Holds a list of nodes as a route with a cursor: the first node is current, the second is next,
 * and Increment removes the head and moves current into previous. Most changes raise Change so
 * listeners can react.
 */
namespace LANROTO.PathFinding{ 
	using System;
	using System.Collections.Generic;
	
	public class Path {
		public delegate void ChangeHandler(Path path);
		public event ChangeHandler Change;
		
		private List<Node> nodes;
		
		private Node previousNode;
		private Node currentNode;
		private Node nextNode;

		public Path(List<Node> nodes) {
			this.Nodes = (nodes != null) ? nodes : new List<Node>();
		}

		public List<Node> Nodes {
			get {
				return nodes;
			}set {
				// current and next are only assigned when the list is long enough, so with zero or
				// one node the earlier values stay in place.
				nodes = value;
				if(value != null) {
					if(value.Count > 0) currentNode = value[0];
					if(value.Count > 1) nextNode = value[1];
				}
				if(Change != null) Change(this);
			}
		}
		
		public void Increment() {
			if(nodes.Count == 0) {
				if(Change != null) Change(this);
				return;
			}
			nodes.RemoveAt(0);
			previousNode = currentNode;
			currentNode = nodes.Count > 0 ? nodes[0] : null;
			nextNode = nodes.Count > 1 ? nodes[1] : null;
			if(Change != null) Change(this);
		}
		
		public Node CurrentNode{ 
			get{return currentNode;}
		}

		public Node PreviousNode {
			get { return previousNode; }
		}

		public Node NextNode{ 
			get{return nextNode;}
		}

		public void AddNode(Node node) {
			nodes.Add(node);
			// Assigning the list back refreshes current and next and raises Change.
			this.Nodes = nodes;
		}

		public void RemoveNode(Node node) {
			// Unlike the other changes, this updates neither the cursor nodes nor Change.
			nodes.Remove(node);
		}

		public void RemoveAllNodes() {
			if(nodes != null) {
				nodes.RemoveRange(0, nodes.Count);
				currentNode = null;
				nextNode = null;
				previousNode = null;
			}
			if (Change != null) Change(this);
		}

		public void SetNodes(List<Node> nodes) {
			// Copies into the existing list, so later edits to the caller's list do not reach this
			// path.
			this.nodes.Clear();
			this.nodes.AddRange(nodes);
			previousNode = null;
			currentNode = nodes.Count > 0 ? nodes[0] : null;
			nextNode = nodes.Count > 1 ? nodes[1] : null;
			if (Change != null) Change(this);
		}

		public bool CanIncrement {
			get {
				return nextNode != null;
			}
		}
	}
}
