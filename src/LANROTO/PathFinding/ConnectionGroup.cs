/*
 * Bundles four helper nodes that join an owner node to fall and climb links. A fall node links one
 * way to its ground node, and a climb ground node links one way to its climb node. Reset(Node)
 * hooks the fall and climb nodes into the owner's links. Both Reset overloads cut every link the
 * helpers hold and deactivate them before rebuilding the internal pair.
 */
namespace LANROTO.PathFinding{ 
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	[Serializable()]
	public class ConnectionGroup : object {
		public FallNode fallNode;
		public ClimbNode climbNode;
		public GroundNode fallGroundNode;
		public GroundNode climbGroundNode;
		private Node owner;

		public ConnectionGroup() : base() {
			fallNode = new FallNode();
			// Each helper starts with a clearance of 10000.
			fallNode.clearance = 10000;
			climbNode = new ClimbNode();
			climbNode.clearance = 10000;
			fallGroundNode = new GroundNode();
			fallGroundNode.clearance = 10000;
			climbGroundNode = new GroundNode();
			climbGroundNode.clearance = 10000;
			
			fallNode.linkedNodes.Add(fallGroundNode);
			climbGroundNode.linkedNodes.Add(climbNode);
		}

		public void Reset() {
			// The owner is unhooked by hand because severLinks only edits the lists of nodes the
			// helpers point to, and the owner is not among them.
			if(owner != null) {
				owner.linkedNodes.Remove(fallNode);
				owner.linkedNodes.Remove(climbNode);
			}
			
			BreakConnections();
			
			if(owner != null) {
				owner.linkedNodes.Add(fallNode);
				owner.linkedNodes.Add(climbNode);
			}
		}

		public void Reset(Node node) {
			if(owner != null) {
				owner.linkedNodes.Remove(fallNode);
				owner.linkedNodes.Remove(climbNode);
			}

			BreakConnections();

			// Unlike Reset(), this overload does not check for null, so node must be set.
			owner = node;
			node.linkedNodes.Add(fallNode);
			node.linkedNodes.Add(climbNode);
		}

		private void BreakConnections() {
			severLinks(fallNode);
			severLinks(climbNode);
			severLinks(fallGroundNode);
			severLinks(climbGroundNode);
			
			fallNode.active = false;
			climbNode.active = false;
			fallGroundNode.active = false;
			climbGroundNode.active = false;
			
			fallNode.linkedNodes.Add(fallGroundNode);
			climbGroundNode.linkedNodes.Add(climbNode);
		}
		
		
		/// <summary>
		/// Walks the list from the end, so RemoveAt never shifts an index still to be visited; each
		/// neighbour also drops its back-link to node.
		/// </summary>
		private void severLinks(Node node) {
			Node linkedNode;
			int count = node.linkedNodes.Count;
			while(count > 0) {
				count--;
				linkedNode = node.linkedNodes[count];
				linkedNode.linkedNodes.Remove(node);
				node.linkedNodes.RemoveAt(count);
			}
		}
	}
}
