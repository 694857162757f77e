using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    // A platform (ground nodes x 2.5..7.5 at y 2) over the floor.
    static readonly string[] Platform = {
        "..............",
        "..............",
        "..............",
        "..######......",
        "##############" };

    static T Ground<T, TAnimation>(float x, float y, EnemyState alertState = EnemyState.Alert)
        where T : EnemyController where TAnimation : EntityAnimationController2D
    {
        return Host.Build(() => EnemyScenes.Ground<T, TAnimation>(new Vector3(x, y, 0f), EnemyPathFinder.Direction.Right, alertState));
    }

    static readonly Dictionary<string, Func<EnemyController>> Walkers = new Dictionary<string, Func<EnemyController>>
    {
        { "Cockroach", () => Ground<CockroachController, CockroachAnimationController2D>(4.5f, 2f) },
        { "Alien", () => Ground<AlienController, AlienAnimationController2D>(4.5f, 2f) },
        { "CymbalMonkey", () => Ground<CymbalMonkeyController, CymbalMonkeyAnimationController2D>(4.5f, 2f) },
        { "Octopus", () => Ground<OctopusController, OctopusAnimationController2D>(4.5f, 2f) },
    };

    [Theory]
    [InlineData("Cockroach")]
    [InlineData("Alien")]
    [InlineData("CymbalMonkey")]
    [InlineData("Octopus")]
    public void GroundEnemyIdlesWalksToTheLedgeTurnsAndWalksBack(string kind)
    {
        Host.Build(() => { PlayerLevel.Tiles(Platform); PlayerLevel.Camera(new Vector3(7f, 2f, 0f)); });
        EnemyController enemy = Walkers[kind]();
        List<EnemyState> states = EnemyScenes.States(enemy);
        List<float> stops = new List<float>();
        enemy.GetComponent<EntityData>().StateChange += state => { if (state == (int)EnemyState.Idle) stops.Add(enemy.transform.position.x); };

        Assert.True(Host.RunUntil(() => states.Count >= 6, 8f));

        Assert.Equal(new[] { EnemyState.Idle, EnemyState.Walk, EnemyState.Idle, EnemyState.Turn, EnemyState.Walk, EnemyState.Idle }, states.GetRange(0, 6));
        Assert.InRange(stops[1], 7.3f, 7.9f);   // the right ledge
        Assert.InRange(stops[2], 2.1f, 2.7f);   // the left ledge, facing back
        Assert.True(enemy.transform.forward.x < -0.99f);
        Assert.Equal(2f, enemy.transform.position.y, 2);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData("Cockroach", EnemyState.Dash)]
    [InlineData("CymbalMonkey", EnemyState.Run)]
    public void GroundEnemySeesThePlayerAlertsAndDashesIntoHimAndHeDies(string kind, EnemyState dash)
    {
        PlayerController player = EnemyScenes.Level(
            "..............",
            "..............",
            "..............",
            "...........P..",
            "##############");
        EnemyController enemy = kind == "Cockroach"
            ? (EnemyController)Ground<CockroachController, CockroachAnimationController2D>(2.5f, 1f)
            : Ground<CymbalMonkeyController, CymbalMonkeyAnimationController2D>(2.5f, 1f);
        List<EnemyState> states = EnemyScenes.States(enemy);
        float seenAt = 0f;
        enemy.GetComponent<EntityData>().StateChange += state => { if (state == (int)EnemyState.Alert && seenAt == 0f) seenAt = enemy.transform.position.x; };

        Assert.True(Host.RunUntil(() => player.Data().IsDead, 8f));

        // The view cone stays off through the dash, which ends where it hits the player: it turns.
        Assert.Equal(new[] { EnemyState.Idle, EnemyState.Walk, EnemyState.Alert, dash, EnemyState.Turn }, states.GetRange(0, 5));
        Assert.InRange(seenAt, 6.5f, 7.5f);   // the cone reaches 4 ahead of it, to the player's capsule
        Assert.InRange(enemy.transform.position.x, 10f, 11.5f);
        Assert.Equal(PlayerState.DeathForward, player.State());
    }

    [Fact]
    public void AlienAlertsThenFiresAPooledBulletFromItsAttackClipEventThatKillsThePlayer()
    {
        PlayerController player = EnemyScenes.Level(
            "..............",
            "..............",
            "..............",
            "...........P..",
            "##############");
        AlienController alien = Ground<AlienController, AlienAnimationController2D>(2.5f, 1f);
        List<EnemyState> states = EnemyScenes.States(alien);
        Assert.True(Host.RunUntil(() => states.Contains(EnemyState.Alert), 6f));
        Host.Step(2);
        Assert.Equal("Alert", alien.alienSpriteAnimation.CurrentClip.name);
        List<GameObject> pool = EnemyScenes.Pool(alien);
        Assert.Equal(4, pool.Count);

        Assert.True(Host.RunUntil(() => states.Contains(EnemyState.Dash), 1.2f));
        Assert.Equal("Attack", alien.alienSpriteAnimation.CurrentClip.name);
        Host.RunSeconds(0.45f);
        Assert.False(pool[0].activeSelf);
        Assert.True(Host.RunUntil(() => pool[0].activeSelf, 0.1f));   // the clip's event, half-way

        Assert.False(pool[1].activeSelf);
        Assert.True(Vector3.Distance(alien.transform.position + new Vector3(0.7f, 0.3f, 0f), pool[0].transform.position) < 0.01f);
        Assert.True(Host.RunUntil(() => player.Data().IsDead, 2f));
        Assert.InRange(player.transform.position.x - alien.transform.position.x, 3f, 4f);
        Host.Step(3);
        Assert.False(pool[0].activeSelf);   // back in the pool
        Assert.True(Host.RunUntil(() => states[states.Count - 1] == EnemyState.Idle, 0.5f));   // at the clip's end
    }

    [Theory]
    [InlineData(typeof(Cactus))]
    [InlineData(typeof(AlienStatic))]
    public void ShooterFiresASpineOnceOnScreenAndTheSpineKillsThePlayer(Type kind)
    {
        PlayerController player = EnemyScenes.Level(
            "........................",
            "........................",
            "........................",
            "...P....................",
            "########################");
        IEnemy shooter = Host.Build(() => kind == typeof(Cactus)
            ? (IEnemy)EnemyScenes.Shooter<Cactus>(new Vector3(20.5f, 1f, 0f), Vector3.left, 5f)
            : EnemyScenes.Shooter<AlienStatic>(new Vector3(20.5f, 1f, 0f), Vector3.left, 5f));
        List<EnemyState> states = EnemyScenes.States(shooter);
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 3f));
        Host.RunSeconds(2f);
        Assert.Empty(states);   // off screen it waits

        PlayerLevel.TapAt(new Vector3(16.5f, 1.5f, 0f));
        Assert.True(Host.RunUntil(() => states.Count > 0, 4f));
        Assert.True(SideScrollingCamera.IsVisible(shooter.collider, false));
        Assert.Equal(EnemyState.Idle, states[0]);
        Assert.True(Host.RunUntil(() => states.Contains(EnemyState.Attack), 1.1f));
        List<GameObject> pool = EnemyScenes.Pool(shooter);
        Assert.DoesNotContain(pool, spine => spine.activeSelf);

        Assert.True(Host.RunUntil(() => pool[0].activeSelf, 0.6f));   // the attack clip's event
        Assert.True(Host.RunUntil(() => player.Data().IsDead, 2f));
        Assert.True(pool[0].activeSelf);
        Host.Step(3);
        Assert.False(pool[0].activeSelf);   // back in the pool
    }

    [Fact]
    public void PlayerJumpingOntoASpineStompsIt_ItFallsAndHeBouncesOff()
    {
        PlayerController player = EnemyScenes.Level(
            "................",
            "................",
            "................",
            "..........P.....",
            "################");
        Cactus cactus = Host.Build(() => EnemyScenes.Shooter<Cactus>(new Vector3(15.5f, 1f, 0f), Vector3.left, 2f));
        List<GameObject> pool = EnemyScenes.Pool(cactus);
        Assert.True(Host.RunUntil(() => pool.Count > 0 && pool[0].activeSelf, 3f));
        Transform spine = pool[0].transform;
        Assert.True(Host.RunUntil(() => spine.position.x < 12.1f, 2f));

        Vector2 feet = SideScrollingCamera.GetActiveCamera().camera.WorldToScreenPoint(player.transform.position);
        Host.Drag(feet, feet + new Vector2(0f, 100f), 2);   // a swipe up: he jumps
        Assert.True(Host.RunUntil(() => !spine.collider.enabled, 1f));
        float stompedAt = spine.position.y;
        Assert.Equal(PlayerState.Jump, player.State());   // bounced
        Host.RunSeconds(0.3f);

        Assert.False(player.Data().IsDead);
        Assert.True(spine.position.y < stompedAt - 0.4f);   // it falls
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 2f));   // he lands, alive
        Assert.Empty(Host.Exceptions);
    }
}
