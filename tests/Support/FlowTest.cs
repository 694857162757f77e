// The base of the tests that run in the flow's scenes: the flow's scenes and prefabs are registered.
using StandIn;

public abstract class FlowTest : GameTest
{
    protected FlowTest() { FlowScenes.Register(); }

    // The game quits and starts again on the same device (the same save folder).
    protected void Restart()
    {
        Host.Reset(saveFolder);
        FlowScenes.Register();
    }
}
