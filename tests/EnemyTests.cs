/*
 * Drives enemy behaviour in small built scenes and checks it through the states each enemy
 * reports, its positions and whether the player dies. Each test builds tiles, a camera and usually
 * a player, then creates enemies inside Host.Build and records their states with
 * EnemyScenes.States. It advances the simulation with RunUntil, RunSeconds or Step, asserting on
 * the recorded sequence. Shooters and the alien fire from pools exposed by EnemyScenes.Pool, so a
 * test can watch a projectile become active on its clip event and inactive after it hits. Every
 * test ends by asserting Host.Exceptions is empty, so an exception thrown during any frame fails
 * it.
 */
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Tile layouts are strings, one row per tile row; the last row is the floor.
/// </summary>
public class EnemyTests : FlowTest
{
    // A platform (ground nodes x 2.5..7.5 at y 2) over the floor.
    static readonly string[] Platform = {
        "..............",
        "..............",
        "..............",
        "..######......",
        "##############" };

    // The player on the floor at x 11.5 (or 10.5).
    static readonly string[] PlayerAt11 = {
        "..............",
        "..............",
        "..............",
        "...........P..",
        "##############" };
    static readonly string[] PlayerAt10 = {
        "................",
        "................",
        "................",
        "..........P.....",
        "################" };

    // A ground enemy of the kind standing at (x, y), facing right.
    static EnemyController Walker(string kind, float x, float y)
    {
        // The feet position; enemies are started facing right and given Alert as their sighting
        // state.
        Vector3 feet = new Vector3(x, y, 0f);
        EnemyPathFinder.Direction right = EnemyPathFinder.Direction.Right;
        return Host.Build<EnemyController>(() =>
        {
            // Any kind other than the three named ones builds an Octopus, which the theory's
            // fourth case relies on.
            switch (kind)
            {
                case "Cockroach": return EnemyScenes.Ground<CockroachController, CockroachAnimationController2D>(feet, right, EnemyState.Alert);
                case "Alien": return EnemyScenes.Ground<AlienController, AlienAnimationController2D>(feet, right, EnemyState.Alert);
                case "CymbalMonkey": return EnemyScenes.Ground<CymbalMonkeyController, CymbalMonkeyAnimationController2D>(feet, right, EnemyState.Alert);
                default: return EnemyScenes.Ground<OctopusController, OctopusAnimationController2D>(feet, right, EnemyState.Alert);
            }
        });
    }

    // A Cactus or an AlienStatic standing at (x, y), shooting to the left.
    static IEnemy Shooter(Type kind, float x, float y, float spineSpeed)
    {
        // Any type other than Cactus builds an AlienStatic; the cast to IEnemy gives both branches
        // of the conditional one type.
        Vector3 feet = new Vector3(x, y, 0f);
        return Host.Build(() => kind == typeof(Cactus)
            ? (IEnemy)EnemyScenes.Shooter<Cactus>(feet, Vector3.left, spineSpeed)
            : EnemyScenes.Shooter<AlienStatic>(feet, Vector3.left, spineSpeed));
    }

    [Theory]
    [InlineData("Cockroach")]
    [InlineData("Alien")]
    [InlineData("CymbalMonkey")]
    [InlineData("Octopus")]
    public void GroundEnemyIdlesWalksToTheLedgeTurnsAndWalksBack(string kind)
    {
        // The camera at (7, 2) keeps the whole platform in view.
        Host.Build(() => { TileLevel.Build(Platform); PlayerLevel.Camera(new Vector3(7f, 2f, 0f)); });
        // Starts on the platform top (y 2) at x 4.5, between the ledges at 2.5 and 7.5.
        EnemyController enemy = Walker(kind, 4.5f, 2f);
        List<EnemyState> states = EnemyScenes.States(enemy);
        List<float> stops = new List<float>();
        // Records the x of every stop, to locate where it idles.
        enemy.GetComponent<EntityData>().StateChange += state => { if (state == (int)EnemyState.Idle) stops.Add(enemy.transform.position.x); };

        Assert.True(Host.RunUntil(() => states.Count >= 6, 8f));

        // The three Idle entries fill stops[0..2]. The first is the starting stop, so stops[1] and
        // stops[2] are the two ledges.
        Assert.Equal(new[] { EnemyState.Idle, EnemyState.Walk, EnemyState.Idle, EnemyState.Turn, EnemyState.Walk, EnemyState.Idle }, states.GetRange(0, 6));
        Assert.InRange(stops[1], 7.3f, 7.9f);   // the right ledge
        Assert.InRange(stops[2], 2.1f, 2.7f);   // the left ledge, facing back
        // After turning at the right ledge it must face -x when it reaches the left one.
        Assert.True(enemy.transform.forward.x < -0.99f);
        // It never walks off: it stays on the platform top at y 2.
        Assert.Equal(2f, enemy.transform.position.y, 2);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData("Cockroach", EnemyState.Dash)]
    [InlineData("CymbalMonkey", EnemyState.Run)]
    public void GroundEnemySeesThePlayerAlertsAndDashesIntoHimAndHeDies(string kind, EnemyState dash)
    {
        // The player stands on the floor at x 11.5; the enemy starts at 2.5 facing him.
        PlayerController player = PlayerLevel.Build(PlayerAt11);
        EnemyController enemy = Walker(kind, 2.5f, 1f);
        List<EnemyState> states = EnemyScenes.States(enemy);
        float seenAt = 0f;
        // 0 stands for "not seen yet"; the enemy starts at x 2.5 and walks right, so a real
        // sighting never records 0.
        enemy.GetComponent<EntityData>().StateChange += state => { if (state == (int)EnemyState.Alert && seenAt == 0f) seenAt = enemy.transform.position.x; };

        Assert.True(Host.RunUntil(() => player.Data().IsDead, 8f));

        // The view cone stays off through the dash, which ends where it hits the player: it turns.
        Assert.Equal(new[] { EnemyState.Idle, EnemyState.Walk, EnemyState.Alert, dash, EnemyState.Turn }, states.GetRange(0, 5));
        Assert.InRange(seenAt, 6.5f, 7.5f);   // the cone reaches 4 ahead of it, to the player's capsule
        // The dash ends at the player, between x 10 and 11.5.
        Assert.InRange(enemy.transform.position.x, 10f, 11.5f);
        Assert.Equal(PlayerState.DeathForward, player.State());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MonkeySeesThePlayerWhileItTurnsAtTheLedgeAndDashesAtHimNotAway()
    {
        // The monkey patrols the platform (x 2..7); the player stands on the floor at x 12.5, out
        // of its way.
        PlayerController player = PlayerLevel.Build(
            "................",
            "................",
            "................",
            "..######....P...",
            "################");
        EnemyController monkey = Walker("CymbalMonkey", 4.5f, 2f);
        List<EnemyState> states = EnemyScenes.States(monkey);
        // Idle, Walk, Idle: it has just stopped at the right ledge.
        Assert.True(Host.RunUntil(() => states.Count == 3, 3f));   // idle at the right ledge
        PlayerLevel.TapAt(new Vector3(9.5f, 1.5f, 0f));   // he walks into its cone as it turns

        Assert.True(Host.RunUntil(() => states.Contains(EnemyState.Run), 2f));
        // Alert comes straight after Turn, with no Walk between.
        Assert.Equal(new[] { EnemyState.Idle, EnemyState.Walk, EnemyState.Idle, EnemyState.Turn, EnemyState.Alert, EnemyState.Run }, states);
        // It runs facing +x, toward the player, not the way its turn was taking it.
        Assert.True(monkey.transform.forward.x > 0.99f);
        Assert.Empty(Host.Exceptions);
    }

    // A cockroach on a fan is blown off the floor when the fan is turned on: no longer grounded.
    [Fact]
    public void GroundEnemyBlownOffTheFloorIsNoLongerGrounded()
    {
        Host.Build(() =>
        {
            TileLevel.Build("................", "################");
            PlayerLevel.Camera(new Vector3(8f, 3f, 0f));
            // The fan sits under where the roach will stand, at x 4.
            PropScenes.Fan(new Vector3(4f, 1f, 0f), new Vector3(1f, 1.5f, 0f), 400f);
        });
        EnemyController roach = Walker("Cockroach", 4f, 1f);
        Movement movement = roach.GetComponent<Movement>();
        // Before the fan acts, the roach settles and is grounded.
        Host.RunSeconds(0.5f);
        Assert.True(movement.isGrounded);

        // The tap at (1, 1.5) is the input this test uses to set the fan going; the roach must
        // then rise above y 3 within a second.
        PlayerLevel.TapAt(new Vector3(1f, 1.5f, 0f));
        Assert.True(Host.RunUntil(() => roach.transform.position.y > 3f, 1f));
        Assert.False(movement.isGrounded);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AlienAlertsThenFiresAPooledBulletFromItsAttackClipEventThatKillsThePlayer()
    {
        PlayerController player = PlayerLevel.Build(PlayerAt11);
        AlienController alien = (AlienController)Walker("Alien", 2.5f, 1f);
        List<EnemyState> states = EnemyScenes.States(alien);
        // The alien walks right until the player at 11.5 falls in its view.
        Assert.True(Host.RunUntil(() => states.Contains(EnemyState.Alert), 6f));
        // Two frames for the animation to switch to the Alert clip.
        Host.Step(2);
        Assert.Equal("Alert", alien.alienSpriteAnimation.CurrentClip.name);
        List<GameObject> pool = EnemyScenes.Pool(alien);
        // The pool holds four bullets, none used yet.
        Assert.Equal(4, pool.Count);

        // The Dash state plays the Attack clip, whose event fires the bullet.
        Assert.True(Host.RunUntil(() => states.Contains(EnemyState.Dash), 1.2f));
        Assert.Equal("Attack", alien.alienSpriteAnimation.CurrentClip.name);
        // After 0.45 s no bullet is out, and within the next 0.1 s the first is; together these
        // bracket an event 0.5 s into the clip.
        Host.RunSeconds(0.45f);
        Assert.False(pool[0].activeSelf);
        Assert.True(Host.RunUntil(() => pool[0].activeSelf, 0.1f));   // the clip's event, half-way

        // One event fires one bullet: the second stays pooled.
        Assert.False(pool[1].activeSelf);
        // The bullet spawns at the alien's position plus (0.7, 0.3).
        Assert.True(Vector3.Distance(alien.transform.position + new Vector3(0.7f, 0.3f, 0f), pool[0].transform.position) < 0.01f);
        Assert.True(Host.RunUntil(() => player.Data().IsDead, 2f));
        // The player dies 3 to 4 units ahead of the alien, hit by the bullet rather than reached
        // by the alien.
        Assert.InRange(player.transform.position.x - alien.transform.position.x, 3f, 4f);
        Host.Step(3);
        Assert.False(pool[0].activeSelf);   // back in the pool
        Assert.True(Host.RunUntil(() => states[states.Count - 1] == EnemyState.Idle, 0.5f));   // at the clip's end
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(typeof(Cactus))]
    [InlineData(typeof(AlienStatic))]
    public void ShooterFiresASpineOnceOnScreenAndTheSpineKillsThePlayer(Type kind)
    {
        // A long floor, the player at x 3.5 and the shooter far right at 20.5, off screen at the
        // start.
        PlayerController player = PlayerLevel.Build(
            "........................",
            "........................",
            "........................",
            "...P....................",
            "########################");
        IEnemy shooter = Shooter(kind, 20.5f, 1f, 5f);
        List<EnemyState> states = EnemyScenes.States(shooter);
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 3f));
        // Two more seconds off screen and it has not changed state once.
        Host.RunSeconds(2f);
        Assert.Empty(states);   // off screen it waits

        // Walking to 16.5 carries the camera along until the shooter is in view.
        PlayerLevel.TapAt(new Vector3(16.5f, 1.5f, 0f));
        Assert.True(Host.RunUntil(() => states.Count > 0, 4f));
        // The first state change comes only once it is on screen, and it is Idle.
        Assert.True(SideScrollingCamera.IsVisible(shooter.collider, false));
        Assert.Equal(EnemyState.Idle, states[0]);
        // It winds up and attacks within 1.1 s of idling.
        Assert.True(Host.RunUntil(() => states.Contains(EnemyState.Attack), 1.1f));
        List<GameObject> pool = EnemyScenes.Pool(shooter);
        // Entering Attack fires nothing yet; the spine comes from the attack clip's event.
        Assert.DoesNotContain(pool, spine => spine.activeSelf);

        Assert.True(Host.RunUntil(() => pool[0].activeSelf, 0.6f));   // the attack clip's event
        Assert.True(Host.RunUntil(() => player.Data().IsDead, 2f));
        // The spine is still active on the frame the player is found dead.
        Assert.True(pool[0].activeSelf);
        Host.Step(3);
        Assert.False(pool[0].activeSelf);   // back in the pool
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(typeof(Cactus))]
    [InlineData(typeof(AlienStatic))]
    public void PlayerJumpingOntoASpineStompsIt_ItFallsAndHeBouncesOff(Type kind)
    {
        // The player at 10.5 and the shooter at 15.5 with a slow spine (speed 2), so there is time
        // to jump onto it.
        PlayerController player = PlayerLevel.Build(PlayerAt10);
        IEnemy shooter = Shooter(kind, 15.5f, 1f, 2f);
        // Set through reflection on the concrete type, so one line serves both kinds.
        kind.GetField("poolSize").SetValue(shooter, 1);   // the stomped spine is the next one fired
        List<GameObject> pool = EnemyScenes.Pool(shooter);
        // Waits for the first spine to be fired.
        Assert.True(Host.RunUntil(() => pool.Count > 0 && pool[0].activeSelf, 3f));
        Transform spine = pool[0].transform;
        // Once the spine is past x 12.1, about 1.6 ahead of the player, he jumps onto it.
        Assert.True(Host.RunUntil(() => spine.position.x < 12.1f, 2f));

        Vector2 feet = PlayerLevel.ScreenOf(player.transform.position);
        Host.Drag(feet, feet + new Vector2(0f, 100f), 2);   // a swipe up: he jumps
        // A stomped spine loses its collider, so it can no longer kill him.
        Assert.True(Host.RunUntil(() => !spine.collider.enabled, 1f));
        // Its height at the stomp, to show it falls afterwards.
        float stompedAt = spine.position.y;
        Assert.Equal(PlayerState.Jump, player.State());   // bounced
        Host.RunSeconds(0.3f);

        Assert.False(player.Data().IsDead);
        Assert.True(spine.position.y < stompedAt - 0.4f);   // it falls
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 2f));   // he lands, alive
        Assert.True(Host.RunUntil(() => player.Data().IsDead, 8f));   // fired again, it flies level at him
        Assert.Empty(Host.Exceptions);
    }

    // Two stacked crates break as one spine hits both at once; pushed back off screen, the same
    // spine (a pool of one) flies at its speed when it is fired again.
    [Theory]
    [InlineData(typeof(Cactus))]
    [InlineData(typeof(AlienStatic))]
    public void SpineThatHitTwoCratesAtOnceFliesAtItsSpeedWhenFiredAgain(Type kind)
    {
        // The two crates at x 13 are 0.3 tall, centred at y 1.15 and 1.45, so they meet at y 1.3
        // and the spine's path crosses both.
        PlayerController player = PlayerLevel.Build(PlayerAt10);
        Host.Build(() =>
        {
            foreach (float y in new[] { 1.15f, 1.45f })
                PropScenes.Block("Crate", new Vector3(13f, y, 0f), new Vector3(0.4f, 0.3f, 1f)).AddComponent<DestroyOnHit>();
        });
        IEnemy shooter = Shooter(kind, 15.5f, 1f, 2f);
        // A pool of one, so the spine that broke the crates is the one fired next.
        kind.GetField("poolSize").SetValue(shooter, 1);

        // Both crates gone within 4 s, while the player still lives: the spine was spent on them.
        Assert.True(Host.RunUntil(() => GameObject.Find("Crate") == null, 4f));
        Assert.False(player.Data().IsDead);
        // The same spine, fired again, reaches and kills him within 6 s.
        Assert.True(Host.RunUntil(() => player.Data().IsDead, 6f));
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(typeof(AlienStatic))]
    [InlineData(typeof(Cactus))]
    public void ShooterThatResetsOffScreenLeavesItInItsWindUpAndDoesNotAttack(Type kind)
    {
        // Same layout as the shooting test: the shooter at 20.5 starts off screen.
        PlayerController player = PlayerLevel.Build(
            "........................",
            "........................",
            "........................",
            "...P....................",
            "########################");
        IEnemy shooter = Shooter(kind, 20.5f, 1f, 5f);
        // Set through reflection on the concrete type, as with poolSize.
        kind.GetField("resetOffScreen").SetValue(shooter, true);
        List<EnemyState> states = EnemyScenes.States(shooter);
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 3f));
        PlayerLevel.TapAt(new Vector3(16.5f, 1.5f, 0f));
        // The shooter comes into view and leaves Wait.
        Assert.True(Host.RunUntil(() => states.Count > 0, 4f));

        PlayerLevel.TapAt(new Vector3(3.5f, 1.5f, 0f));   // he turns back at once
        // Leaving it off screen within 0.9 s, before it attacks.
        Assert.True(Host.RunUntil(() => !SideScrollingCamera.IsVisible(shooter.collider, true), 0.9f));
        Host.RunSeconds(2f);
        // Only Idle then Wait: going off screen returned it to waiting, and no Attack followed.
        Assert.Equal(new[] { EnemyState.Idle, EnemyState.Wait }, states);
        Assert.Empty(Host.Exceptions);
    }

    // The flyer patrols 2.5 above the floor between x 7 and 14; the player stands at 10.5 below.
    [Theory]
    [InlineData(typeof(BatController))]
    [InlineData(typeof(BeeController))]
    [InlineData(typeof(RocketController))]
    public void FlyerPatrolsItsSplineSeesThePlayerAndDashesAtHim(Type kind)
    {
        // The player at 10.5 is under the middle of the route from x 7 to 14, which is 2.5 above
        // the floor.
        PlayerController player = PlayerLevel.Build(PlayerAt10);
        Vector3[] route = { new Vector3(7f, 3.5f, 0f), new Vector3(14f, 3.5f, 0f) };
        // The cast gives the chained conditional one type across the three flyer kinds.
        EnemyController flyer = Host.Build(() => kind == typeof(BatController) ? (EnemyController)EnemyScenes.Flyer<BatController>(EnemyState.Alert, route)
            : kind == typeof(BeeController) ? EnemyScenes.Flyer<BeeController>(EnemyState.Alert, route)
            : EnemyScenes.Flyer<RocketController>(EnemyState.Alert, route));
        EnemyScenes.Neck(player);
        // The bat keeps no target: its cone loses him as it turns to him, and it dashes at where he was.
        if (kind == typeof(BatController)) flyer.GetComponentInChildren<ViewFrustrum>().storeTarget = false;
        List<EnemyState> states = EnemyScenes.States(flyer);
        List<float> path = new List<float>();
        // Records the flyer's x at each state change, to show where it saw him.
        flyer.GetComponent<EntityData>().StateChange += state => path.Add(flyer.transform.position.x);

        Assert.True(Host.RunUntil(() => states.Contains(EnemyState.Alert), 3f));
        // Patrols without any other state until it sees him.
        Assert.Equal(new[] { EnemyState.Patrol, EnemyState.Alert }, states);
        Assert.InRange(path[1], 7.5f, 10.5f);   // along the spline, until the player is under its cone
        // It is still at its patrol height when it alerts.
        Assert.InRange(flyer.transform.position.y, 3.3f, 3.7f);

        Assert.True(Host.RunUntil(() => player.Data().IsDead, 2f));
        // The third state is the Dash that kills him.
        Assert.Equal(EnemyState.Dash, states[2]);
        if (kind == typeof(RocketController))
        {
            // One frame later the rocket is gone; Unity's == null holds for a destroyed object.
            Host.Step(1);
            Assert.True(flyer == null);   // exploded on the collision
            Assert.NotNull(GameObject.Find("Puff(Clone)"));
            Assert.Empty(Host.Exceptions);
            return;
        }
        if (kind == typeof(BatController))
        {
            // The bat's fourth state is Attack.
            Assert.Equal(EnemyState.Attack, states[3]);   // on touching him
            Assert.Empty(Host.Exceptions);
            return;
        }
        // The bee, having killed him, goes back toward its route and resumes patrolling.
        Assert.True(Host.RunUntil(() => states.Contains(EnemyState.ReturnToPatrol), 3f));
        Assert.True(Host.RunUntil(() => states[states.Count - 1] == EnemyState.Patrol, 3f));
        Assert.InRange(Vector3.Distance(flyer.transform.position, route[0]), 0f, 0.5f);   // back on its spline
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void FlyerThatSeesThroughWallsAlertsOnThePlayerUnderAPlatform()
    {
        PlayerController player = PlayerLevel.Build(PlayerAt10);
        BeeController bee = Host.Build(() =>
        {
            // A 4-wide ledge at y 3.1, spanning x 8.5..12.5 on the Environment layer, sits between
            // the bee at 3.8 and the player at 10.5 on the floor.
            PropScenes.Block("Ledge", new Vector3(10.5f, 3.1f, 0f), new Vector3(4f, 0.2f, 1f)).layer = CollisionLayer.Environment;
            return EnemyScenes.Flyer<BeeController>(EnemyState.Alert, new Vector3(7f, 3.8f, 0f), new Vector3(14f, 3.8f, 0f));
        });
        // With this set, the ledge between them does not keep the bee from alerting.
        bee.GetComponentInChildren<ViewFrustrum>().canSeeThroughWalls = true;
        List<EnemyState> states = EnemyScenes.States(bee);
        Assert.True(Host.RunUntil(() => states.Contains(EnemyState.Alert), 3f));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void FlyerSetNotToBeDestroyedOffScreenStaysWhenItLeavesTheScreen()
    {
        Host.Build(() => { TileLevel.Build(Platform); PlayerLevel.Camera(new Vector3(7f, 2f, 0f)); });
        // The route runs to x 40, far past the camera's view.
        BeeController bee = Host.Build(() => EnemyScenes.Flyer<BeeController>(EnemyState.Alert, new Vector3(7f, 3.5f, 0f), new Vector3(40f, 3.5f, 0f)));
        // With this off, leaving the screen must not destroy it.
        bee.GetComponent<SplineEnemyController>().destroyOnExitScreen = false;
        Assert.True(Host.RunUntil(() => !SideScrollingCamera.IsVisible(bee.collider, true), 3f));
        Host.Step(2);
        // Unity's != null is false for a destroyed object, so this shows it still exists.
        Assert.True(bee != null);
        Assert.Empty(Host.Exceptions);
    }

    // An enemy of the base controller, with no states of its own, put back out by the teleport remote.
    [Fact]
    public void BaseEnemyControllerTakesAStateWithNoneSet()
    {
        Host.Build(() => { TileLevel.Build(Platform); PlayerLevel.Camera(new Vector3(7f, 2f, 0f)); });
        EnemyController enemy = Host.Build(() =>
        {
            // A bare body with only EntityData, Movement and the base controller, no subclass
            // states.
            GameObject go = EnemyScenes.Body("Enemy", new Vector3(4.5f, 2f, 0f), new Vector3(0.8f, 0.8f, 0.8f));
            go.AddComponent<EntityData>();
            go.AddComponent<Movement>();
            return go.AddComponent<EnemyController>();
        });
        Host.Step(2);
        // Sends the teleport respawn message to the enemy and its children; DontRequireReceiver
        // keeps a missing handler from logging an error.
        enemy.BroadcastMessage("RespawnAfterTeleport", SendMessageOptions.DontRequireReceiver);
        Host.Step(2);
        // After the respawn it is Idle.
        Assert.Equal((int)EnemyState.Idle, enemy.data.State);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(false)]   // a cockroach walks into a death trigger (spikes)
    [InlineData(true)]    // a death collider (a crate) falls on a cactus
    public void DeathTriggerOrColliderKillsTheEnemyWithAPuff(bool crushed)
    {
        // Set inside the build so the predicate below can watch it.
        Component enemy = null;
        Host.Build(() =>
        {
            TileLevel.Build(Platform);
            PlayerLevel.Camera(new Vector3(7f, 2f, 0f));
            if (crushed)
            {
                // A cactus at x 5.5 on the platform with a death collider box above it at y 5,
                // which comes down on it.
                enemy = Shooter(typeof(Cactus), 5.5f, 2f, 5f);
                PropScenes.Box(new Vector3(5.5f, 5f, 0f), "Death").AddComponent<DeathCollider>();
            }
            else
            {
                enemy = Walker("Cockroach", 3.5f, 2f);
                // A one-unit death trigger at x 6.5 that acts on objects tagged Enemy; the
                // cockroach walks right into it.
                PropScenes.Block("Death", new Vector3(6.5f, 2.5f, 0f), Vector3.one, true).AddComponent<DeathTrigger>().tags = new[] { "Enemy" };
            }
        });
        // Holds the enemy's last position seen before it was destroyed.
        Vector3 at = Vector3.zero;

        // Tracks its position on each check until Unity reports it destroyed.
        Assert.True(Host.RunUntil(() => { if (enemy != null) at = enemy.transform.position; return enemy == null; }, 4f));

        // The cactus dies where it stands, x 5.5; the walking cockroach dies between 5.5 and 6 as
        // it enters the trigger.
        Assert.InRange(at.x, 5.5f, crushed ? 5.5f : 6f);   // where it stood, or walking into the trigger
        GameObject puff = GameObject.Find("Puff(Clone)");
        // The puff appears within 0.1 of where the enemy was last seen.
        Assert.True(Vector3.Distance(at, puff.transform.position) < 0.1f);
        Assert.True(puff.GetComponent<ParticleEmitter>().emit);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DragFromTheGeometryDrawsARopeThatBreaksOnItsThirdHit()
    {
        // Captured in the build so drags can be turned into screen points.
        Camera camera = null;
        SpiderWebDraw web = Host.Build(() =>
        {
            // The floor and two 2-tile walls one row above it, x 0..2 and 8..10; the drag's ends
            // fall inside these walls.
            TileLevel.Build("..........", "..........", "..........", "..........", "##......##", "##########");
            camera = PlayerLevel.Camera(new Vector3(5f, 3f, 0f)).camera;
            return EnemyScenes.Web(camera);
        });
        LineRenderer line = web.GetComponent<LineRenderer>();
        Host.Step(1);

        // Both ends are in open air at y 4.
        Host.Drag(camera.WorldToScreenPoint(new Vector3(4f, 4f, 0f)), camera.WorldToScreenPoint(new Vector3(6f, 4f, 0f)), 5);
        Assert.Empty(line.WorldPositions);   // a drag from the air draws nothing
        Host.Drag(camera.WorldToScreenPoint(new Vector3(1.5f, 1.5f, 0f)), camera.WorldToScreenPoint(new Vector3(8.5f, 1.5f, 0f)), 10);

        // The rope runs from (1.5, 1.5) to (8.5, 1.5), drawn at z -2.
        Assert.Equal(new[] { new Vector3(1.5f, 1.5f, -2f), new Vector3(8.5f, 1.5f, -2f) }, line.WorldPositions);
        Collider rope = web.transform.Find("Joint").collider;
        // Its collider is centred between the ends, x 5, and 7 long (8.5 - 1.5).
        Assert.Equal(new Vector3(5f, 1.5f, 0f), rope.bounds.center);
        Assert.Equal(7f, rope.bounds.size.x, 3);
        for (int hit = 1; hit <= 3; hit++)
        {
            Assert.NotEmpty(line.WorldPositions);
            // Crates drop at x 3.5, 5 and 6.5, one per pass, each given 0.6 s to land.
            Host.Build(() => PropScenes.Box(new Vector3(2f + hit * 1.5f, 3f, 0f), "Crate"));   // a crate lands on it
            Host.RunSeconds(0.6f);
        }
        // After the third hit the line is cleared and its Joint child is destroyed.
        Assert.Empty(line.WorldPositions);
        Assert.Null(web.transform.Find("Joint"));
        Assert.Empty(Host.Exceptions);
    }
}
