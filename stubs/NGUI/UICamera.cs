// NGUI replacement: UICamera, which turns the frame's touches (or, without touches, the mouse) into NGUI's messages OnPress, OnClick, OnDoubleClick, OnDrag, OnDrop and OnHover, sent to the collider under the touch.
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    // Whether releasing a touch clicks: always (touches), or only while it has not moved past the click threshold (the mouse, and drags of a draggable panel).
    public enum ClickNotification { None, Always, BasedOnDelta }

    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public Camera pressedCam;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float clickTime;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool touchBegan = true;
        public bool dragStarted;
    }

    public int eventReceiverMask = -1;
    public float mouseDragThreshold = 4f;
    public float mouseClickThreshold = 10f;
    public float touchDragThreshold = 40f;
    public float touchClickThreshold = 40f;
    public float rangeDistance = -1f;

    // The touch whose event is being delivered. Outside event delivery it is an idle touch with no movement, so a message sent by code reads as a clean click.
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static GameObject hoveredObject;
    // Receives the events of touches that hit no collider.
    public static GameObject fallThrough;
    public static Camera currentCamera;

    static readonly List<UICamera> mList = new List<UICamera>();
    static readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
    static MouseOrTouch mMouse = new MouseOrTouch();
    static GameObject mHover;
    static UICamera mLastHandler;

    // The UICamera that reads the input: the first live one.
    public static UICamera eventHandler
    {
        get
        {
            mList.RemoveAll(c => c == null);
            foreach (UICamera c in mList) if (c.enabled && c.gameObject.activeInHierarchy) return c;
            return null;
        }
    }

    void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }
    void OnDisable() { mList.Remove(this); }

    void Update()
    {
        if (eventHandler != this) return;
        // A new camera reading the input (a new scene, or the host started over) forgets the old touches.
        if (mLastHandler != (object)this)
        {
            mLastHandler = this;
            mTouches.Clear();
            mMouse = new MouseOrTouch { pos = Input.mousePosition };
            mHover = null;
            hoveredObject = null;
        }
        if (Input.touchCount > 0)
        {
            ProcessTouches();
            mMouse.pos = Input.mousePosition;
        }
        else ProcessMouse();
        currentTouch = new MouseOrTouch { touchBegan = false };
    }

    void ProcessTouches()
    {
        foreach (Touch input in Input.touches)
        {
            MouseOrTouch touch;
            if (!mTouches.TryGetValue(input.fingerId, out touch)) { touch = new MouseOrTouch(); mTouches[input.fingerId] = touch; }
            bool pressed = input.phase == TouchPhase.Began || touch.touchBegan;
            bool unpressed = input.phase == TouchPhase.Ended || input.phase == TouchPhase.Canceled;
            touch.touchBegan = false;
            touch.delta = pressed ? Vector2.zero : input.position - touch.pos;
            touch.pos = input.position;
            currentTouch = touch;

            hoveredObject = Raycast(touch.pos) ?? fallThrough;
            touch.current = hoveredObject;
            if (pressed) touch.pressedCam = currentCamera;
            else if (touch.pressed != null) currentCamera = touch.pressedCam;
            if (input.tapCount > 1) touch.clickTime = Time.realtimeSinceStartup;

            ProcessTouch(pressed, unpressed, false);
            if (unpressed) mTouches.Remove(input.fingerId);
        }
    }

    void ProcessMouse()
    {
        Vector2 pos = Input.mousePosition;
        bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0), held = Input.GetMouseButton(0);
        mMouse.delta = pos - mMouse.pos;
        mMouse.pos = pos;
        // A still mouse with no button does nothing, so no ray is cast.
        if (!down && !up && !held && mMouse.delta.sqrMagnitude <= 0.001f) return;
        if (down) mMouse.delta = Vector2.zero;

        currentTouch = mMouse;
        hoveredObject = Raycast(pos) ?? fallThrough;
        mMouse.current = hoveredObject;
        if (down) mMouse.pressedCam = currentCamera;
        else if (mMouse.pressed != null) currentCamera = mMouse.pressedCam;

        if (!held && !up && mHover != hoveredObject)
        {
            Notify(mHover, "OnHover", false);
            mHover = hoveredObject;
            Notify(mHover, "OnHover", true);
        }
        ProcessTouch(down, up, true);
    }

    // NGUI's press, drag and release logic for the current touch.
    void ProcessTouch(bool pressed, bool unpressed, bool isMouse)
    {
        MouseOrTouch t = currentTouch;
        float drag = isMouse ? mouseDragThreshold : touchDragThreshold;
        float click = isMouse ? mouseClickThreshold : touchClickThreshold;

        if (pressed)
        {
            Notify(t.pressed, "OnPress", false);
            t.pressed = t.current;
            t.dragged = t.current;
            t.clickNotification = isMouse ? ClickNotification.BasedOnDelta : ClickNotification.Always;
            t.totalDelta = Vector2.zero;
            t.dragStarted = false;
            Notify(t.pressed, "OnPress", true);
        }
        else if (t.pressed != null && t.delta.sqrMagnitude != 0f)
        {
            t.totalDelta += t.delta;
            float mag = t.totalDelta.magnitude;
            // The first drag message carries all the movement since the press.
            if (!t.dragStarted && drag < mag) { t.dragStarted = true; t.delta = t.totalDelta; }
            if (t.dragStarted)
            {
                bool wasNone = t.clickNotification == ClickNotification.None;
                Notify(t.dragged, "OnDrag", t.delta);
                if (wasNone) t.clickNotification = ClickNotification.None;
                else if (t.clickNotification == ClickNotification.BasedOnDelta && click < mag) t.clickNotification = ClickNotification.None;
            }
        }

        if (unpressed)
        {
            if (t.pressed != null)
            {
                Notify(t.pressed, "OnPress", false);
                if (isMouse && t.pressed == mHover) Notify(t.pressed, "OnHover", true);
                if (t.dragged == t.current || (t.clickNotification != ClickNotification.None && t.totalDelta.magnitude < drag))
                {
                    if (t.clickNotification != ClickNotification.None)
                    {
                        float time = Time.realtimeSinceStartup;
                        Notify(t.pressed, "OnClick", null);
                        if (t.clickTime + 0.35f > time) Notify(t.pressed, "OnDoubleClick", null);
                        t.clickTime = time;
                    }
                }
                else Notify(t.current, "OnDrop", t.dragged);
            }
            t.dragStarted = false;
            t.pressed = null;
            t.dragged = null;
        }
    }

    // The object whose collider is under the screen point, through each UICamera's camera in turn (its culling mask and eventReceiverMask).
    static GameObject Raycast(Vector2 screenPos)
    {
        foreach (UICamera cam in mList.ToArray())
        {
            if (cam == null || !cam.enabled || !cam.gameObject.activeInHierarchy) continue;
            Camera c = cam.GetComponent<Camera>();
            if (c == null) continue;
            currentCamera = c;
            Ray ray = c.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f));
            float dist = cam.rangeDistance > 0f ? cam.rangeDistance : Mathf.Infinity;
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, dist, c.cullingMask & cam.eventReceiverMask))
                return hit.collider.gameObject;
        }
        return null;
    }

    // Sends the message to the object when it is active.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // Whether the mouse is over the object.
    public static bool IsHighlighted(GameObject go) { return go != null && mHover == go; }

    // The first UICamera's camera (else any camera) that draws the layer.
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (UICamera cam in mList.ToArray())
        {
            Camera c = cam == null ? null : cam.GetComponent<Camera>();
            if (c != null && (c.cullingMask & mask) != 0) return c;
        }
        foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
            if ((c.cullingMask & mask) != 0) return c;
        return null;
    }

    // The world-space movement that a screen movement of delta, ending at screenPos, makes at the depth of worldPoint (one unit per pixel with no camera).
    internal static Vector3 ScreenDeltaToWorld(Vector2 screenPos, Vector2 delta, Vector3 worldPoint)
    {
        Camera cam = currentCamera;
        if (cam == null) { UICamera handler = eventHandler; cam = handler == null ? null : handler.GetComponent<Camera>(); }
        if (cam == null) return new Vector3(delta.x, delta.y, 0f);
        Transform ct = cam.transform;
        float depth = Vector3.Dot(worldPoint - ct.position, ct.forward);
        Vector3 a = cam.ScreenToWorldPoint(new Vector3(screenPos.x - delta.x, screenPos.y - delta.y, depth));
        Vector3 b = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, depth));
        return b - a;
    }
}
