/*
 * Keeps the interactive selector's node attached to the path graph on each graph fixed update. It
 * unlinks the node from the previous nearest ground node, moves it to the selector's node
 * transform, then links it both ways to the nearest ground node and copies that node's clearance.
 */
using Easing;
using LANROTO.PathFinding;
using System.Collections.Generic;
using UnityEngine;

public class Cannon : MonoBehaviour 
{

	public InteractiveSelector interactiveSelector;
	
	NodeGraphData ngd;
	private NodeGraph nodegraph;
	
	private InteractiveNode node;
	private Node link;
	
	void Start ()
	{
		ngd = FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;
		if(ngd != null)
		{
			nodegraph = ngd.nodeGraph;
			// Subscribes here because OnEnable runs before Start, while ngd is still null; later
			// re-enables subscribe through OnEnable.
			ngd.OnFixedUpdate += OnFixedUpdate;
		}
	}
	
	void OnEnable()
	{
		if(ngd != null)
		{
			ngd.OnFixedUpdate += OnFixedUpdate;
		}
	}
	
	void OnDisable()
	{
		if(ngd != null)
		{
			ngd.OnFixedUpdate -= OnFixedUpdate;
		}
	}
	
	void OnFixedUpdate()
	{
		if(nodegraph != null && interactiveSelector != null)
		{
			node = interactiveSelector.Node;
			
			if(link != null)
			{
				// Dropping the old link first keeps at most one ground link as the node moves; if
				// no ground node is found, the node stays unlinked for that step.
				link.linkedNodes.Remove(node);
				node.linkedNodes.Remove(link);
			}
			
			node.position3 = interactiveSelector.nodeTransform.position;
			node.active = true;
			
			link = nodegraph.FindNearestNode(node.position3, Node.Type.Ground, true, false, null);	
			
			if(link != null)
			{
				link.linkedNodes.Add(node);
				node.clearance = link.clearance;
				node.linkedNodes.Add(link);
			}
		}
	}
}
