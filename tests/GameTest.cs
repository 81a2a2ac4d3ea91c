using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts clean: no objects, empty PlayerPrefs in a new folder, time 0, the scenes registered, "Init" loaded.
public abstract class GameTest
{
    protected GameTest()
    {
        // A city run's figures are static in Game and would outlive the previous test's scenes.
        Game.StoredEnergy = 0f;
        Game.StoredXp = 0;
        Program.Boot(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
    }

    protected static void Do(string command)
    {
        Program.Execute(command);
    }

    protected static GameObject Active(string name)
    {
        return Host.FindActive(name);
    }
}
