using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its state in statics: tests run one at a time, each on a fresh engine and save folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "robot-game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Reset();
        Engine.PersistentDataPath = saveFolder;
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
    }
}
