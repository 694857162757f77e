// Scene pieces for the prop tests: blocks, boxes, pressure plates, a node graph.
using System.Collections.Generic;
using UnityEngine;

static class PropScenes
{
    /// <summary>A static solid block (or trigger) centred at pos.</summary>
    public static GameObject Block(string name, Vector3 pos, Vector3 size, bool trigger = false)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        BoxCollider c = go.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = trigger;
        return go;
    }

    /// <summary>A 1x1x1 box that falls.</summary>
    public static GameObject Box(Vector3 pos, string name = "Box")
    {
        GameObject go = Block(name, pos, Vector3.one);
        go.AddComponent<Rigidbody>();
        return go;
    }

    /// <summary>A 2x0.2 plate at pos with its button as a child, released offDelay s after the last one steps off.</summary>
    public static PressurePlate Plate(Vector3 pos, float offDelay)
    {
        PressurePlate plate = Block("Plate", pos, new Vector3(2f, 0.2f, 2f)).AddComponent<PressurePlate>();
        plate.button = new GameObject("Button");
        plate.button.transform.parent = plate.transform;
        plate.button.transform.localPosition = Vector3.zero;
        plate.buttonDownOffset = new Vector3(0f, -0.1f, 0f);
        plate.offDelay = offDelay;
        return plate;
    }

    /// <summary>The level's node graph, over an empty tile map.</summary>
    public static NodeGraphData Graph()
    {
        GameObject go = new GameObject("NodeGraph");
        NodeGraphData data = go.AddComponent<NodeGraphData>();
        data.tileMap = go.AddComponent<tk2dTileMap>();
        return data;
    }

    /// <summary>Child transforms of parent at the given local x offsets, as a platform's nodes.</summary>
    public static Transform[] Nodes(Transform parent, params float[] xs)
    {
        List<Transform> list = new List<Transform>();
        foreach (float x in xs)
        {
            Transform t = new GameObject("Node").transform;
            t.parent = parent;
            t.localPosition = new Vector3(x, 0.5f, 0f);
            list.Add(t);
        }
        return list.ToArray();
    }
}
