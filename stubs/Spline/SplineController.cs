// Spline controller replacement: SplineController, which reads the node transforms under SplineRoot and starts the interpolator.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum eWrapMode { ONCE = 0, LOOP }

// The nodes are the direct children of SplineRoot, ordered by name. The whole path takes Duration
// seconds, the same time for each segment; a path of more than one node closes with a segment from the
// last node back to the first. The nodes' renderers are hidden when the path starts.
[RequireComponent(typeof(SplineInterpolator))]
public class SplineController : MonoBehaviour
{
    public GameObject SplineRoot;
    public float Duration = 10f;
    public eWrapMode WrapMode = eWrapMode.ONCE;
    public bool AutoStart = true;

    void Start()
    {
        if (AutoStart) FollowSpline(null);
    }

    // Starts along the spline from the given node (the first node when null or not on this spline).
    public void FollowSpline(SplineNode startNode)
    {
        List<SplineNode> nodes = ReadNodes();
        if (nodes.Count == 0)
        {
            UnityEngine.Debug.LogWarning("SplineController on " + name + ": no spline nodes");
            return;
        }
        foreach (SplineNode node in nodes)
            if (node.source.renderer != null) node.source.renderer.enabled = false;
        int start = 0;
        if (startNode != null)
        {
            start = nodes.FindIndex(n => ReferenceEquals(n.source, startNode.source));
            if (start < 0)
            {
                start = 0;
                for (int i = 1; i < nodes.Count; i++)
                    if ((nodes[i].Point - startNode.Point).sqrMagnitude < (nodes[start].Point - startNode.Point).sqrMagnitude) start = i;
            }
        }
        SplineInterpolator interpolator = GetComponent<SplineInterpolator>();
        if (interpolator == null) interpolator = gameObject.AddComponent<SplineInterpolator>();
        interpolator.Begin(nodes, start, Duration, nodes.Count > 1, WrapMode);
    }

    List<SplineNode> ReadNodes()
    {
        List<SplineNode> nodes = new List<SplineNode>();
        if (SplineRoot == null) return nodes;
        List<Transform> children = new List<Transform>();
        foreach (Transform child in SplineRoot.transform) children.Add(child);
        children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        foreach (Transform child in children) nodes.Add(new SplineNode(child));
        return nodes;
    }
}
