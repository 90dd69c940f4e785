using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine and a fresh save folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "match3-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Reset();
        Directory.CreateDirectory(SaveDir);
        Application.persistentDataPath = SaveDir;
    }

    /// <summary>A GameManager with its saver, as the Load scene holds it.</summary>
    protected GameManager NewGameManager()
    {
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.saver = new GameObject("GameSave").AddComponent<SaveState>();
        return manager;
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }
}
