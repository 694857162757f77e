// Scene pieces for the prop tests: blocks (the one box collider builder the tests share), boxes,
// pressure plates, platforms and their parts.
using System.Collections.Generic;
using UnityEngine;

public static class PropScenes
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

    /// <summary>The lift's animated view (Up/Down clips) under parent.</summary>
    public static ElevatorView View(Transform parent)
    {
        GameObject go = new GameObject("View");
        go.transform.parent = parent;
        go.AddComponent<tk2dAnimatedSprite>();
        return go.AddComponent<ElevatorView>();
    }

    /// <summary>A platform block with its selector and view.</summary>
    public static GameObject Lift(string name, Vector3 pos, Vector3 size)
    {
        GameObject go = Block(name, pos, size);
        PlayerLevel.Selector(go.transform, Vector3.zero, new Vector3(size.x, size.y, 2f));
        View(go.transform);
        return go;
    }

    /// <summary>A cockroach that idles where it stands, with its puff of smoke (an emitter and its sound).</summary>
    public static GameObject Cockroach(Vector3 pos)
    {
        GameObject go = Box(pos, "Cockroach");
        go.layer = CollisionLayer.Enemy;
        go.GetComponent<BoxCollider>().size = new Vector3(1f, 0.5f, 1f);
        go.AddComponent<CockroachMovement>().idleDurationRange = new Vector2(10f, 10f);
        go.AddComponent<CockroachController>();
        EnemyScenes.Puff(go);
        return go;
    }

    /// <summary>A fan blowing up from pos, its wind generator there, its button (the selector) at button.</summary>
    public static Fan Fan(Vector3 pos, Vector3 button, float force)
    {
        GameObject go = new GameObject("Fan");
        go.transform.position = pos;
        PlayerLevel.Selector(go.transform, Vector3.zero, Vector3.one).transform.position = button;
        Fan fan = go.AddComponent<Fan>();
        fan.windGenerator = new GameObject("Wind").transform;
        fan.windGenerator.parent = go.transform;
        fan.windGenerator.localPosition = Vector3.zero;
        fan.windGenerator.gameObject.AddComponent<WindForce>();
        fan.fanAnimation = go.AddComponent<tk2dAnimatedSprite>();
        fan.buttonStateAnimation = new GameObject("Button").AddComponent<tk2dAnimatedSprite>();
        fan.fanForce = force;
        return fan;
    }
}
