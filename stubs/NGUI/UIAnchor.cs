// NGUI replacement: UIAnchor, which keeps its object at a side of the screen (as its uiCamera sees it), moved by relativeOffset (a fraction of the screen size).
using System;
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Camera uiCamera;
    public Side side = Side.Center;
    public Vector2 relativeOffset = Vector2.zero;

    void Update()
    {
        if (uiCamera == null) return;
        float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f
                : side == Side.BottomRight || side == Side.Right || side == Side.TopRight ? Screen.width : Screen.width * 0.5f;
        float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f
                : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? Screen.height : Screen.height * 0.5f;
        x += relativeOffset.x * Screen.width;
        y += relativeOffset.y * Screen.height;
        // Keeps the object's distance in front of the camera.
        Transform cam = uiCamera.transform;
        float depth = Vector3.Dot(transform.position - cam.position, cam.forward);
        Vector3 world = uiCamera.ScreenToWorldPoint(new Vector3(x, y, depth));
        if (transform.position != world) transform.position = world;
    }
}
