using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world, shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host afresh for each test, on empty PlayerPrefs, and keeps what it logs.</summary>
public abstract class HostTest
{
    readonly StringWriter log = new StringWriter();

    protected HostTest()
    {
        Console.SetOut(log);
        var prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        File.Delete(prefs);
        Program.Start(prefs);
    }

    protected string Logged => log.ToString();

    protected int Count(string text) => Logged.Split(text).Length - 1;

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Program.Run(command);
    }

    protected static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>From the main menu (or back to it): Play, the level's button and OnNext; the level is unlocked first.</summary>
    protected static LevelManager Play(int level)
    {
        if (Find<LevelManager>() != null) Run("click LevelManager.OnMainMenu");
        PlayerPrefs.SetInt("unlocklevel", Math.Max(level, PlayerPrefs.GetInt("unlocklevel")));
        Run("click MyMainMenu.OnPlay", "click LevelSelectionManager.OnLevelClick " + level, "click LevelSelectionManager.OnNext");
        return Find<LevelManager>();
    }

    /// <summary>Plays the level, completes it and waits for the complete panel.</summary>
    protected static LevelManager Complete(int level)
    {
        var manager = Play(level);
        Run("click LevelManager.HitOkay", "click LevelManager.levelComplete", "wait 2.1");
        return manager;
    }
}
