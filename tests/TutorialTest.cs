/*
 * Checks the tutorial flow through GameTest helpers: the first-city hint chain and the vault steps
 * across restarts, the queue rules of AddTutorial and RemoveTutorial, and forced steps started by
 * a TestTutorial object. Restart shuts the Host down and boots again on the same persistent data
 * path, so saved tutorial progress carries into the next run, and the first fact depends on the
 * order of its three runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTest : GameTest
{
    /// <summary>
    /// These three hints are forced together; the last fact expects them to show one at a time.
    /// </summary>
    private static readonly string[] ForcedHints = { "BuildingTutorial", "RageTutorial", "EnergyTutorial" };

    private static void Restart()
    {
        Host.Shutdown();
        Program.Boot(Application.persistentDataPath);
    }

    [Fact]
    public void FirstCityShowsHintsInTurnAndTheNestRevealsItsPartsAsStepsStart()
    {
        Do("click SkipCutsceneButton");
        Do("wait 8");
        Assert.NotNull(Active("HealthTutorial"));
        Assert.Null(Active("ElectrostationMarkerTutorial"));
        Do("click HealthTutorial");
        Do("wait 1");
        Assert.Null(Active("HealthTutorial"));
        Assert.NotNull(Active("ElectrostationMarkerTutorial"));
        Do("click ElectrostationMarkerTutorial");
        Do("wait 1");
        // Attack buttons stay hidden until the player moves; three seconds of forward input brings
        // up BuildingTutorial and both attack buttons.
        Assert.Null(Active("AttackButton"));
        Do("axis Vertical 1");
        Do("wait 3");
        Do("axis Vertical 0");
        Assert.NotNull(Active("BuildingTutorial"));
        Assert.NotNull(Active("AttackButton"));
        Assert.NotNull(Active("JumpAttackButton"));
        Do("click BuildingTutorial");
        Do("wait 1");

        // In the second run the hints finished earlier must not come back.
        Restart();
        Do("click SkipCutsceneButton");
        Do("wait 10");
        Do("click FirstLaunchCityButton");
        Do("wait 10");
        Assert.NotNull(Active("GameWindow"));
        Assert.NotNull(Active("AttackButton"));
        Assert.Null(Active("HealthTutorial"));
        Assert.Null(Active("ElectrostationMarkerTutorial"));

        // In the third run each vault step reveals one more part of the UI in turn: MapButton,
        // then LevelSliderContainer, then Abilities.
        Restart();
        Do("click SkipCutsceneButton");
        Do("wait 10");
        Assert.NotNull(Active("VaultWindowTutorial2"));
        Assert.NotNull(Active("ChildSliderContainer"));
        Assert.Null(Active("MapButton"));
        Do("click VaultWindowTutorial2");
        Do("wait 2");
        Assert.NotNull(Active("VaultWindowTutorial3.2"));
        Assert.NotNull(Active("MapButton"));
        Assert.Null(Active("LevelSliderContainer"));
        Do("click VaultWindowTutorial3.2");
        Do("wait 2");
        Assert.NotNull(Active("VaultWindowTutorial2.2"));
        Assert.NotNull(Active("LevelSliderContainer"));
        Assert.Null(Active("Abilities"));
        Do("click VaultWindowTutorial2.2");
        Do("wait 2");
        // Exactly one ShowMapTutorial handler may be subscribed to OnStepCompleted, so the map
        // step cannot fire twice.
        Assert.Single(Tutorial.Instance.OnStepCompleted.GetInvocationList(), d => d.Target is GameAction.ShowMapTutorial);
        Assert.NotNull(Active("VaultWindowTutorial3"));
        Assert.NotNull(Active("Abilities"));
    }

    [Fact]
    public void QueueKeepsOneCopyOfAKnownOpenStepAndRemoveTakesItOffWithoutStoppingTheRunningOne()
    {
        StartCity("HealthTutorial", "ElectrostationMarkerTutorial");
        var tutorial = Tutorial.Instance;
        tutorial.AddTutorial("BuildingTutorial");
        Do("wait 0.1");
        Assert.NotNull(Active("BuildingTutorial"));

        tutorial.AddTutorial("RageTutorial");
        // RageTutorial is added twice, yet the single successful remove and its absence later show
        // that only one copy is queued.
        tutorial.AddTutorial("RageTutorial");
        tutorial.AddTutorial("EnergyTutorial");
        tutorial.AddTutorial("NoSuchTutorial");
        tutorial.AddTutorial("HealthTutorial");
        tutorial.AddTutorial("BuildingTutorial");
        // Removing a name that is unknown, that is running (BuildingTutorial) or that is
        // HealthTutorial returns false, and the running window stays open.
        Assert.False(tutorial.RemoveTutorial("NoSuchTutorial"));
        Assert.False(tutorial.RemoveTutorial("HealthTutorial"));
        Assert.False(tutorial.RemoveTutorial("BuildingTutorial"));
        Assert.True(tutorial.RemoveTutorial("RageTutorial"));
        Assert.NotNull(Active("BuildingTutorial"));

        Do("wait 0.5");
        Do("click BuildingTutorial");
        Do("wait 1");
        // With RageTutorial removed, EnergyTutorial comes next, and neither RageTutorial nor its
        // container ever appears.
        Assert.NotNull(Active("EnergyTutorial"));
        Do("click EnergyTutorial");
        Do("wait 2");
        Assert.Null(Active("RageTutorial"));
        Assert.Null(Active("RageContainer"));
    }

    [Fact]
    public void ForcedStepsStartAtOnceTogetherAndEachWindowShowsOnce()
    {
        StartCity("HealthTutorial", "ElectrostationMarkerTutorial");
        Host.AllObjects.First(o => o.name == "TestTutorial").SetActive(true);
        // Forced steps start about two seconds after TestTutorial is activated: nothing at 1.9
        // seconds, all three containers by 2.1.
        Do("wait 1.9");
        Assert.Null(Active("AttackButton"));
        Do("wait 0.2");
        Assert.NotNull(Active("AttackButton"));
        Assert.NotNull(Active("RageContainer"));
        Assert.NotNull(Active("EnergyContainer"));

        Do("wait 0.5");
        // The loop runs once per forced hint; on each pass exactly one of them must be shown, and
        // clicking it lets the next one appear.
        foreach (var _ in ForcedHints)
        {
            var shown = ForcedHints.Where(h => Active(h) != null).ToArray();
            Assert.Single(shown);
            Do("click " + shown[0]);
            Do("wait 1");
        }
        Do("wait 2");
        Assert.DoesNotContain(ForcedHints, h => Active(h) != null);
        // After all three are clicked, none stays open and each one's progress is recorded.
        Assert.True(ForcedHints.All(h => Tutorial.Instance.GetTutorialProgress(h)));
    }
}
