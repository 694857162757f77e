using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

public class BossTests : FlowTest
{
    // The player at 2.5 on the floor (y 1), a bump (y 2) over 6.5 .. 9.5.
    static readonly string[] Bump = {
        "........................",
        "........................",
        "........................",
        "........................",
        "..P...####..............",
        "########################" };

    static PlayerController Player { get { return BossScenes.Player(); } }

    static List<EnemyState> Record(EntityData enemy)
    {
        List<EnemyState> states = new List<EnemyState>();
        enemy.StateChange += s => states.Add((EnemyState)s);
        return states;
    }

    // Off screen until par time (2 s) + its delay (1 s), then over the player until its chase time
    // (3 s) is up, then it swoops on the grounded player.
    static BossData WaitsThenSwoops()
    {
        BossData boss = BossScenes.Enemy<BossData>();
        Host.RunSeconds(2.9f);
        Assert.Equal(EnemyState.Wait, boss.State());
        Assert.False(SideScrollingCamera.IsVisible(boss.collider, true));
        Assert.True(Host.RunUntil(() => boss.State() == EnemyState.Threat, 0.2f));
        Assert.True(Host.RunUntil(() => boss.State() == EnemyState.Attack, 3.2f));
        Assert.InRange(Time.timeSinceLevelLoad, 6f, 6.1f);
        Assert.InRange(Vector3.Distance(boss.transform.position, new Vector3(2.5f, 6f, -1f)), 0f, 2f);
        Assert.Equal(PlayerState.BossDeath, Player.State());
        return boss;
    }

    static void LevelRestartsAfterADeathBy<T>(string cause) where T : EntityData
    {
        Assert.Equal("icon_death", Object.FindObjectOfType<SceneTransitionController>().messageSprite.spriteName);
        Assert.True(Host.RunUntil(() => FlowScenes.Arrived(BossScenes.Level), 5f));
        Assert.Equal(new Vector3(2.5f, 1f, 0f), Player.transform.position);
        Assert.Equal(EnemyState.Wait, BossScenes.Enemy<T>().State());
        Assert.Contains(Host.Log, l => l.Contains("DeathCause=" + cause));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BossWaitsThreatensThenCarriesThePlayerOffAndTheLevelRestarts()
    {
        BossScenes.Load(BossScenes.Boss, PlayerLevel.Flat);
        BossData boss = WaitsThenSwoops();

        Assert.True(Host.RunUntil(() => boss.State() == EnemyState.AttackRetreat, 1.1f));
        Assert.Equal(new Vector3(2.5f, 4.5f, 0f), boss.transform.position);
        Assert.True(Host.RunUntil(() => Player.transform.position.y > 10f, 1.5f));
        Assert.Equal(PlayerState.BossDeath, Player.State());
        Assert.InRange(boss.transform.position.y - Player.transform.position.y, 2.9f, 3.1f);
        LevelRestartsAfterADeathBy<BossData>("Boss");
    }

    [Fact]
    public void UFOKeepsItsFacingThenBeamsThePlayerUpAndTheLevelRestarts()
    {
        BossScenes.Load(BossScenes.UFO, PlayerLevel.Flat);
        ParticleEmitter beam = BossScenes.Enemy<UFOBossController>().attackEffect;
        BossData ufo = WaitsThenSwoops();
        Assert.Equal(Quaternion.identity, ufo.transform.rotation);
        Assert.True(beam.emit);
        // the tractor beam: a trigger 3 units deep under the UFO, its mesh shown by the beam's filter
        Assert.True(beam.collider.isTrigger);
        Assert.Equal(ufo.transform.position.y - 3f, beam.collider.bounds.min.y, 3);
        Assert.Same(((MeshCollider)beam.collider).sharedMesh, beam.GetComponent<MeshFilter>().sharedMesh);

        Assert.True(Host.RunUntil(() => ufo.State() == EnemyState.AttackRetreat, 1.1f));
        Assert.Equal(new Vector3(2.5f, 5.5f, 0f), ufo.transform.position);
        Assert.True(Host.RunUntil(() => Player.transform.localScale == Vector3.zero, 3f));
        Assert.Equal(6.2f, Player.transform.position.y, 3);
        Assert.False(beam.emit);
        LevelRestartsAfterADeathBy<BossData>("Boss");
    }

    // The player jumps (a swipe up) just before the boss's chase time is up: it waits for him to land.
    [Fact]
    public void BossHoldsOffWhileThePlayerIsInTheAir()
    {
        BossScenes.Load(BossScenes.Boss, PlayerLevel.Flat);
        BossData boss = BossScenes.Enemy<BossData>();
        Host.RunSeconds(5.8f);
        Vector2 at = PlayerLevel.ScreenOf(Player.transform.position);
        Host.Drag(at, at + new Vector2(0f, 200f), 2);
        Assert.True(Host.RunUntil(() => Time.timeSinceLevelLoad > 6.2f, 1f));
        Assert.False(Player.GetComponent<PlayerMovement>().isGrounded);
        Assert.Equal(EnemyState.Threat, boss.State());

        Assert.True(Host.RunUntil(() => boss.State() == EnemyState.Attack, 2f));
        Assert.True(Player.GetComponent<PlayerMovement>().isGrounded);
        Assert.Empty(Host.Exceptions);
    }

    // The player falls to his death (the message a death trigger sends) while the boss threatens.
    [Fact]
    public void BossFliesOffForGoodOnceThePlayerIsDead()
    {
        BossScenes.Load(BossScenes.Boss, PlayerLevel.Flat);
        BossData boss = BossScenes.Enemy<BossData>();
        Host.RunSeconds(5f);
        Vector3 threat = boss.transform.position;

        Player.OnDeathTriggerEnter(null);
        Host.RunSeconds(1.5f);
        Assert.Equal(EnemyState.Disabled, boss.State());
        Assert.Equal(threat.y + 10f, boss.transform.position.y, 1);
        boss.State = (int)EnemyState.Attack;
        Host.RunSeconds(1f);
        Assert.Equal(EnemyState.Disabled, boss.State());
        Assert.Equal(threat.y + 10f, boss.transform.position.y, 1);
        Assert.Empty(Host.Exceptions);
    }

    // Off screen until par time + its delay, then at the top of the view over the player's node,
    // whence it drops in on its web after its delay (1 s); the player runs off to a spot.
    static SpiderData SpiderDropsInAsThePlayerRunsTo(Vector3 spot)
    {
        SpiderData spider = BossScenes.Enemy<SpiderData>();
        Host.RunSeconds(2.9f);
        Assert.Equal(EnemyState.Wait, spider.State());
        Assert.False(SideScrollingCamera.IsVisible(spider.collider, true));
        Assert.True(Host.RunUntil(() => spider.State() == EnemyState.Enter, 0.2f));
        Vector3 top = SideScrollingCamera.GetActiveCamera().camera.ViewportToWorldPoint(new Vector3(0f, 1f, 0f));
        Assert.Equal(Player.transform.position.x, spider.transform.position.x);
        Assert.InRange(spider.transform.position.y, top.y - 1f, top.y);
        PlayerLevel.TapAt(spot);
        return spider;
    }

    // The player runs off over the bump; the spider lands where he stood and follows him over it.
    [Fact]
    public void SpiderDropsInWalksAndClimbsAlongTheGraphToThePlayerAndTakesHim()
    {
        BossScenes.Load(BossScenes.Spider, Bump);
        List<EnemyState> states = Record(BossScenes.Enemy<SpiderData>());
        // A model scaled other than 1 keeps its size through every facing change.
        BossScenes.Enemy<SpiderData>().transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        SpiderData spider = SpiderDropsInAsThePlayerRunsTo(new Vector3(20.5f, 1.5f, 0f));
        Assert.True(Host.RunUntil(() => spider.State() == EnemyState.Idle, 2.5f));
        Assert.Equal(2.5f, spider.transform.position.x);
        Assert.Equal(1.5f, Mathf.Abs(spider.transform.localScale.x));

        Assert.True(Host.RunUntil(() => Player.State() == PlayerState.SpiderDeath, 10f));
        Assert.Equal(new[] { EnemyState.Wait, EnemyState.Threat, EnemyState.Enter, EnemyState.Land, EnemyState.Idle,
            EnemyState.Walk, EnemyState.Climb, EnemyState.Walk, EnemyState.Idle, EnemyState.ClimbOff, EnemyState.Walk,
            EnemyState.Idle, EnemyState.Walk, EnemyState.Attack }, states);
        Assert.Equal(1f, spider.transform.position.y, 1);
        Assert.InRange(Player.transform.position.x - spider.transform.position.x, 0f, 1.5f);
        Assert.Equal(1.5f, Mathf.Abs(spider.transform.localScale.x));
        Assert.True(Player.GetComponent<PlayerData>().IsDead);

        Assert.True(Host.RunUntil(() => spider.State() == EnemyState.AttackRetreat, 1f));
        LevelRestartsAfterADeathBy<SpiderData>("Spider");
    }

    [Fact]
    public void SpiderWithNoPathToThePlayerGoesBackUpItsWebAndDropsInAgain()
    {
        // The player jumps a pit three tiles deep, out of which the spider cannot climb.
        BossScenes.Load(BossScenes.Spider,
            "....................",
            "....................",
            "....................",
            "....................",
            "..P.................",
            "########..##########",
            "########..##########",
            "########..##########",
            "####################");
        SpiderData spider = SpiderDropsInAsThePlayerRunsTo(new Vector3(13.5f, 4.5f, 0f));
        Assert.True(Host.RunUntil(() => spider.State() == EnemyState.AnticipateRetreat, 4f));
        Assert.Equal(2.5f, spider.transform.position.x);
        Assert.NotNull(GameObject.Find("SpiderWeb(Clone)"));

        Assert.True(Host.RunUntil(() => spider.State() != EnemyState.AnticipateRetreat, 3f));
        Assert.Null(GameObject.Find("SpiderWeb(Clone)"));
        Assert.Equal(EnemyState.Enter, spider.State());
        Assert.Equal(3f, spider.TimesEntered);
        Assert.InRange(spider.transform.position.x - Player.transform.position.x, -1f, 1f);
        Assert.True(Host.RunUntil(() => spider.State() == EnemyState.Attack, 1.2f));
        Assert.Empty(Host.Exceptions);
    }

    // The player goes out through the exit (the state its node hands him) while the spider walks.
    [Fact]
    public void SpiderLetsGoOnceThePlayerLeavesTheScene()
    {
        BossScenes.Load(p => { BossScenes.Spider(p); new GameObject("Door").AddComponent<DoorEnd>(); }, Bump);
        SpiderData spider = SpiderDropsInAsThePlayerRunsTo(new Vector3(20.5f, 1.5f, 0f));
        Assert.True(Host.RunUntil(() => spider.State() == EnemyState.Walk && Player.State() == PlayerState.Idle, 8f));

        Player.GetComponent<PlayerData>().State = PlayerData.EXIT_SCENE;
        Host.Step(2);
        Assert.Equal(EnemyState.Disabled, spider.State());
        spider.State = (int)EnemyState.Idle;
        Host.RunSeconds(1f);
        Assert.Equal(EnemyState.Disabled, spider.State());
        Assert.False(SideScrollingCamera.IsVisible(spider.collider, true));
        Assert.Empty(Host.Exceptions);
    }
}
