/*
 * Drives the game's input components through a simulated host. Each test builds a small scene with
 * Host.Build, feeds in touches, drags, held buttons or elapsed time through Host, and then checks
 * events, messages, positions, alpha values or line points. The shared centre point is where taps
 * land on a block placed at the origin. The path-renderer tests share a builder that gives the
 * renderer a follower. Several tests end by requiring Host.Exceptions to be empty, so an error
 * raised during a frame fails them.
 */
using System.Collections;
using System.Collections.Generic;
using LANROTO.PathFinding;
using StandIn;
using UnityEngine;
using Xunit;

public class InputTests : GameTest
{
    /// <summary>
    /// With a camera built at the origin, a touch here lands on the block at the origin, while
    /// (100, 100) lands on empty space.
    /// </summary>
    static readonly Vector2 centre = new Vector2(512f, 384f);

    [Fact]
    public void ToolboxComponentsOnTheTouchedColliderRaiseTheirEventsAndMessages()
    {
        // The camera at the origin lines up the tap at centre with the unit block built below.
        PlayerLevel.MainCamera(Vector3.zero);
        GameObject button = Host.Build(() =>
        {
            GameObject go = PropScenes.Block("Button", Vector3.zero, Vector3.one);
            go.AddComponent<TBFingerDown>();
            go.AddComponent<TBFingerUp>();
            go.AddComponent<TBTap>();
            go.AddComponent<TBLongPress>();
            go.AddComponent<MessageLog>();
            return go;
        });
        // Each handler appends its own label, so one list shows which of the four events fired.
        List<string> events = new List<string>();
        button.GetComponent<TBFingerDown>().OnFingerDown += sender => events.Add("OnFingerDown");
        button.GetComponent<TBFingerUp>().OnFingerUp += sender => events.Add("OnFingerUp");
        // The finger position is part of the label, so the assertion also checks that the tap
        // point is passed through unchanged.
        button.GetComponent<TBTap>().OnTap += sender => events.Add("OnTap at " + sender.FingerPos);
        button.GetComponent<TBLongPress>().OnLongPress += sender => events.Add("OnLongPress");
        // The test expects this list to collect the names of the messages the components send,
        // checked separately from the C# events.
        List<string> received = button.GetComponent<MessageLog>().received;

        // (100, 100) misses the block, so no component may react.
        Host.Tap(new Vector2(100f, 100f));
        Assert.Empty(events);
        Host.Tap(centre);
        // The strict comparison allows no extra entries, so a long press or a second tap on this
        // short tap fails here.
        Assert.Equivalent(new[] { "OnFingerDown", "OnFingerUp", "OnTap at " + centre }, events, true);
        Assert.Equivalent(new[] { "OnFingerDown", "OnFingerUp", "OnTap" }, received, true);

        // The finger stays down with no release; 0.6 s of holding is expected to be long enough
        // for a long press.
        Host.TouchDown(0, centre);
        Host.RunSeconds(0.6f);
        Assert.Contains("OnLongPress", events);
        Assert.Contains("OnLongPress", received);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GuiFilterKeepsTouchesOnTheInGameUIFromMovingTheObjectToTheFinger(bool menusFilter)
    {
        // The camera is kept so that both filters can be given it as their GUI camera.
        Camera cam = PlayerLevel.MainCamera(Vector3.zero);
        GameObject mover = Host.Build(() =>
        {
            // The pause button sits on the InGameUI layer at (3, 3), away from the mover.
            PropScenes.Block("Pause button", new Vector3(3f, 3f, 0f), Vector3.one).layer = LayerMask.NameToLayer("InGameUI");
            new GameObject("Filter").AddComponent<FingerGesturesGUIFilter>().guiCamera = cam;
            GameObject go = new GameObject("Mover");
            // The mover starts at depth 5, and every expected position keeps that z, so only x and
            // y follow the finger.
            go.transform.position = new Vector3(0f, 0f, 5f);
            go.AddComponent<MoveToFinger>();
            return go;
        });
        // One frame runs before the menus filter is added, so the global filter has started first.
        Host.Step();
        // The menus' filter, started later, takes the global filter over.
        if (menusFilter) Host.Build(() => new GameObject("Menus filter").AddComponent<FingerGesturesGUIFilterMenus>().guiCamera = cam);
        Host.Step();

        // ScreenOf projects the button's world position to the screen point that the tap uses.
        Vector2 onButton = PlayerLevel.ScreenOf(new Vector3(3f, 3f, 0f));
        Host.Tap(onButton);
        // Only the global filter swallows the tap on the InGameUI button. Without the menus filter
        // the mover stays at (0, 0, 5). With it, the mover goes to the button's (3, 3) at its own
        // depth of 5.
        Vector3 expected = menusFilter ? new Vector3(3f, 3f, 5f) : new Vector3(0f, 0f, 5f);
        Assert.True(Vector3.Distance(expected, mover.transform.position) < 0.01f);

        // A tap away from any UI moves the mover in both cases: (-2, 1) becomes (-2, 1, 5).
        Host.Tap(PlayerLevel.ScreenOf(new Vector3(-2f, 1f, 0f)));
        Assert.True(Vector3.Distance(new Vector3(-2f, 1f, 5f), mover.transform.position) < 0.01f);
    }

    [Fact]
    public void InputButtonFollowsItsPressAndFadesItsBackground()
    {
        FlowScenes.AddUICamera();
        LANROTOInputButton button = Host.Build(() =>
        {
            GameObject go = PropScenes.Block("Jump button", Vector3.zero, Vector3.one);
            // The button is on the UI layer at the origin, where the centre touch below lands.
            go.layer = LayerMask.NameToLayer("UI");
            new GameObject("Background").AddComponent<UISprite>().transform.parent = go.transform;
            return go.AddComponent<LANROTOInputButton>();
        });
        UISprite background = button.GetComponentInChildren<UISprite>();
        // Left untouched for 0.3 s, the background settles at alpha 0.3. The third argument of
        // Assert.Equal is the number of decimal places compared.
        Host.RunSeconds(0.3f);
        Assert.Equal(0.3f, background.alpha, 3);

        Host.TouchDown(0, centre);
        // While the touch is held, the background is expected to reach full alpha within 0.3 s.
        Host.RunSeconds(0.3f);
        Assert.True(button.IsPressed);
        Assert.Equal(1f, background.alpha, 3);

        // On release, IsPressed drops and the alpha returns to 0.3 within the same 0.3 s.
        Host.TouchUp(0);
        Host.RunSeconds(0.3f);
        Assert.False(button.IsPressed);
        Assert.Equal(0.3f, background.alpha, 3);
    }

    [Fact]
    public void InputControllerReportsTheContextualButtonOrFire1AndShowsTheContext()
    {
        FlowScenes.AddUICamera();
        LANROTOInputController controller = Host.Build(() =>
        {
            GameObject go = PropScenes.Block("Contextual button", Vector3.zero, Vector3.one);
            new GameObject("Background").AddComponent<UISprite>().transform.parent = go.transform;
            LANROTOInputController c = new GameObject("Input").AddComponent<LANROTOInputController>();
            // The controller reads the contextual button through inputContext, so it is wired up
            // before the controller's first frame.
            c.inputContext = go.AddComponent<LANROTOInputContextual>();
            return c;
        });
        Host.Step();
        LANROTOInputContextual contextual = controller.inputContext;
        UISprite background = contextual.GetComponentInChildren<UISprite>();

        // The expected sprite name is the context appended to "gui_gamepad_" ("PushPull" gives
        // "gui_gamepad_PushPull"), and showing a context puts the button on the UI layer.
        controller.ShowInputContext("PushPull");
        Assert.Equal("gui_gamepad_PushPull", background.spriteName);
        Assert.Equal(LayerMask.NameToLayer("UI"), contextual.gameObject.layer);

        // A touch on the button at centre counts as a contextual press, and releasing it ends the
        // press.
        Host.TouchDown(0, centre);
        Host.Step();
        Assert.True(controller.IsContextualPressed);
        Host.TouchUp(0);
        Host.Step();
        Assert.False(controller.IsContextualPressed);
        // Holding Fire1 with no touch also reports a contextual press.
        Host.HoldButton("Fire1", true);
        Host.Step();
        Assert.True(controller.IsContextualPressed);

        // An empty context leaves the bare prefix as the sprite name and moves the button back to
        // the InGameUI layer.
        controller.ShowInputContext(string.Empty);
        Assert.Equal("gui_gamepad_", background.spriteName);
        Assert.Equal(LayerMask.NameToLayer("InGameUI"), contextual.gameObject.layer);
    }

    [Fact]
    public void InputMarkerShowsOneBurstAtTheTouchAndHidesAfterIt()
    {
        PlayerLevel.Camera(Vector3.zero);
        LANROTOInputMarker marker = Host.Build(() =>
        {
            // The marker sprite and the particle emitter are children of the object that Show
            // moves.
            LANROTOInputMarker m = new GameObject("Hand of god").AddComponent<LANROTOInputMarker>();
            m.marker = new GameObject("Marker").AddComponent<UISprite>();
            m.marker.transform.parent = m.transform;
            new GameObject("Sparks").AddComponent<ParticleEmitter>().transform.parent = m.transform;
            return m;
        });
        Host.Step();
        ParticleEmitter sparks = marker.GetComponentInChildren<ParticleEmitter>();
        // The sparks do not emit before the first Show.
        Assert.False(sparks.emit);

        // Show takes a screen point and a colour. The marker is expected at the touched world
        // point, pulled to z -1.
        marker.Show(PlayerLevel.ScreenOf(new Vector3(2f, 1f, 0f)), Color.green);
        Assert.True(Vector3.Distance(new Vector3(2f, 1f, -1f), marker.transform.position) < 0.01f);
        Assert.True(sparks.enabled && sparks.emit);
        Host.RunSeconds(0.25f);
        // 0.25 s into the burst the marker is still almost fully opaque.
        Assert.InRange(marker.marker.alpha, 0.9f, 1f);

        // A new touch part-way restarts the burst: the first one's end no longer hides it.
        marker.Show(centre, Color.red);
        // This is 0.65 s after the first Show and 0.4 s after the second, and the marker is still
        // active.
        Host.RunSeconds(0.4f);
        Assert.True(marker.gameObject.activeSelf);
        // 0.6 s after the second Show, the burst has ended: the object is inactive, the emitter is
        // off, alpha is 0 and the scale is back to one.
        Host.RunSeconds(0.2f);
        Assert.False(marker.gameObject.activeSelf);
        Assert.False(sparks.enabled || sparks.emit);
        Assert.Equal(0f, marker.marker.alpha);
        Assert.Equal(Vector3.one, marker.transform.localScale);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void InputMarkerHiddenUntilTheFirstTouchStillBursts()
    {
        PlayerLevel.Camera(Vector3.zero);
        ParticleEmitter sparks = null;
        LANROTOInputMarker marker = Host.Build(() =>
        {
            LANROTOInputMarker m = new GameObject("Hand of god").AddComponent<LANROTOInputMarker>();
            m.marker = m.gameObject.AddComponent<UISprite>();
            sparks = m.gameObject.AddComponent<ParticleEmitter>();
            // The marker is deactivated before its first frame, so Show is called on an inactive
            // object.
            m.gameObject.SetActive(false);
            return m;
        });
        Host.Step();
        // Here the sprite and the emitter sit on the marker's own object, and one frame after Show
        // the sparks must be emitting.
        marker.Show(centre, Color.green);
        Host.Step();
        Assert.True(sparks.enabled && sparks.emit);
    }

    [Fact]
    public void TurningTheRotaryInputMovesTheControlledObject()
    {
        PlayerLevel.MainCamera(Vector3.zero);
        BaseControllableObject platform = Host.Build(() =>
        {
            RotaryInput dial = PropScenes.Block("Dial", Vector3.zero, Vector3.one).AddComponent<RotaryInput>();
            BaseControllableObject p = new GameObject("Platform").AddComponent<BaseControllableObject>();
            p.controller = dial;
            // The assertions expect the platform to rise 0.01 units per degree turned: a 90°
            // quarter turn gives 90 × 0.01 = 0.9.
            p.mulitplier = 0.01f;
            return p;
        });

        // A quarter turn clockwise, from the top of the dial to its right.
        Host.Drag(centre + new Vector2(0f, 30f), centre + new Vector2(30f, 0f), 6);
        Assert.Equal(0.9f, platform.transform.position.y, 3);
        // A clockwise quarter turn is -90° about z, which eulerAngles reports in the 0–360 range
        // as 270.
        Assert.Equal(270f, platform.controller.transform.eulerAngles.z, 1);

        // Back the other way; a drag that starts off the dial turns nothing.
        Host.Drag(centre + new Vector2(30f, 0f), centre + new Vector2(0f, 30f), 6);
        // This drag starts 200 pixels from the centre, off the unit dial, so the platform must not
        // move.
        Host.Drag(centre + new Vector2(0f, 200f), centre + new Vector2(200f, 0f), 6);
        // The reverse drag undid the 0.9 rise, and the off-dial drag left the height at 0.
        Assert.Equal(0f, platform.transform.position.y, 3);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PTweenMovesARigidbodyAlongItsEaseAndSendsItsMessages()
    {
        GameObject box = Host.Build(() =>
        {
            GameObject go = new GameObject("Crate");
            // With gravity off, only the tween's motion moves the crate.
            go.AddComponent<Rigidbody>().useGravity = false;
            go.AddComponent<MessageLog>();
            return go;
        });
        Hashtable args = new Hashtable();
        // The Hashtable keys name the tween's options: target position, duration in seconds, ease,
        // and the messages sent on each update and at the end.
        args["position"] = new Vector3(10f, 0f, 0f);
        args["duration"] = 1f;
        args["easeType"] = pTween.EaseType.Linear;
        args["onUpdate"] = "OnTweenUpdate";
        args["onComplete"] = "OnTweenComplete";
        pTween.MoveTo(box, args);
        List<string> received = box.GetComponent<MessageLog>().received;

        Host.RunSeconds(0.5f);
        // The velocity chases the eased point, within one fixed step's movement.
        Assert.InRange(box.transform.position.x, 4f, 6f);
        Assert.Contains("OnTweenUpdate", received);
        Assert.DoesNotContain("OnTweenComplete", received);

        // After 1.1 s in total, the one-second tween has finished and the crate sits exactly on
        // its target.
        Host.RunSeconds(0.6f);
        Assert.Equal(new Vector3(10f, 0f, 0f), box.transform.position);
        Assert.Equal("OnTweenComplete", received[received.Count - 1]);
        // The completion message is sent once and is the last message received.
        Assert.Single(received.FindAll(m => m == "OnTweenComplete"));
    }

    [Fact]
    public void PTweenWithNoEaseOrRigidbodyStaysAtItsEndPastADestroyedObjectsTween()
    {
        // This crate has no Rigidbody, and its arguments give no easeType, so the tween runs on
        // its defaults.
        GameObject crate = Host.Build(() => new GameObject("Crate"));
        GameObject doomed = Host.Build(() => new GameObject("Doomed"));
        Hashtable args = new Hashtable();
        args["position"] = new Vector3(0f, 5f, 0f);
        args["duration"] = 0.5f;
        pTween.MoveTo(crate, args);
        // This overload returns the tween object, so the test can check afterwards that the tween
        // was dropped.
        pTweenObject doomedTween = pTween.MoveTo(doomed, new Vector3(3f, 0f, 0f), 1f, pTween.EaseType.Linear);
        Host.RunSeconds(0.2f);
        // The tweened object is destroyed while its one-second tween is running; within 0.1 s its
        // tween must be gone from currentTweens.
        Object.Destroy(doomed);
        Host.RunSeconds(0.1f);
        Assert.DoesNotContain(doomedTween, pTween.currentTweens);
        // Running well past both end times must raise no exception and leave the crate at y 5,
        // compared to 2 decimal places.
        Host.RunSeconds(1.4f);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(5f, crate.transform.position.y, 2);
    }

    /// <summary>
    /// Builds a renderer whose follower is a separate transform and runs one frame so the renderer
    /// has started. The tests expect a LineRenderer on the same object afterwards.
    /// </summary>
    static PathRenderer FollowedPathRenderer()
    {
        PathRenderer renderer = Host.Build(() =>
        {
            PathRenderer r = new GameObject("Path renderer").AddComponent<PathRenderer>();
            r.follower = new GameObject("Player").transform;
            return r;
        });
        Host.Step();
        return renderer;
    }

    [Fact]
    public void PathRendererDrawsTheSketchAndErasesItBehindTheFollower()
    {
        PathRenderer renderer = FollowedPathRenderer();
        LineRenderer line = renderer.GetComponent<LineRenderer>();

        renderer.BeginDraw(Vector3.zero, null);
        // Four valid points after the start at the origin give five line points, from x 0 to x 4.
        for (int x = 1; x <= 4; x++) renderer.UpdatePath(new Vector3(x, 0f, 0f), null, true);
        Host.Step();
        Assert.Equal(new[] { Vector3.zero, new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(3f, 0f, 0f), new Vector3(4f, 0f, 0f) }, line.WorldPositions);

        renderer.EndDraw(new Vector3(4f, 0f, 0f), null);
        // Once the drawing has ended, moving the follower 0.5 along x keeps all five points but
        // pulls the first one forward to x 0.4.
        renderer.follower.position += new Vector3(0.5f, 0f, 0f);
        Host.Step();
        Assert.Equal(5, line.WorldPositions.Length);
        Assert.Equal(0.4f, line.WorldPositions[0].x, 3);
        // Twelve more steps of 0.5 take the follower to x 6.5, past the last point at x 4, so the
        // whole line is erased.
        for (int i = 0; i < 12; i++)
        {
            renderer.follower.position += new Vector3(0.5f, 0f, 0f);
            Host.Step();
        }
        Assert.Empty(line.WorldPositions);
    }

    [Fact]
    public void PathRendererCutsTheLineWhereTheSketchTurnedInvalid()
    {
        PathRenderer renderer = FollowedPathRenderer();
        renderer.BeginDraw(Vector3.zero, null);
        renderer.UpdatePath(new Vector3(1f, 0f, 0f), null, true);
        renderer.UpdatePath(new Vector3(2f, 0f, 0f), null, true);
        // The points at x 3 and x 4 are marked invalid, so the line keeps only the three points at
        // x 0, 1 and 2.
        renderer.UpdatePath(new Vector3(3f, 0f, 0f), null, false);
        renderer.UpdatePath(new Vector3(4f, 0f, 0f), null, false);
        renderer.EndDraw(new Vector3(4f, 0f, 0f), null);
        Host.Step();
        Assert.Equal(3, renderer.GetComponent<LineRenderer>().WorldPositions.Length);
    }

    [Fact]
    public void PathRendererOldRedrawsARegisteredPathAsItChangesAndErasesItWhenRemoved()
    {
        PathRendererOLD renderer = Host.Build(() => new GameObject("Paths").AddComponent<PathRendererOLD>());
        JumpNode jump = new JumpNode();
        jump.trajectory = new List<Vector3> { new Vector3(1f, 1f, 0f), new Vector3(2f, 1.5f, 0f), new Vector3(3f, 1f, 0f) };
        // The line has one point per ground node and one per trajectory point: 1 + 3 + 1 = 5.
        Path path = new Path(new List<Node> { Ground(0f), jump, Ground(4f) });
        PathRenderInfo info = new PathRenderInfo();
        // The offset is added to every point, which is why the expected points have z -1.
        info.offset = new Vector3(0f, 0f, -1f);
        info.path = path;

        renderer.AddPath("player", info);
        LineRenderer line = renderer.transform.Find("Path Render").GetComponent<LineRenderer>();
        Assert.Equal(5, line.WorldPositions.Length);
        // Index 2 is the middle trajectory point (2, 1.5) shifted by the offset.
        Assert.Equal(new Vector3(2f, 1.5f, -1f), line.WorldPositions[2]);

        // Incrementing the path drops the first ground node, so the line redraws with four points
        // that start at the trajectory's first point.
        path.Increment();
        Assert.Equal(4, line.WorldPositions.Length);
        Assert.Equal(new Vector3(1f, 1f, -1f), line.WorldPositions[0]);

        // Removing the path destroys the "Path Render" child, and the renderer no longer reports
        // the path.
        renderer.RemovePath(info);
        Assert.Equal(0, renderer.transform.childCount);
        Assert.False(renderer.IsRenderingPath(path));
    }

    /// <summary>
    /// A ground node at height 0 and the given x.
    /// </summary>
    static GroundNode Ground(float x)
    {
        GroundNode node = new GroundNode();
        node.position3 = new Vector3(x, 0f, 0f);
        return node;
    }

    [Fact]
    public void ContainsPointTellsPointsInsideAColliderFromPointsOutside()
    {
        // The block is 2 units wide at the origin, so it spans -1 to 1 on each axis; (3, 0, 0)
        // lies outside it.
        BoxCollider box = Host.Build(() => PropScenes.Block("Area", Vector3.zero, new Vector3(2f, 2f, 2f)).GetComponent<BoxCollider>());
        Assert.True(box.ContainsPoint(new Vector3(0.5f, -0.5f, 0f)));
        Assert.True(box.ContainsPoint(Vector3.zero));
        Assert.False(box.ContainsPoint(new Vector3(3f, 0f, 0f)));
    }

    [Fact]
    public void IsTouchTargetIsTheNearestHitUnlessItsLayerMaskSeesPastTheBlocker()
    {
        Camera cam = PlayerLevel.MainCamera(Vector3.zero);
        GameObject selector = Host.Build(() =>
        {
            // The first assertion shows that this block, at z -1, is hit before the selector at
            // the origin.
            PropScenes.Block("Foreground", new Vector3(0f, 0f, -1f), Vector3.one);
            GameObject go = PropScenes.Block("Selector", Vector3.zero, Vector3.one);
            go.layer = LayerMask.NameToLayer("Selector");
            return go;
        });
        Assert.False(selector.IsTouchTarget(centre, cam));
        // A mask with only the Selector layer, over a range of 100, lets the ray pass the
        // foreground block and report the selector.
        Assert.True(selector.IsTouchTarget(centre, cam, 100f, 1 << LayerMask.NameToLayer("Selector")));
        // Even with the mask, a point that misses the block is not a target.
        Assert.False(selector.IsTouchTarget(new Vector2(100f, 100f), cam, 100f, 1 << LayerMask.NameToLayer("Selector")));
    }

    [Fact]
    public void FindSelectorAndColliderBoundsReadTheObjectsChildren()
    {
        GameObject lever = Host.Build(() =>
        {
            GameObject go = new GameObject("Lever");
            // The handle is at x -1 and the selector at (2, 1), both children, so the union of
            // their unit boxes runs from (-1.5, -0.5, -0.5) to (2.5, 1.5, 0.5).
            PropScenes.Block("Handle", new Vector3(-1f, 0f, 0f), Vector3.one).transform.parent = go.transform;
            GameObject selector = PropScenes.Block("Selector", new Vector3(2f, 1f, 0f), Vector3.one);
            selector.tag = "Selector";
            selector.transform.parent = go.transform;
            // This second tagged block is not a child of the lever, so it must affect neither the
            // selector lookup nor the bounds.
            PropScenes.Block("Other selector", new Vector3(9f, 0f, 0f), Vector3.one).tag = "Selector";
            return go;
        });
        Assert.Equal("Selector", lever.FindSelector().name);
        Bounds bounds = lever.GetColliderBounds();
        Assert.Equal(new Vector3(-1.5f, -0.5f, -0.5f), bounds.min);
        Assert.Equal(new Vector3(2.5f, 1.5f, 0.5f), bounds.max);
    }

    [Fact]
    public void QuicksortOrdersHitsByDistanceFromTheOrigin()
    {
        Host.Build(() =>
        {
            // Box n sits at x = 2n, so sorting by distance from the origin gives Box 1 (x 2) up to
            // Box 5 (x 10).
            foreach (int x in new[] { 4, 1, 5, 3, 2 }) PropScenes.Block("Box " + x, new Vector3(x * 2f, 0f, 0f), Vector3.one);
        });
        List<RaycastHit> hits = new List<RaycastHit>(Physics.RaycastAll(new Ray(Vector3.zero, Vector3.right)));
        // The hits are reversed before sorting, so the sort works on a reordered list.
        hits.Reverse();
        List<RaycastHit> sorted = RaycastUtilities.QuicksortHitsByDistance(hits, Vector3.zero);
        Assert.Equal(new[] { "Box 1", "Box 2", "Box 3", "Box 4", "Box 5" }, sorted.ConvertAll(h => h.collider.name));
    }

    [Fact]
    public void GetTouchBeganIsTrueOnlyForOneNewFingerAmongTheGivenCount()
    {
        Host.TouchDown(0, centre);
        Host.Step();
        // In the frame a single finger goes down, a count of 1 reports a new touch; one frame
        // later it does not.
        Assert.True(LANROTO.Input.GetTouchBegan(1));
        Host.Step();
        Assert.False(LANROTO.Input.GetTouchBegan(1));
        Host.TouchDown(1, centre);
        Host.Step();
        // With a second finger down, a count of 1 is false and a count of 2 is true.
        Assert.False(LANROTO.Input.GetTouchBegan(1));
        Assert.True(LANROTO.Input.GetTouchBegan(2));
        Host.TouchUp(0);
        Host.TouchUp(1);
        Host.Step();
        Host.TouchDown(0, centre);
        Host.TouchDown(1, centre);
        Host.Step();
        // Two fingers that both begin in the same frame do not count as a begun touch for a count
        // of 2.
        Assert.False(LANROTO.Input.GetTouchBegan(2));
    }

    [Fact]
    public void DisableOnAwakeDeactivatesItsObject()
    {
        GameObject go = Host.Build(() =>
        {
            GameObject g = new GameObject("Hidden");
            g.AddComponent<DisableOnAwake>();
            return g;
        });
        Host.Step();
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void GetPointAngleLabelsTheFingersAngleFromTheVertical()
    {
        Host.Build(() => new GameObject("Angle").AddComponent<GetPointAngle>());
        Host.TouchDown(0, new Vector2(100f, 100f));
        Host.Step();
        Assert.Single(GUI.labels);
        // The finger at (100, 100) lies on the diagonal, and the one label is expected to start
        // with 45 and two spaces.
        Assert.StartsWith("45  ", GUI.labels[0]);
    }
}
