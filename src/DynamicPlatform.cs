/*
 * Builds a pathfinding platform from a chain of transforms and registers it with the scene's
 * NodeGraphData. On each physics step it moves the platform's nodes to follow those transforms.
 * BuildPlatform runs once in Start. UpdatePlatform then pairs platform.nodes[i] with nodes[i] by
 * index, so the transform array must keep the order and count it had at Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicPlatform : MonoBehaviour
{
	public Transform[] nodes;
	
	private LANROTO.PathFinding.NodeGraph nodegraph;
	private NodeGraphData nodeGraphData;
	private LANROTO.PathFinding.Platform platform;
	
	void Start()
	{        
		nodeGraphData = GameObject.FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;

		if(nodeGraphData != null)
		{
		    // An empty transform array yields a null platform, so nothing is registered and
		    // UpdatePlatform returns at once.
		    platform = BuildPlatform(nodes);
		    if(platform != null) nodeGraphData.AddPlatform(platform); 
			nodegraph = nodeGraphData.nodeGraph;       
		}
	}
	
	void FixedUpdate()
	{
		UpdatePlatform();
	}
	
	LANROTO.PathFinding.Platform BuildPlatform(Transform[] transforms)
    {
        if (transforms.Length == 0) { return null; }
        
        LANROTO.PathFinding.Platform retval = new LANROTO.PathFinding.Platform();
        List<LANROTO.PathFinding.Node> nodes = new List<LANROTO.PathFinding.Node>();
        // Only neighbouring entries are joined. For transforms A, B, C the links are A–B and B–C,
        // each added in both directions, and A is not linked to C.
        LANROTO.PathFinding.Node previous = null, current = null;

		Collider myCollider = gameObject.GetComponentInChildren<Collider>();
		
		foreach(Transform t in transforms)
		{
			previous = current;
			LANROTO.PathFinding.Node n = new LANROTO.PathFinding.GroundNode();
			n.position3 = t.position;
			n.clearance = 100000;
			// Each path node treats the platform's own collider as something to ignore rather than
			// as an obstruction.
			n.ignoredObstructions.Add(myCollider);
			
			nodes.Add(n);
			
			current = n;
			
			if (previous != null)
			{
				current.linkedNodes.Add(previous);
				previous.linkedNodes.Add(current);
			}
		}
		
        retval.nodes = nodes;
        
        if(myCollider != null)
        {
        	retval.colliders = new List<Collider>();
        	retval.colliders.Add(myCollider);
        }
        
        // The left and right ledge connection nodes ignore the same collider as the path nodes do.
        LANROTO.PathFinding.ConnectionGroup connections = retval.leftConnections;
        connections.climbNode.ignoredObstructions.Add(myCollider);
        connections.fallGroundNode.ignoredObstructions.Add(myCollider);
        connections.fallNode.ignoredObstructions.Add(myCollider);
        connections.climbGroundNode.ignoredObstructions.Add(myCollider);
        connections = retval.rightConnections;
        connections.climbNode.ignoredObstructions.Add(myCollider);
        connections.fallGroundNode.ignoredObstructions.Add(myCollider);
        connections.fallNode.ignoredObstructions.Add(myCollider);
        connections.climbGroundNode.ignoredObstructions.Add(myCollider);

        return retval;
    }
    
    void UpdatePlatform()
    {
		if(platform == null || nodegraph == null) { return; }
		
		for(int i = 0; i < platform.nodes.Count; i++)
		{
			LANROTO.PathFinding.Node node = platform.nodes[i];
			Transform nodePosition = nodes[i];
			
			// The node is removed under its old x,y before it moves and is reinserted under the
			// new x,y, so the spatial hash stays keyed by the node's current position. Only x and
			// y are hashed.
			nodegraph.SpatialHash.RemoveObjectForPoint(node.position3.x, node.position3.y, node);
			node.position3 = nodePosition.position;
			nodegraph.SpatialHash.InsertObjectForPoint(node.position3.x, node.position3.y, node);
	    }
    }
}
