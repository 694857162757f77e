/*
 * Drives a player through small built levels and through a loaded first level under a stepped
 * host, asserting the states, position, facing, camera framing, fear and save data that taps
 * produce. Most tests build a level, wait for the player to reach Idle, tap a world point, then
 * run the host until a state appears or a time limit passes. Track records state changes so a test
 * can check their order. Killer builds one hazard per case and returns the point to tap toward it,
 * with Vector3.zero meaning no tap.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

public class PlayerTests : FlowTest
{
    // The states the player goes through from now on.
    static List<PlayerState> Track(PlayerController player)
    {
        // The list is filled by the StateChange handler, so it starts empty and records only
        // changes after this call. The handler is not removed here, so it keeps adding for as long
        // as the PlayerData raises the event.
        List<PlayerState> states = new List<PlayerState>();
        player.GetComponent<PlayerData>().StateChange += state => states.Add((PlayerState)state);
        return states;
    }

    [Fact]
    public void TapOnTheGroundRunsThePlayerThereAndHeStopsIdle()
    {
        PlayerController player = PlayerLevel.Build(PlayerLevel.Flat);
        // A scale other than one lets the test check that turning flips only the sign of x and
        // keeps the magnitude of 1.25.
        player.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 3f));

        PlayerLevel.TapAt(new Vector3(10.5f, 1.5f, 0f));
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Run, 0.5f));
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 5f));
        Host.RunSeconds(1f);

        Assert.Equal(PlayerState.Idle, player.State());
        // Stopping between 10.4 and 11.4 puts him on the tapped tile. A zero x velocity after one
        // more second shows he came to rest rather than sliding on.
        Assert.InRange(player.transform.position.x, 10.4f, 11.4f);
        Assert.Equal(0f, player.rigidbody.velocity.x, 2);
        // After running right the scale stays +1.25, and the run left below must turn it to -1.25,
        // so facing is carried by the sign of the x scale.
        Assert.Equal(1.25f, player.transform.localScale.x);

        // Back to the left: he faces left at his own size.
        PlayerLevel.TapAt(new Vector3(7.5f, 1.5f, 0f));
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Run, 0.5f));
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 5f));
        Assert.Equal(-1.25f, player.transform.localScale.x);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PathJumpsOverAGapClimbsOffALedgeAndClimbsUpALowAndAHighWall()
    {
        // A pit too deep to climb out of, a step down, a step one tile up and a wall two tiles up.
        PlayerController player = PlayerLevel.Build(
            "....................",
            "....................",
            "....................",
            ".................###",
            "..P..............###",
            "######..####...#####",
            "######..############",
            "######..############",
            "####################");
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 3f));
        List<PlayerState> states = Track(player);

        // By the coordinates asserted in these tests, column c sits at x = c + 0.5 and the bottom
        // row at y = 0.5. The tap at (18.5, 6.5) is just above the two-tile wall in columns 17 to
        // 19, whose top at y = 6 is the asserted final height.
        PlayerLevel.TapAt(new Vector3(18.5f, 6.5f, 0f));
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 15f));

        // IndexOf takes each state's first occurrence. The check is therefore that the first jump
        // comes before the first climb-off, which comes before the first low climb and then the
        // first high climb. The joined list is the failure message.
        int jump = states.IndexOf(PlayerState.Jump), climbOff = states.IndexOf(PlayerState.ClimbOff);
        int low = states.IndexOf(PlayerState.ClimbLow), high = states.IndexOf(PlayerState.ClimbHigh);
        Assert.True(jump >= 0 && jump < climbOff && climbOff < low && low < high, string.Join(" ", states));
        // Both the jump over the gap and the step off the ledge must be followed directly by Fall.
        Assert.Equal(PlayerState.Fall, states[jump + 1]);
        Assert.Equal(PlayerState.Fall, states[climbOff + 1]);
        Assert.InRange(player.transform.position.x, 17.9f, 19f);
        Assert.Equal(6f, player.transform.position.y, 1);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnteringTheLevelThePlayerRunsInFromTheBackToHisSpot()
    {
        PlayerController player = PlayerLevel.Build(
            "........",
            "........",
            "..P.....",
            "########");
        // One step is enough for the player to be entering. He starts 2.5 units back in z with the
        // run animation and must come forward to z = 0 at his P column, x = 2.5.
        Host.Step(1);
        Assert.Equal(PlayerState.EnterScene, player.State());
        Assert.Equal(2.5f, player.transform.position.z, 2);
        Assert.True(player.animation.IsPlaying("run"));

        Host.RunSeconds(0.6f);
        // After 0.6 s he must be strictly between the start depth and the end depth, so the entry
        // is a gradual move rather than a jump.
        Assert.InRange(player.transform.position.z, 0.1f, 2.4f);
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 1f));
        Assert.Equal(2.5f, player.transform.position.x, 2);
        Assert.Equal(0f, player.transform.position.z, 2);
    }

    [Fact]
    public void WithoutTheKeyThePlayerStaysWithItHeGoesThroughTheDoorAndCompletesTheLevel()
    {
        GameLevel level = GameLevel.GameLevel_G2_intro_controls_basic;
        // The scene is registered under the enum's name and loaded by its integer value, so both
        // must refer to the same level.
        Host.RegisterScene(level.ToString(), () => FlowScenes.FirstLevel());
        Host.LoadScene((int)level);
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        PlayerData data = player.GetComponent<PlayerData>();
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 3f));

        Vector3 door = FlowScenes.Find<InteractiveSelector>("Selector").collider.bounds.center;
        // The first tap is on the door while the key is still missing. He must not leave x = 2.5,
        // and the hint must ask for the key.
        PlayerLevel.TapAt(door);
        Host.RunSeconds(1f);
        Assert.Equal(PlayerState.Idle, player.State());
        Assert.Equal(2.5f, player.transform.position.x, 2);
        Assert.Equal(GameHint.Type.NeedKey, data.hint.HintType);

        // The key is collected on the way, and the door he tapped is his next goal.
        PlayerLevel.TapAt(GameObject.Find("Key").transform.position);
        // Reaching ExitScene within 6 s means the run to the key carried on through the door. Once
        // collected, the key object no longer exists.
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.ExitScene, 6f));
        Assert.True(data.IsKeyCollected);
        Assert.Null(GameObject.Find("Key"));
        // The level end is detected by the time scale dropping to zero, and only then is the save
        // data read.
        Assert.True(Host.RunUntil(() => Time.timeScale == 0f, 4f));

        Assert.InRange(player.transform.position.x, door.x - 0.5f, door.x + 0.5f);
        // Finishing must record the didFinish cog for this level, unlock the next intro level and
        // log a Key collect statistic.
        LevelDataVO levels = GameData.Instance.SaveGame.Data.levelData;
        Assert.True(levels.GetDataForId((int)level).rating.GetCog(CogVO.Type.didFinish).achieved);
        Assert.False(levels.GetDataForId((int)GameLevel.GameLevel_G2_intro_controls_jump).locked);
        Assert.Contains(GameData.Instance.Statistics.collects, c => c.item == BaseStatisticVO.Item.Key);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData("cactus", PlayerState.DeathBackward, BaseStatisticVO.Item.Cactus)]            // runs into an enemy
    [InlineData("spine", PlayerState.DeathForward, BaseStatisticVO.Item.CactusSpine)]        // hit from behind
    [InlineData("stomper", PlayerState.DeathBackward, BaseStatisticVO.Item.Stomper)]
    [InlineData("pit", PlayerState.DeathRagdoll, BaseStatisticVO.Item.FallDeathTrigger)]     // falls into a death trigger
    public void AKillerKillsThePlayerOnceAndTheLevelReloads(string killer, PlayerState death, BaseStatisticVO.Item cause)
    {
        GameLevel level = GameLevel.GameLevel_G2_intro_controls_basic;
        Host.RegisterScene(level.ToString(), () => PlayerLevel.Build(
            "..................",
            "..................",
            "..................",
            "......P...........",
            "#########...######",
            "#########...######",
            "##################"));
        Host.LoadScene((int)level);
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 3f));
        List<PlayerState> states = Track(player);

        // Killer runs inside Host.Build. A zero return means the hazard comes to the standing
        // player, so no tap is made.
        Vector3 tap = Host.Build(() => Killer(killer));
        if (tap != Vector3.zero) PlayerLevel.TapAt(tap);
        Assert.True(Host.RunUntil(() => player.GetComponent<PlayerData>().IsDead, 5f));
        // A death by falling into the trigger must end with DeathFall and then DeathRagdoll as the
        // last two states. The other deaths check only the final state.
        if (death == PlayerState.DeathRagdoll) Assert.Equal(new[] { PlayerState.DeathFall, death }, states.GetRange(states.Count - 2, 2));
        else Assert.Equal(death, states[states.Count - 1]);

        PlayerController again = null;
        // !player becomes true once the destroyed player compares as null under Unity's object
        // equality. again is assigned inside the condition, so the new player's EnterScene can be
        // checked in the same poll.
        Assert.True(Host.RunUntil(() => !player && (again = Object.FindObjectOfType<PlayerController>()) != null && again.State() == PlayerState.EnterScene, 6f));
        Assert.True(Host.RunUntil(() => FlowScenes.Arrived(level), 3f));
        // Single shows the reload did not count the death twice, and its item must be the cause
        // set on the hazard.
        BaseStatisticVO died = Assert.Single(GameData.Instance.Statistics.deaths);
        Assert.Equal(cause, died.item);
        Assert.Empty(Host.Exceptions);
    }

    // The killer, set up as a level holds it; where the player must go to meet it, the point to tap.
    static Vector3 Killer(string killer)
    {
        // The positions fit the map of the theory above, where the player starts at x = 6.5. The
        // cactus at 3.5 lies between him and the tap at 1.5. The stomper drops from y = 7 to y = 4
        // over his column, and the three-wide trigger at x = 10.5 fills the gap in columns 9 to
        // 11.
        GameObject go = new GameObject(killer);
        switch (killer)
        {
            case "cactus":
                go.tag = "Enemy";
                go.transform.position = new Vector3(3.5f, 3.5f, 0f);
                go.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1f, 1f);
                go.AddComponent<Cactus>().data = go.AddComponent<EntityData>();
                go.GetComponent<EntityData>().itemType = BaseStatisticVO.Item.Cactus;
                return new Vector3(1.5f, 3.5f, 0f);
            // The spine is turned to face +x and returns no tap, so the player stays where he is.
            case "spine":
                go.transform.position = new Vector3(2.5f, 3.9f, 0f);
                go.transform.rotation = Quaternion.LookRotation(Vector3.right);
                go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.2f, 0.2f);
                CactusSpine spine = go.AddComponent<CactusSpine>();
                spine.parent = new GameObject("Cactus").AddComponent<EntityData>();
                spine.parent.itemType = BaseStatisticVO.Item.CactusSpine;
                return Vector3.zero;
            case "stomper":
                go.AddComponent<BoxCollider>();
                go.AddComponent<Rigidbody>().isKinematic = true;
                Stomper stomper = go.AddComponent<Stomper>();
                stomper.positionA = new Vector3(6.5f, 7f, 0f);
                stomper.positionB = new Vector3(6.5f, 4f, 0f);
                stomper.pauseTimePositionA = 0.2f;
                return Vector3.zero;
            // The default branch serves "pit" and any other name.
            default:
                go.transform.position = new Vector3(10.5f, 1.5f, 0f);
                BoxCollider trigger = go.AddComponent<BoxCollider>();
                trigger.size = new Vector3(3f, 1f, 1f);
                trigger.isTrigger = true;
                go.AddComponent<DeathTrigger>().tags = new[] { "Player" };
                return new Vector3(10.5f, 1.5f, 0f);
        }
    }

    [Fact]
    public void CameraFollowsAndFramesTheRunningPlayerAndTheHudShowsHisRisingFear()
    {
        PlayerController player = PlayerLevel.Build(
            "..............................",
            "..............................",
            "..............................",
            "..P...........................",
            "##############################");
        // The fear bar is a slider whose foreground is 200 wide at full scale. Its transform is
        // returned so its scale can be read after the run.
        Transform bar = Host.Build(() =>
        {
            GameObject hud = new GameObject("Fear");
            UISlider slider = hud.AddComponent<UISlider>();
            slider.foreground = new GameObject("Bar").transform;
            slider.foreground.parent = hud.transform;
            slider.foreground.localScale = new Vector3(200f, 20f, 1f);
            hud.AddComponent<FearViewController>().playerData = player.GetComponent<PlayerData>();
            return slider.foreground;
        });
        Camera camera = SideScrollingCamera.GetActiveCamera().camera;
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 3f));

        // Tapping near the far end keeps him running for the whole 4 s, so the framing is checked
        // while he moves. The asserted x of 15 to 25 confirms he has not yet arrived.
        PlayerLevel.TapAt(new Vector3(25.5f, 1.5f, 0f));
        Host.RunSeconds(4f);

        ScrollingCameraTargetAttributes target = player.GetComponent<ScrollingCameraTargetAttributes>();
        Assert.InRange(player.transform.position.x, 15f, 25f);
        Assert.InRange(target.framing.x, 0.4f, 0.45f);   // looking ahead to the right
        // The player's viewport position must equal the target's framing to two decimals, meaning
        // the camera has caught up with him. The camera's size must equal the target's
        // orthographic size.
        Vector3 seen = camera.WorldToViewportPoint(player.transform.position);
        Assert.Equal(target.framing.x, seen.x, 2);
        Assert.Equal(target.framing.y, seen.y, 2);
        Assert.Equal(target.orthographicSize, camera.orthographicSize);

        float fear = player.GetComponent<PlayerFear>().Amount;
        // Fear grows at 0.1 per second of level time, and the bar shrinks with it. For example, at
        // 7 s fear is 0.7 and the bar's x scale is 200 × 0.3 = 60.
        Assert.Equal(Time.timeSinceLevelLoad * 0.1f, fear, 1);
        Assert.Equal(200f * (1f - fear), bar.localScale.x, 2);

        // Back in the level select, a two-finger drag no longer reaches the level's camera target.
        Host.LoadScene((int)GameLevel.LevelSelect);
        // Two touches are pressed, moved up 20 pixels a frame for five frames, then released. The
        // only check is that no exception is recorded.
        Host.TouchDown(0, new Vector2(100f, 100f));
        Host.TouchDown(1, new Vector2(200f, 100f));
        for (int i = 1; i <= 5; i++)
        {
            Host.Step(1);
            Host.TouchMove(0, new Vector2(100f, 100f + 20f * i));
            Host.TouchMove(1, new Vector2(200f, 100f + 20f * i));
        }
        Host.TouchUp(0);
        Host.TouchUp(1);
        Host.Step(2);
        Assert.Empty(Host.Exceptions);
    }
}
