/*
 * Builds small prop scenes under a stepped host and checks, by position, state, material and time,
 * how doors, respawn points, pressure plates and what they drive, conveyors, stompers, forces,
 * destructibles, decorations, blinkers, parallax, moving platforms with their path nodes, an
 * elevator, a fan and springs behave. Each test creates objects inside Host.Build, then advances
 * time with RunSeconds, Step or RunUntil and asserts. RunUntil is asserted true, so hitting its
 * limit fails the test. Near compares vectors by distance, and many tests end by requiring
 * Host.Exceptions to be empty.
 */
using System.Collections.Generic;
using LANROTO.PathFinding;
using StandIn;
using UnityEngine;
using Xunit;

public class PropTests : GameTest
{
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        // Passes when the points are closer than the tolerance, which is 0.01 by default, and
        // reports both vectors on failure.
        Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", was " + actual);
    }

    [Fact]
    public void DoorOpensThenClosesAfterItsIdleTime()
    {
        DoorProp prop = Host.Build(() =>
        {
            GameObject go = new GameObject("Door");
            Transform door = new GameObject("Leaf").transform;
            door.parent = go.transform;
            DoorProp d = go.AddComponent<DoorProp>();
            d.door = door;
            return d;
        });
        // The door must be open at 85 degrees by 0.6 s, still open at 0.9 s and shut again by 1.7
        // s, which brackets its opening and its idle hold.
        Host.RunSeconds(0.6f);
        Assert.Equal(85f, prop.door.localEulerAngles.y, 1);
        Host.RunSeconds(0.3f);
        Assert.Equal(85f, prop.door.localEulerAngles.y, 1);
        Host.RunSeconds(0.8f);
        Assert.Equal(0f, prop.door.localEulerAngles.y, 1);
    }

    [Fact]
    public void PropFallingIntoDeathTriggerReappearsAtItsSpawnPoint()
    {
        GameObject box = null;
        PropSpawnPoint spawn = null;
        Host.Build(() =>
        {
            // The trigger gets an empty tag list, and the box is still expected to be taken by it.
            PropScenes.Block("Pit", new Vector3(0f, -5f, 0f), new Vector3(4f, 1f, 4f), true).AddComponent<DeathTrigger>().tags = new string[0];

            spawn = new GameObject("Spawn").AddComponent<PropSpawnPoint>();
            spawn.transform.position = new Vector3(0f, 3f, 0f);
            spawn.startingItems = new GameObject[0];
            spawn.spawnInterval = 4f;

            box = PropScenes.Box(Vector3.zero);
            box.AddComponent<RespawnOnDeathTrigger>().spawnPoint = spawn;
        });
        // The box is deactivated rather than destroyed and stays inactive for at least another
        // second. It returns only after more than 4 s of level time, matching spawnInterval, and
        // exactly at the spawn point.
        Assert.True(Host.RunUntil(() => !box.activeSelf, 3f));
        Host.RunSeconds(1f);
        Assert.False(box.activeSelf);
        Assert.True(Host.RunUntil(() => box.activeSelf, 3f));
        Assert.True(Time.timeSinceLevelLoad > 4f);
        Assert.Equal(new Vector3(0f, 3f, 0f), box.transform.position);
    }

    [Fact]
    public void PlatesPressedMoveTheSteppedMoverAndEnableThePlatformUntilReleased()
    {
        PressurePlate a = null, b = null;
        SteppedMover mover = null;
        MovingPlatform platform = null;
        Host.Build(() =>
        {
            TileLevel.Build(".");
            // Plate a starts under a box and plate b is free. The asserts show the mover's step
            // index following the number of pressed plates, and the platform is enabled only while
            // both plates are pressed.
            a = PropScenes.Plate(new Vector3(0f, 0f, 0f), 1f);
            b = PropScenes.Plate(new Vector3(5f, 0f, 0f), 1f);
            mover = new GameObject("Mover").AddComponent<SteppedMover>();
            mover.switches = new List<Switch> { a, b };
            mover.steps = new List<Vector3> { new Vector3(10f, 0f, 0f), new Vector3(10f, 1f, 0f), new Vector3(10f, 2f, 0f) };
            mover.duration = 0.3f;
            GameObject p = PropScenes.Block("Platform", new Vector3(20f, 0f, 0f), new Vector3(3f, 0.5f, 1f));
            p.AddComponent<DeathCollider>();
            platform = p.AddComponent<MovingPlatform>();
            platform.nodes = PropScenes.Nodes(p.transform, -1f, 1f);
            platform.switches = new Switch[] { a, b };
        });
        GameObject box = Host.Build(() => PropScenes.Box(new Vector3(0f, 1f, 0f)));
        Host.RunSeconds(1f);
        Assert.Equal(Switch.State.One, a.state);
        Near(new Vector3(10f, 1f, 0f), mover.transform.position);
        Assert.False(platform.isEnabled);

        // With the box moved to plate b, plate a is still One after 0.5 s, so a release is held
        // for a while. With both plates counted, the mover reaches steps[2].
        box.transform.position = new Vector3(5f, 1f, 0f);
        Host.RunSeconds(0.5f);
        Assert.Equal(Switch.State.One, a.state);
        Assert.Equal(Switch.State.One, b.state);
        Near(new Vector3(10f, 2f, 0f), mover.transform.position);
        Assert.True(platform.isEnabled);

        // By 1.3 s after the box left, a has gone Zero and the mover is back on steps[1] for the
        // one plate, b, that is still pressed.
        Host.RunSeconds(0.8f);
        Assert.Equal(Switch.State.Zero, a.state);
        Near(new Vector3(10f, 1f, 0f), mover.transform.position);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ConveyorCarriesWhatIsOnItAndItsSwitchesReverseAndStopIt()
    {
        GameObject box = null;
        ConveyorBelt belt = null;
        Host.Build(() =>
        {
            GameObject b = PropScenes.Block("Belt", Vector3.zero, new Vector3(10f, 1f, 1f));
            belt = b.AddComponent<ConveyorBelt>();
            belt.textureScroller = b.AddComponent<TextureScroller>();
            b.AddComponent<MeshRenderer>();
            belt.leftMaterial = new Material { name = "Left" };
            belt.rightMaterial = new Material { name = "Right" };
            // The force volume sits just above the belt top, as wide as the belt, and is parented
            // to it.
            GameObject volume = PropScenes.Block("Force", new Vector3(0f, 0.75f, 0f), new Vector3(10f, 0.5f, 1f), true);
            volume.transform.parent = b.transform;
            belt.forceVolume = volume.AddComponent<ConstantForceVolume>();
            belt.forceVolume.ignoredObjects = new List<GameObject>();
            belt.reverseSwitch = PropScenes.Plate(new Vector3(-20f, 0f, 0f), 5f);
            belt.powerSwitch = PropScenes.Plate(new Vector3(-30f, 0f, 0f), 5f);
            box = PropScenes.Box(new Vector3(-2f, 1f, 0f));
            // A belt with no texture scroller, on the same reverse switch.
            GameObject bare = PropScenes.Block("Bare belt", new Vector3(0f, 10f, 0f), new Vector3(10f, 1f, 1f));
            // Because it shares the reverse switch, pressing that plate also reverses this belt.
            // It has no scroller, force volume or materials set, and it starts off.
            ConveyorBelt plain = bare.AddComponent<ConveyorBelt>();
            plain.reverseSwitch = belt.reverseSwitch;
            plain.startOn = false;
        });
        Host.RunSeconds(1f);
        // After 1 s the box has gone from x = -2 to -1, one unit a second to the right. The belt
        // shows its right material with the texture offset scrolled to about -0.92.
        Assert.Equal(-1f, box.transform.position.x, 1);
        Assert.Equal("Right", belt.renderer.sharedMaterial.name);
        Assert.Equal(-0.92f, belt.renderer.sharedMaterial.GetTextureOffset("_MainTex").x, 1);

        // A box on the reverse plate sends the belt left, so one more second brings the box back
        // to -2 and the left material.
        Host.Build(() => PropScenes.Box(new Vector3(-20f, 0.6f, 0f)));
        Host.RunSeconds(1f);
        Assert.Equal(-2f, box.transform.position.x, 1);
        Assert.Equal("Left", belt.renderer.sharedMaterial.name);

        // The power plate stops the belt. Two frames let the stop take effect, then the box must
        // not move for a whole second.
        Host.Build(() => PropScenes.Box(new Vector3(-30f, 0.6f, 0f)));
        Host.Step(2);
        float x = box.transform.position.x;
        Host.RunSeconds(1f);
        Assert.Equal(x, box.transform.position.x);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void StomperPausesAtEachEndAndTravelsAtItsSpeeds()
    {
        Stomper stomper = Host.Build(() =>
        {
            GameObject go = PropScenes.Block("Stomper", Vector3.zero, Vector3.one);
            go.AddComponent<Rigidbody>().isKinematic = true;
            Stomper s = go.AddComponent<Stomper>();
            s.positionA = new Vector3(0f, 5f, 0f);
            s.positionB = Vector3.zero;
            s.pauseTimePositionA = s.pauseTimePositionB = 0.5f;
            s.speedReturn = 0.5f;
            return s;
        });
        // The times are increments, so the checks fall at 0.4, 0.75, 1.2, 2.0 and 2.7 s: held at A
        // (y 5), halfway down, at B (y 0) during its pause, halfway back, and at A again. The
        // return's halfway point comes 0.8 s after the bottom check, against 0.35 s on the way
        // down, matching the lower speedReturn. The tolerance is 0.1.
        float[] times = { 0.4f, 0.35f, 0.45f, 0.8f, 0.7f };
        float[] heights = { 5f, 2.5f, 0f, 2.5f, 5f };
        for (int i = 0; i < times.Length; i++)
        {
            Host.RunSeconds(times[i]);
            Assert.Equal(heights[i], stomper.transform.position.y, 0.1f);
        }
    }

    [Fact]
    public void DirectionalForceKnocksBackWhatHitsIt()
    {
        GameObject box = null;
        Host.Build(() =>
        {
            PropScenes.Block("Bumper", Vector3.zero, Vector3.one).AddComponent<DirectionalForce>();
            box = PropScenes.Box(new Vector3(0f, 3f, 0f));
        });
        // The box dropped from y = 3 onto the bumper must reach an upward speed above 10, and half
        // a second later be above its drop height.
        Assert.True(Host.RunUntil(() => box.rigidbody.velocity.y > 10f, 2f));
        Host.RunSeconds(0.5f);
        Assert.True(box.transform.position.y > 3f, "box at " + box.transform.position);
    }

    [Fact]
    public void DirectionalForceOnABodyLandingOnStaticGroundStillNotifiesTheBounce()
    {
        int bounces = 0;
        // ActionNotification is a static event, so the handler is removed before any assertion can
        // fail and leave it counting during other tests.
        EntityData.ActionNotificationHandler count = a => { if (a == (int)EntityAction.Bounce) bounces++; };
        EntityData.ActionNotification += count;
        Host.Build(() =>
        {
            PropScenes.Block("Floor", Vector3.zero, new Vector3(10f, 1f, 1f));
            // Here the DirectionalForce is on the falling body, and the floor it lands on has no
            // such component.
            PropScenes.Box(new Vector3(0f, 2f, 0f), "Bumper").AddComponent<DirectionalForce>();
        });
        Host.RunSeconds(1f);
        EntityData.ActionNotification -= count;
        Assert.Empty(Host.Exceptions);
        Assert.True(bounces > 0);
    }

    [Fact]
    public void DeathTriggerThatMustEncapsulateTakesThePropOnlyWhenWhollyInside()
    {
        GameObject box = null;
        Host.Build(() =>
        {
            // The pit spans y -7 to -3. A box one unit high is wholly inside only when its centre
            // is at or below -3.5, the bound asserted below.
            GameObject pit = PropScenes.Block("Pit", new Vector3(0f, -5f, 0f), new Vector3(4f, 4f, 4f), true);
            DeathTrigger trigger = pit.AddComponent<DeathTrigger>();
            trigger.tags = new[] { "Prop" };
            trigger.mustEncapsulate = true;
            PropSpawnPoint spawn = new GameObject("Spawn").AddComponent<PropSpawnPoint>();
            spawn.startingItems = new GameObject[0];
            box = PropScenes.Box(Vector3.zero);
            box.tag = "Prop";
            box.AddComponent<RespawnOnDeathTrigger>().spawnPoint = spawn;
        });
        Assert.True(Host.RunUntil(() => !box.activeSelf, 3f));
        Assert.True(box.transform.position.y <= -3.5f, "taken at " + box.transform.position);
    }

    [Fact]
    public void PropDestroyedOnHitLeavesItsEffectWhereItWas()
    {
        GameObject box = null;
        Host.Build(() =>
        {
            PropScenes.Block("Floor", Vector3.zero, new Vector3(10f, 1f, 1f));
            box = PropScenes.Box(new Vector3(2f, 3f, 0f));
            box.AddComponent<DestroyOnHit>();
            // The emitter is built with Host.BuildAsset and handed to OnDestroyEffect. The test
            // then finds the scene's ParticleEmitter and follows it.
            box.AddComponent<OnDestroyEffect>().emitters = new[] { Host.BuildAsset(() => new GameObject("Sparks").AddComponent<ParticleEmitter>().gameObject) };
        });
        ParticleEmitter sparks = (ParticleEmitter)Object.FindObjectOfType(typeof(ParticleEmitter));
        // At 0.5 s the box, dropped 2 units toward the floor top, has not yet landed, so there are
        // no particles. After it is destroyed, the sparks must sit at its resting centre (2, 1)
        // and be emitting.
        Host.RunSeconds(0.5f);
        Assert.Equal(0, sparks.particleCount);
        Assert.True(Host.RunUntil(() => box == null, 2f));
        Host.RunSeconds(0.5f);
        Near(new Vector3(2f, 1f, 0f), sparks.transform.position, 0.1f);
        Assert.True(sparks.particleCount > 0);
    }

    [Fact]
    public void DestroyOnCollisionCountsHitsOutsideItsMaskUpToItsLimit()
    {
        GameObject plank = null;
        int reached = 0;
        Host.Build(() =>
        {
            // The plank rests on this layer-12 floor throughout yet survives the first box. So
            // contacts on layer 12, the mask, do not count toward maxCollisions.
            PropScenes.Block("Floor", Vector3.zero, new Vector3(10f, 1f, 1f)).layer = 12;
            plank = PropScenes.Box(new Vector3(0f, 1f, 0f), "Plank");
            plank.GetComponent<BoxCollider>().size = new Vector3(4f, 1f, 1f);
            DestroyOnCollision destroy = plank.AddComponent<DestroyOnCollision>();
            destroy.collisionLayerMask = 1 << 12;
            destroy.maxCollisions = 2;
            destroy.MaxCollisionsReached = () => reached++;
            PropScenes.Box(new Vector3(-1f, 2f, 0f));
        });
        Host.RunSeconds(0.5f);
        Assert.True(plank != null);
        // The second box makes the second counted hit: the plank is destroyed and
        // MaxCollisionsReached runs exactly once.
        Host.Build(() => PropScenes.Box(new Vector3(1f, 2.5f, 0f)));
        Host.RunSeconds(0.5f);
        Assert.True(plank == null);
        Assert.Equal(1, reached);
    }

    [Fact]
    public void DecorationBobsJittersAndKeepsItsSetRotationAndPlane()
    {
        Oscillate bob = null;
        OscillateBoss boss = null;
        OscillateAdvanced wave = null;
        Gyrator gyrator = null;
        Transform upright = null, flat = null;
        Host.Build(() =>
        {
            // Zero random time offsets make the bobbing deterministic, so it can be compared with
            // the sine formulas below.
            bob = new GameObject("Bob").AddComponent<Oscillate>();
            bob.randomTimeOffset = Vector2.zero;
            bob.amplitude = new Vector3(0f, 1f, 0f);
            boss = new GameObject("Boss").AddComponent<OscillateBoss>();
            boss.transform.position = new Vector3(0f, 3f, 0f);
            boss.randomTimeOffset = Vector2.zero;
            boss.amplitude = new Vector3(0f, 1f, 0f);
            wave = new GameObject("Wave").AddComponent<OscillateAdvanced>();
            wave.transform.position = new Vector3(5f, 0f, 0f);
            wave.subObjects = new[] { new GameObject("Leaf") };
            wave.amplitude = new Vector3(1f, 0f, 0f);
            wave.timeOffset = 0.25f;
            gyrator = new GameObject("Gyrator").AddComponent<Gyrator>();
            AutoRotate wheel = new GameObject("Wheel").AddComponent<AutoRotate>();
            wheel.speed = 90f;
            upright = new GameObject("Seat").transform;
            upright.parent = wheel.transform;
            upright.gameObject.AddComponent<FixedRotation>();
            flat = new GameObject("Flat").transform;
            flat.position = new Vector3(1f, 2f, 3f);
            flat.gameObject.AddComponent<AxisAlignZ>();
        });
        // AxisAlignZ has already moved Flat from z = 3 onto the z = 0 plane by the time Build
        // returns.
        Assert.Equal(new Vector3(1f, 2f, 0f), flat.position);
        for (int i = 0; i < 3; i++)
        {
            Host.RunSeconds(0.3f);
            float t = Time.timeSinceLevelLoad;
            // Bob and Boss swing with amplitude 1 at two cycles a second around their start
            // heights, 0 and 3. The wave's child swings one unit in x at one cycle a second around
            // x = 5, shifted by its 0.25 time offset. At t = 0.125, for example, bob is at
            // sin(π/2) = 1.
            Assert.Equal(Mathf.Sin(4f * Mathf.PI * t), bob.transform.position.y, 3);
            Assert.Equal(3f + Mathf.Sin(4f * Mathf.PI * t), boss.transform.position.y, 3);
            Assert.Equal(5f + Mathf.Sin(2f * Mathf.PI * (t + 0.25f)), wave.subObjects[0].transform.position.x, 3);
            // The gyrator's jitter must be a nonzero local offset no longer than 0.2 with no
            // negative component. The seat on the wheel turning 90 degrees a second must keep the
            // identity world rotation.
            Vector3 jitter = gyrator.transform.localPosition;
            Assert.True(jitter != Vector3.zero && jitter.magnitude <= 0.2f && jitter.x >= 0f && jitter.y >= 0f && jitter.z >= 0f);
            Assert.True(Quaternion.Angle(Quaternion.identity, upright.rotation) < 0.01f);
        }
    }

    [Fact]
    public void BlinkersFadeAndSwapMaterialsOnTheirTimes()
    {
        Renderer faded = null, eye = null;
        MaterialBlinkController blink = null;
        Host.Build(() =>
        {
            GameObject ghost = new GameObject("Ghost");
            ghost.AddComponent<BlinkChildren>();
            faded = new GameObject("Body").AddComponent<MeshRenderer>();
            faded.transform.parent = ghost.transform;
            blink = new GameObject("Eye").AddComponent<MaterialBlinkController>();
            eye = blink.gameObject.AddComponent<MeshRenderer>();
            blink.root = blink.transform;
            blink.mainMaterial = eye.sharedMaterial;
            blink.blinkMaterial = new Material { name = "Closed" };
            blink.blinkDelayMin = blink.blinkDelayMax = 0.5f;
        });
        // The body under BlinkChildren is mid-fade at 0.1 s and fully transparent by 0.3 s. With
        // both delays at 0.5, the eye closes between 0.3 and 0.6 s and opens again by 0.9 s, while
        // the body is back to full alpha at 0.6 s. Assert.Same compares the material instances
        // themselves.
        Host.RunSeconds(0.1f);
        Assert.InRange(faded.sharedMaterial.color.a, 0.2f, 0.8f);
        Host.RunSeconds(0.2f);
        Assert.Equal(0f, faded.sharedMaterial.color.a, 2);
        Assert.Same(blink.mainMaterial, eye.sharedMaterial);
        Host.RunSeconds(0.3f);
        Assert.Same(blink.blinkMaterial, eye.sharedMaterial);
        Assert.Equal(1f, faded.sharedMaterial.color.a, 2);
        Host.RunSeconds(0.3f);
        Assert.Same(blink.mainMaterial, eye.sharedMaterial);
    }

    [Fact]
    public void ParallaxScrollsTheBackgroundAgainstThePlayer()
    {
        Transform player = null;
        Renderer background = null;
        Host.Build(() =>
        {
            player = new GameObject("Player").AddComponent<PlayerData>().transform;
            background = new GameObject("Sky").AddComponent<MeshRenderer>();
            background.transform.position = new Vector3(0f, 0f, 500f);
            background.gameObject.AddComponent<ParallaxController>().speed = 2f;
        });
        // The first frame runs before the player moves. The offset then reads as the player's
        // position negated, so (3, 1) gives (-3, -1).
        Host.Step();
        player.position = new Vector3(3f, 1f, 0f);
        Host.Step();
        Assert.Equal(new Vector2(-3f, -1f), background.sharedMaterial.GetTextureOffset("_MainTex"));
        player.position = new Vector3(4f, 1f, 0f);
        Host.Step();
        // Moving one unit in x moves the x offset by one, to -4, while the test expects the y
        // offset to read 0.
        Assert.Equal(new Vector2(-4f, 0f), background.sharedMaterial.GetTextureOffset("_MainTex"));
    }

    [Fact]
    public void PlatformSupportCarriesACrateOnASwitchedPlatform()
    {
        GameObject crate = null;
        Host.Build(() =>
        {
            PressurePlate plate = PropScenes.Plate(new Vector3(-10f, 0f, 0f), 5f);
            SteppedMover mover = PropScenes.Block("Lift", Vector3.zero, new Vector3(4f, 0.5f, 1f)).AddComponent<SteppedMover>();
            mover.switches = new List<Switch> { plate };
            mover.steps = new List<Vector3> { Vector3.zero, new Vector3(3f, 0f, 0f) };
            // The lift moves linearly from x = 0 to 3 while the plate is pressed. The crate at y
            // 0.75 rests on the half-unit-thick lift, whose top is at 0.25.
            mover.easeType = EaseType.Linear;
            crate = PropScenes.Box(new Vector3(0f, 0.75f, 0f), "Crate");
            crate.AddComponent<PlatformSupport>();
        });
        Host.RunSeconds(0.2f);
        // The plate is pressed at 0.2 s, and 1.2 s later the crate must be at x = 3 with its
        // height unchanged, carried along by the lift.
        Host.Build(() => PropScenes.Box(new Vector3(-10f, 0.6f, 0f)));
        Host.RunSeconds(1.2f);
        Near(new Vector3(3f, 0.75f, 0f), crate.transform.position);
    }

    [Fact]
    public void TapOnTheMovingPlatformMovesItBetweenItsPointsCrushingWhatItMeetsWithItsNodesFollowing()
    {
        MovingPlatform platform = null;
        NodeGraphData graph = null;
        GameObject roach = null;
        Host.Build(() =>
        {
            graph = TileLevel.Build("################");
            PlayerLevel.Camera(new Vector3(8f, 3f, 0f));
            // The platform starts at y = 5 with ground nodes one unit left and right of it. It
            // moves to positionB at y = 1.5 over 1 s, with a cockroach resting at x = 8 under that
            // path.
            GameObject p = PropScenes.Lift("Platform", new Vector3(8f, 5f, 0f), new Vector3(3f, 1f, 1f));
            p.AddComponent<DeathCollider>();
            platform = p.AddComponent<MovingPlatform>();
            platform.nodes = PropScenes.Nodes(p.transform, -1f, 1f);
            platform.switches = new Switch[0];
            platform.isEnabled = true;
            platform.positionB = new Vector3(8f, 1.5f, 0f);
            platform.moveDuration = 1f;
            roach = PropScenes.Cockroach(new Vector3(8f, 1.25f, 0f));
        });
        Host.RunSeconds(0.5f);
        ParticleEmitter puff = (ParticleEmitter)Object.FindObjectOfType(typeof(ParticleEmitter));
        // The crush effect must not be emitting before the platform moves.
        Assert.False(puff.emit);

        PlayerLevel.TapAt(new Vector3(8f, 5f, 0f));
        Host.RunSeconds(0.5f);
        Assert.True(platform.isMoving);
        // Halfway through the move, the query with its third argument true finds no node near (7,
        // 4), on the platform's path.
        Assert.Null(graph.nodeGraph.FindNearestNode(new Vector3(7f, 4f, 0f), Node.Type.Ground, true));
        Assert.True(Host.RunUntil(() => !platform.isMoving, 1f));
        // Arriving at B crushes the roach, and the puff emits at its spot. A frame later the left
        // node sits at (7, 2): one unit left, on the platform's top at 1.5 + 0.5.
        Assert.True(roach == null);
        Assert.True(puff.emit);
        Near(new Vector3(8f, 1.25f, 0f), puff.transform.position, 0.1f);
        Near(new Vector3(8f, 1.5f, 0f), platform.transform.position);
        Host.Step();
        Near(new Vector3(7f, 2f, 0f), graph.nodeGraph.FindNearestNode(new Vector3(7f, 2f, 0f), Node.Type.Ground).position3);

        // Tapping the platform again sends it back to y = 5, and the right node follows to (9,
        // 5.5).
        PlayerLevel.TapAt(new Vector3(8f, 1.5f, 0f));
        Host.RunSeconds(1.2f);
        Near(new Vector3(8f, 5f, 0f), platform.transform.position);
        Near(new Vector3(9f, 5.5f, 0f), graph.nodeGraph.FindNearestNode(new Vector3(9f, 5.5f, 0f), Node.Type.Ground).position3);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(false)]  // no node graph in the scene
    [InlineData(true)]   // a node graph, and a platform with no nodes
    public void PlatformAndBoxWorkWithoutNodesInAGraph(bool graph)
    {
        MovingPlatform platform = null;
        Host.Build(() =>
        {
            // With graph false, no node graph is built and the platform keeps its two nodes. With
            // true, a graph exists and this platform, plus a dynamic platform and a spring
            // platform, get empty node arrays. In both cases a tap must still move the platform to
            // B without an exception.
            if (graph) TileLevel.Build(".");
            PlayerLevel.Camera(new Vector3(8f, 3f, 0f));
            GameObject p = PropScenes.Lift("Platform", new Vector3(8f, 5f, 0f), new Vector3(3f, 1f, 1f));
            p.AddComponent<DeathCollider>();
            platform = p.AddComponent<MovingPlatform>();
            platform.nodes = graph ? new Transform[0] : PropScenes.Nodes(p.transform, -1f, 1f);
            platform.switches = new Switch[0];
            platform.isEnabled = true;
            platform.positionB = new Vector3(8f, 1.5f, 0f);
            platform.moveDuration = 1f;
            GameObject box = PropScenes.Box(new Vector3(3f, 0f, 0f));
            box.AddComponent<PushPullObject>().nodes = PropScenes.Nodes(box.transform, 0f);
            if (graph) PropScenes.Lift("Other", new Vector3(12f, 5f, 0f), Vector3.one).AddComponent<DynamicPlatform>().nodes = new Transform[0];
            if (graph) PropScenes.Lift("Spring", new Vector3(14f, 5f, 0f), Vector3.one).AddComponent<BoxSpringPlatform>().nodes = new Transform[0];
        });
        PlayerLevel.TapAt(new Vector3(8f, 5f, 0f));
        Host.RunSeconds(1.5f);
        Near(new Vector3(8f, 1.5f, 0f), platform.transform.position);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TapOnTheElevatorRidesThePlayerUpAndDownAndTellsHimWhenTheRideIsOver()
    {
        PlayerController player = PlayerLevel.Build(
            "................",
            "................",
            "................",
            "..........######",
            "................",
            "................",
            "........P.......",
            "#######...######");
        Elevator lift = Host.Build(() =>
        {
            // The elevator fills the three-wide gap in columns 7 to 9 at y 0.5, and endY 4.5
            // brings its top level with the ledge in columns 10 to 15, whose top is y = 5.
            GameObject go = PropScenes.Lift("Elevator", new Vector3(8.5f, 0.5f, 0f), new Vector3(3f, 1f, 1f));
            Elevator e = go.AddComponent<Elevator>();
            e.nodes = PropScenes.Nodes(go.transform, -1f, 0f, 1f);
            e.endY = 4.5f;
            e.isEnabled = true;
            return e;
        });
        PlayerData data = player.GetComponent<PlayerData>();
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 3f));
        // Each ride starts where the last one ended. Rides 0 and 2 go up to the elevator top at
        // 4.5 + 0.5 = 5, and ride 1 comes down to 0.5 + 0.5 = 1. After each ride the player must
        // be Idle with no moving platform set.
        for (int ride = 0; ride < 3; ride++)
        {
            PlayerLevel.TapAt(lift.transform.position);
            Host.RunSeconds(1f);
            Assert.InRange(player.transform.position.y, 2f, 4f);
            Host.RunSeconds(1.5f);
            Assert.Equal(ride % 2 == 0 ? 5f : 1f, player.transform.position.y, 1);
            Assert.Equal(PlayerState.Idle, player.State());
            Assert.Null(data.movingPlatform);
        }

        // The last ride leaves him at the top, so the tap at x 13.5 on the ledge is a short run
        // off the elevator.
        PlayerLevel.TapAt(new Vector3(13.5f, 5.5f, 0f));
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Run, 0.5f));
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 3f));
        Assert.InRange(player.transform.position.x, 13f, 14.5f);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TapOnTheFansButtonPushesTheBodiesInItsWind()
    {
        GameObject inWind = null, outside = null;
        Host.Build(() =>
        {
            TileLevel.Build("................", "################");
            PlayerLevel.Camera(new Vector3(8f, 3f, 0f));
            // The tap below hits the point passed as the fan's second argument. The box at x = 4
            // in the wind must rise above 4 within 0.5 s, while the box at x = 12 stays on the
            // floor at 1.5.
            PropScenes.Fan(new Vector3(4f, 1f, 0f), new Vector3(1f, 1.5f, 0f), 400f);
            inWind = PropScenes.Box(new Vector3(4f, 1.5f, 0f));
            outside = PropScenes.Box(new Vector3(12f, 1.5f, 0f));
        });
        Host.RunSeconds(0.5f);
        PlayerLevel.TapAt(new Vector3(1f, 1.5f, 0f));
        Host.RunSeconds(0.5f);
        Assert.True(inWind.transform.position.y > 4f, "box at " + inWind.transform.position);
        Assert.Equal(1.5f, outside.transform.position.y, 2);
    }

    [Fact]
    public void TapLaunchesThePlayerStandingOnTheBoxSpring()
    {
        PlayerController player = PlayerLevel.Build(
            "................",
            "................",
            "................",
            "........P.......",
            "................",
            "################");
        // The spring fills the tile under the player at y 1.5, so he stands on its top at y = 2.
        // Extra drag is set on his body.
        Host.Build(() => PropScenes.Block("Spring", new Vector3(8.5f, 1.5f, 0f), Vector3.one).AddComponent<BoxSpring>().force = 0.5f);
        player.rigidbody.drag = 1f;
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 3f));
        // A tap above him must launch him past 4.5 within a second, in Fall, and he must land back
        // at y = 2.
        PlayerLevel.TapAt(new Vector3(8.5f, 9f, 0f));
        Assert.True(Host.RunUntil(() => player.transform.position.y > 4.5f, 1f));
        Assert.Equal(PlayerState.Fall, player.State());
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 3f));
        Assert.Equal(2f, player.transform.position.y, 2);
    }
}
