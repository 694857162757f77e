// Spline controller replacement: SplineInterpolator, which moves its object along the nodes (Catmull-Rom) and raises OnNode.
using System;
using System.Collections.Generic;
using UnityEngine;

// A node of a spline: where its transform was when the spline was read.
public class SplineNode
{
    public Vector3 Point;
    public Quaternion Rot;
    internal readonly Transform source;

    internal SplineNode(Transform source)
    {
        this.source = source;
        Point = source.position;
        Rot = source.rotation;
    }
}

// The path passes through every node on a Catmull-Rom curve (end tangents of an open path use the
// end node twice), turning from each node's rotation to the next's. OnNode is raised on reaching each
// node, the start node included. ONCE stops at the last node; LOOP goes on round a closed path, or
// jumps from the last node back to the first on an open one. Disabling the component pauses the motion.
public class SplineInterpolator : MonoBehaviour
{
    public delegate void OnNodeHandler(SplineNode node);
    public event OnNodeHandler OnNode;

    List<SplineNode> nodes = new List<SplineNode>();
    bool closed, running;
    eWrapMode wrapMode;
    float segmentTime, time;
    int current;

    public SplineNode GetCurrentNode() { return nodes.Count == 0 ? null : nodes[current]; }

    public SplineNode GetNextNode()
    {
        if (nodes.Count == 0) return null;
        int next = Next(current);
        if (next < 0) next = wrapMode == eWrapMode.LOOP ? 0 : current;
        return nodes[next];
    }

    internal void Begin(List<SplineNode> path, int start, float duration, bool closePath, eWrapMode wrap)
    {
        nodes = path;
        closed = closePath;
        wrapMode = wrap;
        int segments = closed ? nodes.Count : nodes.Count - 1;
        segmentTime = segments > 0 ? Mathf.Max(duration / segments, 1e-4f) : 0f;
        time = 0f;
        running = true;
        Arrive(start);
        if (running) Place();
    }

    void Update()
    {
        if (!running) return;
        time += Time.deltaTime;
        while (running && time >= segmentTime)
        {
            time -= segmentTime;
            Arrive(Next(current));
        }
        if (running) Place();
    }

    // Sets the node reached, raises OnNode, and stops or jumps back to the start where the path ends.
    void Arrive(int index)
    {
        current = index;
        transform.position = nodes[index].Point;
        transform.rotation = nodes[index].Rot;
        Raise(nodes[index]);
        if (!running || Next(current) >= 0) return;
        if (wrapMode == eWrapMode.LOOP && nodes.Count > 1)
        {
            current = 0;
            transform.position = nodes[0].Point;
            Raise(nodes[0]);
        }
        else
        {
            running = false;
            time = 0f;
        }
    }

    void Raise(SplineNode node)
    {
        if (OnNode != null) OnNode(node);
    }

    int Next(int i) { return i + 1 < nodes.Count ? i + 1 : closed ? 0 : -1; }
    int Prev(int i) { return i > 0 ? i - 1 : closed ? nodes.Count - 1 : -1; }

    void Place()
    {
        int i1 = current, i2 = Next(current);
        if (i2 < 0) return;
        int i0 = Prev(i1), i3 = Next(i2);
        Vector3 p1 = nodes[i1].Point, p2 = nodes[i2].Point;
        Vector3 p0 = i0 < 0 ? p1 : nodes[i0].Point, p3 = i3 < 0 ? p2 : nodes[i3].Point;
        float t = time / segmentTime;
        Vector3 a = 2f * p1, b = p2 - p0, c = 2f * p0 - 5f * p1 + 4f * p2 - p3, d = -p0 + 3f * p1 - 3f * p2 + p3;
        transform.position = 0.5f * (a + b * t + c * (t * t) + d * (t * t * t));
        transform.rotation = Quaternion.Slerp(nodes[i1].Rot, nodes[i2].Rot, t);
    }
}
