// Scene pieces shared by the input tests: the main camera that touches are cast from, an NGUI camera,
// and a component that lists the messages its object receives.
using System.Collections.Generic;
using UnityEngine;

public static class InputScene
{
    // An orthographic camera tagged MainCamera at z = -10 looking down +z: the screen centre is the world origin.
    public static Camera MainCamera()
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0f, 0f, -10f);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        return cam;
    }

    // The main camera with NGUI's UICamera on it, so touches press the widgets' colliders.
    public static Camera UICamera()
    {
        Camera cam = MainCamera();
        cam.gameObject.AddComponent<UICamera>();
        return cam;
    }

    // A one-unit box collider at the position, on the layer.
    public static GameObject Box(string name, Vector3 position, int layer = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.layer = layer;
        go.AddComponent<BoxCollider>();
        return go;
    }

    public static Vector2 ScreenOf(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }
}

// Lists the messages that the toolbox components and pTween send to its object.
public class MessageLog : MonoBehaviour
{
    public List<string> received = new List<string>();

    void OnFingerDown() { received.Add("OnFingerDown"); }
    void OnFingerUp() { received.Add("OnFingerUp"); }
    void OnTap() { received.Add("OnTap"); }
    void OnLongPress() { received.Add("OnLongPress"); }
    void OnTweenUpdate() { received.Add("OnTweenUpdate"); }
    void OnTweenComplete() { received.Add("OnTweenComplete"); }
}
