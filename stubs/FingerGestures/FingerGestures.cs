// FingerGestures replacement: FingerGestures, turning the frame's Input touches into finger and gesture events.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The component is its own driver: one hidden, DontDestroyOnLoad instance is created as soon as a
// handler subscribes, the filter is set, Touches is read or a toolbox component is enabled, and it
// reads Input.touches every Update.
public class FingerGestures : MonoBehaviour
{
    public enum SwipeDirection { None = 0, Right = 1, Left = 2, Up = 4, Down = 8 }

    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
    public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerStationaryEventHandler(int fingerIndex, Vector2 fingerPos, float elapsedTime);
    public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerSwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity);
    public delegate void TapEventHandler(Vector2 fingerPos);
    public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);
    public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
    public delegate void DragEndEventHandler(Vector2 fingerPos);
    public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

    // Thresholds, in pixels and seconds.
    public const float MoveTolerance = 10f;       // farther than this from the start: a move, not a tap or press
    public const float TapMaxDuration = 0.25f;
    public const float LongPressDuration = 0.5f;
    public const float SwipeMinDistance = 40f;
    public const float SwipeMaxDuration = 0.5f;
    const float SwipeMaxSlope = 0.577f;           // within 30 degrees of an axis
    const float SwipeMinStraightness = 0.8f;      // net distance over path length

    public class Finger
    {
        public int Index { get; internal set; }
        public Vector2 Position { get; internal set; }
        public Vector2 StartPosition { get; internal set; }
        internal Vector2 pairStart;
        internal float startTime, stationarySince, pathLength;
        internal bool ignored, moved, longPressed, seen;
    }

    static FingerDownEventHandler fingerDown;
    static FingerUpEventHandler fingerUp;
    static FingerMoveEventHandler fingerMove;
    static FingerStationaryEventHandler fingerStationary;
    static FingerTapEventHandler fingerTap;
    static FingerSwipeEventHandler fingerSwipe;
    static TapEventHandler tap;
    static DragBeginEventHandler dragBegin, twoFingerDragBegin;
    static DragMoveEventHandler dragMove, twoFingerDragMove;
    static DragEndEventHandler dragEnd;
    static GlobalTouchFilterDelegate touchFilter;

    public static event FingerDownEventHandler OnFingerDown { add { Ensure(); fingerDown += value; } remove { fingerDown -= value; } }
    public static event FingerUpEventHandler OnFingerUp { add { Ensure(); fingerUp += value; } remove { fingerUp -= value; } }
    public static event FingerMoveEventHandler OnFingerMove { add { Ensure(); fingerMove += value; } remove { fingerMove -= value; } }
    public static event FingerStationaryEventHandler OnFingerStationary { add { Ensure(); fingerStationary += value; } remove { fingerStationary -= value; } }
    public static event FingerTapEventHandler OnFingerTap { add { Ensure(); fingerTap += value; } remove { fingerTap -= value; } }
    public static event FingerSwipeEventHandler OnFingerSwipe { add { Ensure(); fingerSwipe += value; } remove { fingerSwipe -= value; } }
    public static event TapEventHandler OnTap { add { Ensure(); tap += value; } remove { tap -= value; } }
    public static event DragBeginEventHandler OnDragBegin { add { Ensure(); dragBegin += value; } remove { dragBegin -= value; } }
    public static event DragMoveEventHandler OnDragMove { add { Ensure(); dragMove += value; } remove { dragMove -= value; } }
    public static event DragEndEventHandler OnDragEnd { add { Ensure(); dragEnd += value; } remove { dragEnd -= value; } }
    public static event DragBeginEventHandler OnTwoFingerDragBegin { add { Ensure(); twoFingerDragBegin += value; } remove { twoFingerDragBegin -= value; } }
    public static event DragMoveEventHandler OnTwoFingerDragMove { add { Ensure(); twoFingerDragMove += value; } remove { twoFingerDragMove -= value; } }

    // Returns false to reject a touch as it begins: that finger then raises nothing until it lifts.
    public static GlobalTouchFilterDelegate GlobalTouchFilter
    {
        get { return touchFilter; }
        set { Ensure(); touchFilter = value; }
    }

    // The accepted fingers touching the screen this frame (a finger lifting this frame is not among them).
    public static IList<Finger> Touches { get { Ensure(); return instance.touching.AsReadOnly(); } }

    // The dominant axis of dir; None when dir is shorter than minDistance.
    public static SwipeDirection GetSwipeDirection(Vector2 dir, float minDistance)
    {
        if (dir.magnitude < minDistance || dir == Vector2.zero) return SwipeDirection.None;
        if (Mathf.Abs(dir.x) >= Mathf.Abs(dir.y)) return dir.x > 0f ? SwipeDirection.Right : SwipeDirection.Left;
        return dir.y > 0f ? SwipeDirection.Up : SwipeDirection.Down;
    }

    // ---- the driver ----
    static FingerGestures instance;
    bool destroyedByGame;

    /// <summary>
    /// The library expects its component to be placed in the scene; this stub instead creates its
    /// own hidden instance the first time anything subscribes, sets the filter, reads Touches or
    /// enables a toolbox component.
    /// </summary>
    internal static void Ensure()
    {
        if (instance != null) return;
        // Destroyed without OnDestroy: the host reset the whole world, so the handlers and filter
        // of that run go with it.
        if (!ReferenceEquals(instance, null) && !instance.destroyedByGame) ClearStatics();
        GameObject go = new GameObject("FingerGestures");
        DontDestroyOnLoad(go);
        instance = go.AddComponent<FingerGestures>();
    }

    static void ClearStatics()
    {
        fingerDown = null; fingerUp = null; fingerMove = null; fingerStationary = null; fingerTap = null; fingerSwipe = null;
        tap = null; dragBegin = twoFingerDragBegin = null; dragMove = twoFingerDragMove = null; dragEnd = null;
        touchFilter = null;
    }

    readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();
    readonly List<Finger> touching = new List<Finger>();
    Finger primary;            // the finger of the one-finger gestures (OnTap, drag)
    bool primaryValid, dragging;
    Finger pairA, pairB;       // the two fingers of a two-finger drag
    Vector2 pairStart, pairPrevious;
    bool twoDragging;

    void Awake() { if (instance == null) instance = this; }
    void OnDestroy() { destroyedByGame = true; }

    void Update()
    {
        if (instance != this) return;
        float now = Time.realtimeSinceStartup;
        // Only Input.touches is read, so mouse clicks in the editor or on desktop raise no finger
        // events here, unlike the library, which can drive a finger from the mouse on those
        // platforms.
        Touch[] touches = Input.touches;
        foreach (Finger f in fingers.Values) f.seen = false;

        // Track the fingers, then list the accepted ones still down before raising anything.
        foreach (Touch t in touches)
        {
            Finger f;
            if (!fingers.TryGetValue(t.fingerId, out f))
            {
                f = new Finger { Index = t.fingerId, Position = t.position, StartPosition = t.position, startTime = now, stationarySince = now };
                // A finger already down when the driver appeared is not followed.
                f.ignored = t.phase != TouchPhase.Began || (touchFilter != null && !touchFilter(t.fingerId, t.position));
                fingers[t.fingerId] = f;
            }
            f.seen = true;
        }
        touching.Clear();
        foreach (Touch t in touches)
        {
            Finger f = fingers[t.fingerId];
            if (!f.ignored && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) touching.Add(f);
        }

        foreach (Touch t in touches)
        {
            Finger f = fingers[t.fingerId];
            if (f.ignored)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) fingers.Remove(t.fingerId);
                continue;
            }
            if (t.phase == TouchPhase.Began) Down(f);
            else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) Up(f, t.position, now, t.phase == TouchPhase.Ended);
            else Held(f, t.position, now);
        }
        // A finger gone from Input without an Ended phase is cancelled.
        foreach (Finger f in new List<Finger>(fingers.Values))
            if (!f.seen) { if (f.ignored) fingers.Remove(f.Index); else Up(f, f.Position, now, false); }

        TwoFingerDrag();
    }

    void Down(Finger f)
    {
        if (touching.Count == 1 && touching[0] == f) { primary = f; primaryValid = true; dragging = false; }
        else if (primary != null && primaryValid) { primaryValid = false; EndDrag(); }
        Each(fingerDown, h => h(f.Index, f.Position));
        TBComponent.Dispatch("RaiseFingerDown", f.Index, f.Position, null);
    }

    void Held(Finger f, Vector2 position, float now)
    {
        Vector2 last = f.Position;
        if (position != last)
        {
            f.Position = position;
            f.pathLength += (position - last).magnitude;
            f.stationarySince = now;
            bool startsMoving = !f.moved && (position - f.StartPosition).magnitude > MoveTolerance;
            if (startsMoving) f.moved = true;
            Each(fingerMove, h => h(f.Index, position));
            if (f == primary && primaryValid)
            {
                if (startsMoving) { dragging = true; Each(dragBegin, h => h(position, f.StartPosition)); }
                else if (dragging) Each(dragMove, h => h(position, position - last));
            }
        }
        else
        {
            Each(fingerStationary, h => h(f.Index, position, now - f.stationarySince));
            if (!f.moved && !f.longPressed && now - f.startTime >= LongPressDuration)
            {
                f.longPressed = true;
                TBComponent.Dispatch("RaiseLongPress", f.Index, position, null);
            }
        }
    }

    void Up(Finger f, Vector2 position, float now, bool ended)
    {
        fingers.Remove(f.Index);
        if (position != f.Position)
        {
            f.pathLength += (position - f.Position).magnitude;
            if ((position - f.StartPosition).magnitude > MoveTolerance) f.moved = true;
            f.Position = position;
        }
        float held = now - f.startTime;
        Each(fingerUp, h => h(f.Index, position, held));
        TBComponent.Dispatch("RaiseFingerUp", f.Index, position, held);
        bool isPrimary = f == primary && primaryValid;
        if (isPrimary) { EndDrag(); primary = null; }
        if (!ended) return;

        if (!f.moved && held <= TapMaxDuration)
        {
            Each(fingerTap, h => h(f.Index, position));
            TBComponent.Dispatch("RaiseTap", f.Index, position, null);
            if (isPrimary) Each(tap, h => h(position));
        }
        Vector2 move = position - f.StartPosition;
        float distance = move.magnitude;
        float major = Mathf.Max(Mathf.Abs(move.x), Mathf.Abs(move.y)), minor = Mathf.Min(Mathf.Abs(move.x), Mathf.Abs(move.y));
        if (f.moved && distance >= SwipeMinDistance && held <= SwipeMaxDuration && held > 0f
            && minor <= major * SwipeMaxSlope && distance >= f.pathLength * SwipeMinStraightness)
        {
            SwipeDirection direction = GetSwipeDirection(move, SwipeMinDistance);
            float velocity = distance / held;
            Each(fingerSwipe, h => h(f.Index, f.StartPosition, direction, velocity));
        }
    }

    void EndDrag()
    {
        if (!dragging) return;
        dragging = false;
        Vector2 position = primary.Position;
        Each(dragEnd, h => h(position));
    }

    // Two fingers down and moving the same way drag their midpoint.
    void TwoFingerDrag()
    {
        if (touching.Count != 2) { pairA = pairB = null; twoDragging = false; return; }
        Finger a = touching[0], b = touching[1];
        Vector2 mid = (a.Position + b.Position) * 0.5f;
        if (a != pairA || b != pairB)
        {
            pairA = a; pairB = b; twoDragging = false;
            a.pairStart = a.Position; b.pairStart = b.Position;
            pairStart = pairPrevious = mid;
            return;
        }
        if (!twoDragging)
        {
            Vector2 da = a.Position - a.pairStart, db = b.Position - b.pairStart;
            if ((mid - pairStart).magnitude > MoveTolerance && Vector2.Dot(da, db) > 0f)
            {
                twoDragging = true;
                Each(twoFingerDragBegin, h => h(mid, pairStart));
            }
        }
        else if (mid != pairPrevious)
        {
            Vector2 delta = mid - pairPrevious;
            Each(twoFingerDragMove, h => h(mid, delta));
        }
        pairPrevious = mid;
    }

    // Each handler is called on its own, so one that throws is reported and the rest still run.
    static void Each<T>(T handlers, Action<T> call) where T : Delegate
    {
        if (handlers == null) return;
        foreach (Delegate d in handlers.GetInvocationList())
        {
            try { call((T)d); }
            catch (Exception e) { Engine.Report(e is TargetInvocationException ? e.InnerException : e); }
        }
    }
}
