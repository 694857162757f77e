using StandIn;
using UnityEngine;
using Xunit;

public class EngineLoopTests : GameTest
{
    [Fact]
    public void AutoRotateTurnsAtItsSpeedUntilDestroyed()
    {
        AutoRotate rotate = Host.Build(() => new GameObject("Fan blade").AddComponent<AutoRotate>());
        rotate.speed = 90f;
        Host.RunSeconds(1f);
        Assert.Equal(90f, rotate.transform.localEulerAngles.y, 1);
        Object.Destroy(rotate.gameObject);
        Host.Step();
        Assert.True(rotate == null);
    }
}
