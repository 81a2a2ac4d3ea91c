/*
 * Checks how a Level1 run ends. Entering the end trigger opens a dialog that stops time;
 * discarding it resumes the run, and accepting it writes analytics and loads Menu. Other cases
 * cover the percentage in the quick-return dialog and how the ways home behave when no video is
 * available. Console output is captured wherever analytics lines must be read.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EndOfRunTest : GameTest
{
    // The player starts inside the end trigger: it walks out, then turns back into it.
    private static void WalkOutAndBackIntoTheEndTrigger()
    {
        Do("axis Vertical 1");
        Do("wait 1.2");
        Do("axis Vertical -1");
        Do("wait 1.5");
        Do("axis Vertical 0");
    }

    [Fact]
    public void TheEndTriggerOffersTheWayHomeWhileTimeStandsStillAndAcceptGoesToTheNest()
    {
        StartCity();
        // The first two seconds are waited out first, since the trigger is ignored during them.
        Do("wait 2");
        WalkOutAndBackIntoTheEndTrigger();
        Assert.NotNull(Active("EndGameDialogWindow"));
        // Time.time must not move across a one-second wait while the dialog is open.
        var time = Time.time;
        Do("wait 1");
        Assert.Equal(time, Time.time);

        Do("click EndGameDiscardButton");
        Do("wait 0.1");
        Assert.Null(Active("EndGameDialogWindow"));
        Assert.Equal(GameState.Main, Game.Instance.CurrentState);
        Assert.True(Time.time > time);

        // After these two buildings are destroyed, finish_city must report zero undergrounds, one
        // power plant and a rages value of 50.
        Do("menu SmallHouse Destroy");
        Do("menu PowerPlantSmall Destroy");
        WalkOutAndBackIntoTheEndTrigger();
        // Output is captured only around accepting, where the analytics lines are written, and the
        // original writer is restored in finally.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Do("click EndGameAcceptButton");
            Do("wait 7");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("[Analytics] finish_city {undergrounds=0,", log.ToString());
        Assert.Contains(" powerplants=1,", log.ToString());
        Assert.Contains(" rages=50,", log.ToString());
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheEndTriggerIsIgnoredInTheFirstTwoSeconds()
    {
        StartCity();
        // The player stays in the trigger where he starts and never enters it again, so three
        // seconds pass with no dialog and the run stays in Main.
        Do("wait 3");
        Assert.Null(Active("EndGameDialogWindow"));
        Assert.Equal(GameState.Main, Game.Instance.CurrentState);
    }

    [Fact]
    public void TheQuickReturnShowsAnyStoredEnergyAsAtLeastOnePercent()
    {
        StartCity();
        // 0.4% of the energy needed at level 2 (4 of 1000, say) must show as 1%, while exactly
        // zero shows 0%, so any stored energy rounds up to at least one percent.
        Game.StoredEnergy = GameData.Instance.GetRequiredEnergyCount(2) * 0.004f;
        var some = WindowManager.Instance.ShowQuickEndGameDialogWindow();
        Game.StoredEnergy = 0f;
        var none = WindowManager.Instance.ShowQuickEndGameDialogWindow();
        // One frame lets both windows fill in their texts before they are read.
        Host.Frame();

        Assert.EndsWith(": 1%", some.GetComponentsInChildren<Text>().Single(t => t.name == "Description").text);
        Assert.EndsWith(": 0%", none.GetComponentsInChildren<Text>().Single(t => t.name == "Description").text);
    }

    [Fact]
    public void WithoutAVideoTheWaysHomeShowNoInternetAndTheRunGoesOn()
    {
        StartCity();
        Do("axis Horizontal 0.316");
        Do("axis Vertical 1");
        Do("wait 12");
        Do("axis Horizontal 0");
        Do("axis Vertical 0");
        // Six attacks 0.2 s apart at the end of the twelve-second walk, then five seconds of
        // waiting, must bring up the return-to-vault dialog.
        for (int i = 0; i < 6; i++)
        {
            Do("click AttackButton");
            Do("wait 0.2");
        }
        Do("wait 5");
        // With videos off, both the accept button and the settings vault button answer with the
        // one-button no-internet window; discarding keeps the run going in Return, and the scene
        // stays Level1.
        Do("ads off");
        Assert.NotNull(Active("ReturnToVaultDialogWindow"));

        Do("click ReturnToVaultAcceptButton");
        Assert.NotNull(Active("OneButtonDialogWindow"));
        Do("click OneButtonAcceptButton");
        Do("wait 0.1");
        Assert.Null(Active("OneButtonDialogWindow"));
        Do("click ReturnToVaultDiscardButton");
        Assert.Equal(GameState.Return, Game.Instance.CurrentState);
        Do("click PauseButton");
        Do("click SettingsVaultButton");
        Assert.NotNull(Active("OneButtonDialogWindow"));
        Do("wait 7");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }
}
