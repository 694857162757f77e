/*
 * Finds the scene's NodeGraphData once in Start, then adds or removes its fixed-update handler as
 * the component is enabled or disabled. Each tick undoes the previous link before making a new
 * one.
 */
using UnityEngine;

public class DoorEnd : MonoBehaviour
{
    public Animation anim;
    public DoorProp doorProp;
    public InteractiveSelector interactiveSelector;
    NodeGraphData ngd;
    LANROTO.PathFinding.NodeGraph nodegraph;
    LANROTO.PathFinding.InteractiveNode node;
    LANROTO.PathFinding.Node link;

    public void Open() {
        if (anim != null)
            anim.Play();
        else if (doorProp != null)
            doorProp.OpenAndClose();
    }

    void Start() {
        ngd = FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;
        if (ngd != null) {
            nodegraph = ngd.nodeGraph;
            // OnEnable runs before Start, while ngd is still null, so this is the only
            // subscription on first enable.
            ngd.OnFixedUpdate += new NodeGraphData.FixedUpdateHandler(OnFixedUpdate);
        }
    }

    void OnEnable() {
        if (ngd != null) {
            ngd.OnFixedUpdate += new NodeGraphData.FixedUpdateHandler(OnFixedUpdate);
        }
    }

    void OnDisable() {
        if (ngd != null) {
            // A fresh delegate still removes the earlier one, since delegates compare equal by
            // target and method.
            ngd.OnFixedUpdate -= new NodeGraphData.FixedUpdateHandler(OnFixedUpdate);
        }
    }

    void OnFixedUpdate() {
        if ((nodegraph != null) && (interactiveSelector != null)) {
            node = interactiveSelector.Node;
            // Drops last tick's two-way link so repeated relinking leaves no stale neighbours.
            if (link != null) {
                link.linkedNodes.Remove(node);
                node.linkedNodes.Remove(link);
            }
            node.position3 = interactiveSelector.nodeTransform.position;
            node.active = true;
            link = nodegraph.FindNearestNode(node.position3, LANROTO.PathFinding.Node.Type.Ground, true, false, null);
            if (link != null) {
                link.linkedNodes.Add(node);
                node.clearance = link.clearance;
                node.linkedNodes.Add(link);
            }
        }
    }
}
