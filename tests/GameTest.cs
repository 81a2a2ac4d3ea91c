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

    // Level1 for a player who has completed the given tutorial steps, by default every city step, so no hint window pauses the run.
    protected static void StartCity(params string[] completed)
    {
        if (completed.Length == 0)
        {
            completed = new[] { "HealthTutorial", "ElectrostationMarkerTutorial", "BuildingTutorial", "ArmyTutorial", "ArmyTutorial2", "RageTutorial", "RageMaxTutorial", "EnergyTutorial", "InGroundTutorial", "ReturnToVaultTutorial" };
        }
        foreach (var step in completed)
        {
            PlayerPrefs.SetInt(step + "_Completed", 1);
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level1");
        Host.Frame();
    }

    protected static GameObject Active(string name)
    {
        return Host.FindActive(name);
    }
}
