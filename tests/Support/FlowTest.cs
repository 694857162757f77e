// The base of the flow and marketing tests: the flow's scenes and prefabs are registered, and at the end
// the scene is unloaded as a scene change unloads it, so that its components leave the static events
// they joined (GameData.LevelComplete) before the next test.
using System;
using StandIn;
using UnityEngine;

public abstract class FlowTest : GameTest, IDisposable
{
    protected FlowTest() { FlowScenes.Register(); }

    static void Unload()
    {
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            if (go && go.transform.parent == null) UnityEngine.Object.DestroyImmediate(go);
    }

    // The game quits and starts again on the same device (the same save folder).
    protected void Restart()
    {
        Unload();
        Host.Reset(saveFolder);
        FlowScenes.Register();
    }

    public new void Dispose()
    {
        Unload();
        base.Dispose();
    }
}
