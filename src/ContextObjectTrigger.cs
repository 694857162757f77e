/*
 * Creates an interactive node at nodeTransform in Awake and adds it to the scene's node graph. In
 * Start it registers itself with every PlayerData in the scene, and it unregisters on destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using LANROTO.PathFinding;

public class ContextObjectTrigger : MonoBehaviour
{
    public Transform nodeTransform;
    public InteractiveNode.Type nodeType;
	public GameObject interactiveItem;

    private InteractiveNode node;
    public InteractiveNode Node
    {
        get { return node; }
    }

    private PlayerData[] playerDatas;

    void Awake()
    {
        // Without nodeTransform no node is created, and Node stays null.
        if (this.nodeTransform != null)
        {
			// Built in Awake, so the node is in the graph before any Start in the scene runs.
			this.node = new InteractiveNode(this.interactiveItem);
            this.node.subType = this.nodeType;
            this.node.position3 = this.nodeTransform.position;

            NodeGraphData nodeGraphData = FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;
            if (nodeGraphData != null)
            {
                nodeGraphData.AddInteractiveNode(this.node);
            }
        }
    }

    void Start()
    {
        // Only PlayerData objects present when Start runs get this trigger; players created later
        // do not.
        PlayerData[] playerDatas = FindObjectsOfType(typeof(PlayerData)) as PlayerData[];

        foreach (PlayerData pd in playerDatas)
        {
            pd.ContextObjectTriggers.Add(this);
        }
    }

    void OnDestroy()
    {
        PlayerData[] playerDatas = FindObjectsOfType(typeof(PlayerData)) as PlayerData[];

        foreach (PlayerData pd in playerDatas)
        {
            pd.ContextObjectTriggers.Remove(this);
        }
    }
}
