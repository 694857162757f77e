// NGUI replacement: UICamera, which turns the frame's touches (or, without touches, the mouse) into NGUI's messages OnPress, OnClick and OnDrag, sent to the collider under the touch.
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    // Whether releasing a touch clicks: always (touches), or only while it has not moved past the drag distance (the mouse, and drags of a draggable panel).
    public enum ClickNotification { None, Always, BasedOnDelta }

    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public Camera pressedCam;
        public GameObject current;
        public GameObject pressed;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool touchBegan = true;
        public bool dragStarted;
    }

    // How far (in pixels) a touch or the mouse moves from where it went down before it counts as a drag.
    const float DragDistance = 50f;

    // The touch whose event is being delivered. Outside event delivery it is an idle touch with no movement, so a message sent by code reads as a clean click.
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static Camera currentCamera;

    static readonly List<UICamera> mList = new List<UICamera>();
    static readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
    static MouseOrTouch mMouse = new MouseOrTouch();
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

            touch.current = Raycast(touch.pos);
            if (pressed) touch.pressedCam = currentCamera;
            else if (touch.pressed != null) currentCamera = touch.pressedCam;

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
        // The mouse does nothing without its button, so no ray is cast.
        if (!down && !up && !held) return;
        if (down) mMouse.delta = Vector2.zero;

        currentTouch = mMouse;
        mMouse.current = Raycast(pos);
        if (down) mMouse.pressedCam = currentCamera;
        else if (mMouse.pressed != null) currentCamera = mMouse.pressedCam;
        ProcessTouch(down, up, true);
    }

    // Press, drag and release of the current touch: OnPress(true) on the object it went down on, OnDrag to that object once it has moved past the drag distance, then OnPress(false) and, when it still clicks, OnClick.
    void ProcessTouch(bool pressed, bool unpressed, bool isMouse)
    {
        MouseOrTouch t = currentTouch;

        if (pressed)
        {
            Notify(t.pressed, "OnPress", false);
            t.pressed = t.current;
            t.clickNotification = isMouse ? ClickNotification.BasedOnDelta : ClickNotification.Always;
            t.totalDelta = Vector2.zero;
            t.dragStarted = false;
            Notify(t.pressed, "OnPress", true);
        }
        else if (t.pressed != null && t.delta.sqrMagnitude != 0f)
        {
            t.totalDelta += t.delta;
            // The first drag message carries all the movement since the press.
            if (!t.dragStarted && t.totalDelta.magnitude > DragDistance) { t.dragStarted = true; t.delta = t.totalDelta; }
            if (t.dragStarted)
            {
                Notify(t.pressed, "OnDrag", t.delta);
                // A drag is past the drag distance, so a click that depends on the movement is off.
                if (t.clickNotification == ClickNotification.BasedOnDelta) t.clickNotification = ClickNotification.None;
            }
        }

        if (unpressed)
        {
            if (t.pressed != null)
            {
                Notify(t.pressed, "OnPress", false);
                bool still = t.pressed == t.current || t.totalDelta.magnitude <= DragDistance;
                if (still && t.clickNotification != ClickNotification.None) Notify(t.pressed, "OnClick", null);
            }
            t.dragStarted = false;
            t.pressed = null;
        }
    }

    // The object whose collider is under the screen point, through each UICamera's camera in turn (the layers it draws).
    static GameObject Raycast(Vector2 screenPos)
    {
        foreach (UICamera cam in mList.ToArray())
        {
            if (cam == null || !cam.enabled || !cam.gameObject.activeInHierarchy) continue;
            Camera c = cam.GetComponent<Camera>();
            if (c == null) continue;
            currentCamera = c;
            Ray ray = c.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, c.cullingMask))
                return hit.collider.gameObject;
        }
        return null;
    }

    // Sends the message to the object when it is active.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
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
