/*
 * Creates an interactive pathfinding node at nodeTransform's position with the chosen subtype and
 * registers it with the scene's NodeGraphData; without nodeTransform, Node stays null and nothing
 * is registered.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class InteractiveSelector : MonoBehaviour
{
	public Transform nodeTransform;
	public InteractiveNode.Type nodeType;
	public GameObject interactiveItem;
	
	
	private InteractiveNode node;
	
	public InteractiveNode Node { get { return node; } }
	
	
	void Awake()
	{
		if (nodeTransform != null) {
			node = new InteractiveNode(interactiveItem);
			node.subType = nodeType;
			node.position3 = nodeTransform.position;
			
			NodeGraphData ngd = FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;
			if (ngd != null) {
				ngd.AddInteractiveNode(node);
			}
		}
	}
}
