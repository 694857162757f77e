// The base of every test: a fresh engine stand-in with its own save folder.
using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset(saveFolder);
        Host.EchoLog = false;
    }

    public void Dispose()
    {
        Host.Reset(saveFolder);
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
    }
}
