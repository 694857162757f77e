/*
 * Turns a list of transforms into a chain of ground nodes for the pathfinding graph and keeps
 * those nodes on their transforms each frame. Start builds and registers the platform only when a
 * NodeGraphData exists in the scene. Update then copies each transform's position into the node at
 * the same index, so the nodes array must keep the order and length it had when the platform was
 * built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LANROTO.PathFinding;

public class BaseNodePlatform : MonoBehaviour
{
    public Transform[] nodes;

    protected NodeGraphData nodeGraphData;
    protected Platform platform;


    public BaseNodePlatform() { }

    public virtual void Start()
    {
        nodeGraphData = FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;
        if (nodeGraphData != null)
        {
            platform = BuildPlatform(nodes);
            if (platform != null) nodeGraphData.AddPlatform(platform);
        }
    }

    public virtual void Update()
    {
        UpdatePlatform();
    }

    protected Platform BuildPlatform(Transform[] transforms)
    {
        // An empty array yields no platform, and Start then adds none to the graph.
        if (transforms.Length == 0)
        {
            return null;
        }

        Platform platform = new Platform();
        List<Node> nodes = new List<Node>();

        Node lastNode = null;
        Node node = null;
        foreach (Transform p in transforms)
        {
            lastNode = node;
            Node newNode = new GroundNode();
            newNode.type = Node.Type.Ground;
            newNode.position3 = p.position;
            newNode.clearance = 100000.0f;
            nodes.Add(newNode);
            node = newNode;

            // Each node is linked both ways to the one before it, so transforms A, B and C give
            // A–B and B–C but no A–C link.
            if (lastNode != null)
            {
                node.linkedNodes.Add(lastNode);
                lastNode.linkedNodes.Add(node);
            }
        }
        platform.nodes = nodes;

        // Try to add a box collider to the platform.
        Collider collider = gameObject.GetComponentInChildren<Collider>();
        if (collider != null)
        {
            platform.colliders = new List<Collider>();
            platform.colliders.Add(collider);
        }

        return platform;
    }

    private void UpdatePlatform()
    {
        if (platform == null)
        {
            return;
        }

        // Node i takes the position of transform i, which relies on the list having been built
        // from this array in order.
        for (int i = 0; i < platform.nodes.Count; i++)
        {
            Node node = platform.nodes[i];
            Transform t = nodes[i];

            nodeGraphData.nodeGraph.SpatialHash.RemoveObjectForPoint(node.position3.x, node.position3.y, node);
            node.position3 = t.position;
            nodeGraphData.nodeGraph.SpatialHash.InsertObjectForPoint(node.position3.x, node.position3.y, node);
        }
    }
}
