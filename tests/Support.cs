using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine and a fresh save folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "match3-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>The game exceptions the engine logged during the test: each one fails it.</summary>
    readonly List<string> exceptions = new List<string>();

    protected GameTest()
    {
        Engine.Log = line => { Console.WriteLine(line); if (line.StartsWith("Exception:")) exceptions.Add(line); };
        Engine.Reset();
        Directory.CreateDirectory(SaveDir);
        Application.persistentDataPath = SaveDir;
    }

    /// <summary>The components of type T on the active objects of the loaded scenes.</summary>
    protected static T[] All<T>() => Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

    /// <summary>A GameManager with its saver, as the Load scene holds it.</summary>
    protected GameManager NewGameManager()
    {
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.saver = new GameObject("GameSave").AddComponent<SaveState>();
        return manager;
    }

    /// <summary>Builds the Load scene (where GameManager lives) and then scene <paramref name="name"/>, as the player does.</summary>
    protected void StartAt(string name)
    {
        Scenes.Register();
        Engine.LoadScene("Load");
        Engine.RunFrames(2);
        if (name != "Load") { Engine.LoadScene(name); Engine.RunFrames(2); }
    }

    /// <summary>Runs player commands, one a line, and returns what they printed.</summary>
    protected string Play(params string[] commands) => string.Join("\n", commands.Select(Program.Run));

    /// <summary>From the Menu with a fresh save folder, creates profile <paramref name="name"/>.</summary>
    protected GameManager MenuWithProfile(string name = "Anna")
    {
        StartAt("Menu");
        Play("type inputField " + name, "click createProfile");
        return GameManager.Instance;
    }

    /// <summary>A new Casual profile on the Map, past the mode choice and the intro comics.</summary>
    protected GameManager MapWithProfile()
    {
        var game = MenuWithProfile();
        Play("click StartMap", "click setCasual", "wait 5", "click skip", "wait 5");
        return game;
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
        Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
    }
}
