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
