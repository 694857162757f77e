/*
 * Represents a platform as a run of nodes. Assigning the node list marks the first and last nodes
 * as ledges and attaches the left and right connection groups to them.
 */
namespace LANROTO.PathFinding{ 
	using System;
	using System.Collections.Generic;
	using LANROTO.DataStructure;
	using UnityEngine;

	[Serializable()]
	public class Platform {
		public enum Type {None, Floor, Ceiling, Wall}
		
		private List<Node> _nodes;
		public List<Collider> colliders;
		public ConnectionGroup leftConnections = new ConnectionGroup();
		public ConnectionGroup rightConnections = new ConnectionGroup();
		public Node ledgeLeft;
		public Node ledgeRight;

		public Type type;

		public bool isStatic = true;

		public List<Node> nodes {
			get {
				return _nodes;
			}set {
				this._nodes = value;
				// An empty list keeps the previous ledges and connections.
				if(_nodes.Count == 0) return;
				ledgeLeft = _nodes[0];
				ledgeRight = _nodes[_nodes.Count-1];
				// With a single node both ledges are that node, so both groups attach to it.
				leftConnections.Reset(ledgeLeft); rightConnections.Reset(ledgeRight);
				((GroundNode)ledgeLeft).isLedge = true;
				((GroundNode)ledgeRight).isLedge = true;
			}
		}
	}
}
