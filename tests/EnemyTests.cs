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
}
