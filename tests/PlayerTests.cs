using StandIn;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void TapOnTheGroundRunsThePlayerThereAndHeStopsIdle()
    {
        PlayerController player = PlayerLevel.Build(
            "................",
            "................",
            "................",
            "..P.............",
            "################");
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 3f));

        PlayerLevel.TapAt(new Vector3(10.5f, 1.5f, 0f));
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Run, 0.5f));
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 5f));
        Host.RunSeconds(1f);

        Assert.Equal(PlayerState.Idle, player.State());
        Assert.InRange(player.transform.position.x, 10.4f, 11.4f);
        Assert.Equal(0f, player.rigidbody.velocity.x, 2);
        Assert.Empty(Host.Exceptions);
    }
}
