// NGUI replacement: UIDraggablePanel, a clipped panel that drags by the touch (coasting on after a flick, and springing back inside its clip), and UIDragPanelContents, which forwards presses and drags on its object to it.
using System;
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
    public delegate void OnDragFinished();

    // Multiplies the drag along the panel's axes: (1, 0, 0) drags horizontally only.
    public Vector3 scale = Vector3.one;
    // After a flick the panel coasts on by momentumAmount / 10 times its momentum (the recent move per drag), as the level select reckons.
    public float momentumAmount = 20f;
    public OnDragFinished onDragFinished;

    // How fast the coast dies away: the part left shrinks by e each 1 / CoastFade seconds.
    const float CoastFade = 8f;
    // The strength of the spring that brings the content back inside the clip.
    const float BackSpring = 10f;

    [NonSerialized] Vector3 mMomentum;
    [NonSerialized] bool mPressed;
    [NonSerialized] float mLastRealTime;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }

    // The panel's widgets, in the panel's space (empty bounds at the origin when there are none).
    public Bounds bounds
    {
        get
        {
            bool any = false;
            Bounds b = new Bounds(Vector3.zero, Vector3.zero);
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
            {
                Vector2 min, max;
                w.GetLocalRect(out min, out max);
                foreach (Vector3 corner in new[] { new Vector3(min.x, min.y), new Vector3(max.x, min.y), new Vector3(min.x, max.y), new Vector3(max.x, max.y) })
                {
                    Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(corner));
                    if (!any) { b = new Bounds(p, Vector3.zero); any = true; } else b.Encapsulate(p);
                }
            }
            return b;
        }
    }

    void OnEnable() { mLastRealTime = Time.realtimeSinceStartup; }

    // Moves the panel in its parent's space; the clip rectangle moves the other way, so the visible window stays put.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p == null) return;
        Vector4 cr = p.clipRange;
        cr.x -= relative.x;
        cr.y -= relative.y;
        p.clipRange = cr;
    }

    // Moves the panel by a world-space offset.
    public void MoveAbsolute(Vector3 absolute)
    {
        Vector3 a = transform.InverseTransformPoint(absolute);
        Vector3 b = transform.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }

    // Springs the content back inside the clip.
    void RestrictWithinBounds()
    {
        UIPanel p = panel;
        if (p == null || !p.isClipping) return;
        Bounds b = bounds;
        if (b.size == Vector3.zero) return;
        Vector3 constraint = p.CalculateConstrainOffset(b.min, b.max);
        if (constraint.magnitude <= 0.001f) return;
        SpringPanel.Begin(gameObject, transform.localPosition + constraint, BackSpring);
    }

    void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    // A touch went down on (true) or came up from (false) the panel's contents.
    public void Press(bool pressed)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        mPressed = pressed;
        if (pressed)
        {
            mMomentum = Vector3.zero;
            DisableSpring();
            return;
        }
        if (panel != null && panel.isClipping) RestrictWithinBounds();
        if (onDragFinished != null) onDragFinished();
    }

    // The touch moved by delta (screen pixels): the panel follows it, and a click on the contents then depends on how far it went.
    public void Drag(Vector2 delta)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
        Vector3 offset = UICamera.ScreenDeltaToWorld(UICamera.currentTouch.pos, delta, transform.position);
        offset = transform.InverseTransformDirection(offset);
        offset.Scale(scale);
        offset = transform.TransformDirection(offset);
        mMomentum = Vector3.Lerp(mMomentum, offset, 0.5f);
        MoveAbsolute(offset);
    }

    // The momentum dies away over real time; after release the panel coasts by the part that died.
    void LateUpdate()
    {
        float now = Time.realtimeSinceStartup;
        float keep = Mathf.Exp(-CoastFade * Mathf.Clamp(now - mLastRealTime, 0f, 1f));
        mLastRealTime = now;
        Vector3 coast = mMomentum * (momentumAmount * 0.1f * (1f - keep));
        mMomentum *= keep;
        if (mPressed || coast.sqrMagnitude < 0.0001f) return;
        MoveAbsolute(coast);
        if (panel != null && panel.isClipping) RestrictWithinBounds();
    }
}

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    void Start() { Find(); }

    UIDraggablePanel Find()
    {
        for (Transform t = transform; draggablePanel == null && t != null; t = t.parent) draggablePanel = t.GetComponent<UIDraggablePanel>();
        return draggablePanel;
    }

    void OnPress(bool pressed)
    {
        if (enabled && gameObject.activeInHierarchy && Find() != null) draggablePanel.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && gameObject.activeInHierarchy && Find() != null) draggablePanel.Drag(delta);
    }
}
