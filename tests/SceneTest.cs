/*
 * Base fixture for scene tests: the constructor resets the engine and the game's static state,
 * helpers load scenes, advance frames and invoke script methods, and Dispose fails the test if any
 * logged line starts with "exception". Tests run one at a time because they share this static
 * state.
 */
using System;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a new run on the example's scenes; no script may throw.</summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        // The reset comes before registering scenes, so each test starts from an empty run.
        Engine.Reset();
        Scenes.Register();
        MadLevel.arguments = MadLevel.currentLevelName = MadLevel.currentGroupName = null;
        PlayerController.stopPlayer = PlayerController.attack = PlayerController.attack2 = PlayerController.attack3 = false;
        gameplay.count = 0;
    }

    public void Dispose()
    {
        // xUnit calls this after each test body.
        Assert.DoesNotContain(Engine.said, line => line.StartsWith("exception"));
    }

    protected static void Load(string scene)
    {
        Engine.Load(scene);
        Engine.Frame();
    }

    protected static void Level(string name)
    {
        MadLevel.LoadLevelByName(name);
        Engine.Step();
    }

    protected static void Seconds(double seconds)
    {
        // For example, with a frame time of 0.02, 1.5 seconds rounds to 75 frames.
        for (int i = (int)Math.Round(seconds / Engine.frameTime); i > 0; i--) Engine.Frame();
    }

    protected static void Click<T>(string method) where T : Component
    {
        Engine.Call(Script<T>(), method);
        Engine.Step();
    }

    protected static T Script<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
    protected static GameObject Find(string name) { return Engine.Find(name); }
    protected static bool Active(string name) { return Find(name).activeInHierarchy; }
    /// <summary>
    /// Reads only the first Behaviour component on the object.
    /// </summary>
    protected static bool On(string name) { return Find(name).GetComponent<Behaviour>().enabled; }
    protected static bool Said(string line) { return Engine.said.Contains(line); }
}
