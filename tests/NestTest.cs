/*
 * Drives the nest (the Menu scene) and the GameData progression behind it. The tests seed
 * PlayerPrefs and the stored run results, then call Nest.Open to load the scene. They then step
 * through the dialog sequence that hands energy and XP over, and check child growth, level-ups,
 * upgrades, health regeneration, hints and level loading. Anything set in PlayerPrefs or Game must
 * be set before Nest.Open loads the scene. Some checks read private state through reflection, such
 * as the window manager's OnWindowClosed delegate.
 */
using System;
using System.Linq;
using System.Reflection;
using GameAction;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Opens the nest (Menu) as on a later visit: first launch seen, the vault's tutorials done, what a city run stored.
internal static class Nest
{
    private static readonly string[] Steps = { "VaultWindowTutorial2", "VaultWindowTutorial2.2", "VaultWindowTutorial3", "VaultWindowTutorial3.2", "NewSkinPointTutorial", "NewSkinTutorial", "CityButtonTutorial" };

    public static void Open(float energy = 0, int xp = 0)
    {
        PlayerPrefs.SetInt("VaultWindowFirstLaunch_alreadySeen", 1);
        foreach (var step in Steps)
        {
            // The key is the step name plus _Completed, for example CityButtonTutorial_Completed.
            PlayerPrefs.SetInt(step + "_Completed", 1);
        }
        // With the default 0s, Open() stores no run results.
        Game.StoredEnergy = energy;
        Game.StoredXp = xp;
        SceneManager.LoadScene("Menu");
        // Unity's LoadScene finishes on a later frame, so the host is run briefly before Open
        // returns.
        Host.Run(0.1f);
    }

    // The game actions still listening to the window manager's closes.
    public static int ListeningActions()
    {
        // Reads the backing delegate of the private OnWindowClosed field. Null means no
        // subscribers, so 0. Otherwise it counts invocation entries whose Target is a GameAction,
        // so one action subscribed twice counts 2.
        var closed = (Delegate)typeof(WindowManager).GetField("OnWindowClosed", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(WindowManager.Instance);
        return closed == null ? 0 : closed.GetInvocationList().Count(d => d.Target is GameAction.GameAction);
    }
}

public class NestTest : GameTest
{
    private static float SliderValue(string name)
    {
        return Host.FindActive(name).GetComponent<Slider>().value;
    }

    [Fact]
    public void FirstVisitStartsTheCityThenTheVaultTakesTheRunUpgradesRegeneratesAndHints()
    {
        // A plain Menu load, without Nest.Open's flags, offers the first-launch button, and after
        // the wait the scene is Level1.
        SceneManager.LoadScene("Menu");
        Do("wait 0.1");
        Do("click FirstLaunchCityButton");
        Do("wait 6.5");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);

        PlayerPrefs.SetInt("PlayerCurrentXP", 1950);
        PlayerPrefs.SetInt("ChildCurrentXP", 6000);
        PlayerPrefs.SetInt("ChildLevel", 2);
        PlayerPrefs.SetFloat("PlayerHealth", 250f);
        Nest.Open(3000, 100);
        Assert.Null(Active("VaultWindowFirstLaunch"));
        // Accepting the ad offer doubles the stored energy from 3000 to 6000.
        Do("click AdsEnergyAcceptButton");
        Do("wait 0.1");
        Assert.Equal(6000f, Game.StoredEnergy);
        Do("click TakeEnergyAcceptButton");
        Do("wait 1");
        Do("click RaiseChildAcceptButton");
        Do("wait 4");
        // Child XP of 6000 plus 6000 energy gives one child, with 5000 of 7000 left on the slider
        // (12000 - 7000 = 5000).
        Assert.Equal(1, GameData.Instance.ChildsCount);
        Assert.Equal("1", Active("ChildCountText").GetComponent<Text>().text);
        Assert.Equal(5000f / 7000f, SliderValue("ChildSlider"), 3);
        Do("click TakeXPAcceptButton");
        Do("wait 0.1");
        // Once the XP step is accepted, no GameAction is still subscribed to window closes.
        Assert.Equal(0, Nest.ListeningActions());
        Assert.Equal(1, GameData.Instance.PlayerLevel);
        Assert.Equal(1, GameData.Instance.AbilityPoints);

        float health = GameData.Instance.GetPlayerHealthPersentage();
        Do("click UpHeightButton");
        Do("click UpHeightAcceptButton");
        Do("wait 0.1");
        Assert.Null(Active("UpHeightDialogWindow"));
        Assert.Equal(1, GameData.Instance.HeightAbility);
        // Health is compared as a percentage: raising height must leave it unchanged to two
        // decimals. The speed button is then gone.
        Assert.Equal(health, GameData.Instance.GetPlayerHealthPersentage(), 2);
        Assert.Null(Active("UpSpeedButton"));

        var time = Active("TimeText").GetComponent<Text>();
        string before = time.text;
        Do("wait 2");
        // Ordinal comparison only works while the countdown text keeps the same width and digit
        // positions.
        Assert.True(string.CompareOrdinal(time.text, before) < 0, time.text + " after " + before);
        Do("click HealthAdsButton");
        Do("wait 3");
        Assert.Equal(1f, SliderValue("HealthSlider"), 3);
        Assert.Null(Active("TimeText"));

        foreach (var hint in new[] { "Level", "Child", "Speed", "Height", "Resistance" })
        {
            Do("wait 0.6");
            Do("click " + hint + "Button");
            // Level and Child open <name>ButtonHintWindow. The abilities open
            // Vault<name>AbilityButtonHintWindow, for example VaultSpeedAbilityButtonHintWindow.
            Assert.NotNull(Active(hint == "Level" || hint == "Child" ? hint + "ButtonHintWindow" : "Vault" + hint + "AbilityButtonHintWindow"));
        }
    }

    [Fact]
    public void LevelSelectionLoadsTheChosenLevel()
    {
        Nest.Open();
        // Index 0 loads Level1 and is kept in CurrentLevel.
        LevelsManager.LoadGameLevel(0);
        Do("wait 6.5");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Equal(0, LevelsManager.CurrentLevel);
    }

    [Fact]
    public void XPChainsLevelUpsAndChildEnergyGrowsChildrenKeepingTheRest()
    {
        var data = GameData.Instance;
        // A single += of 4400 chains two level-ups, which are saved as PlayerLevel 2 with 2
        // ability points.
        data.PlayerCurrentXP += 4400;
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("AbilityPoints"));

        int grown = 0;
        Action onGrown = () => grown++;
        data.OnChildGrown += onGrown;
        // 15000 child XP fires OnChildGrown twice and keeps 1000, with ChildLevel reading 1
        // afterwards. The handler is removed right away so the singleton keeps no test handler.
        data.ChildCurrentXP += 15000;
        data.OnChildGrown -= onGrown;
        Assert.Equal(2, grown);
        Assert.Equal(2, PlayerPrefs.GetInt("ChildsCount"));
        Assert.Equal(1000, PlayerPrefs.GetInt("ChildCurrentXP"));
        Assert.Equal(1, PlayerPrefs.GetInt("ChildLevel"));
    }

    [Fact]
    public void UpgradesRaiseTheCurvesFromLevelZeroToOne()
    {
        var data = GameData.Instance;
        Assert.Equal(new[] { 500f, 17f, 0.1f, 2000f, 20f }, new[] { data.GetBigzillaStartHealth(), data.GetBigzillaSpeed(), data.GetDamageResistance(), data.GetBigzillaEnergyCapacity(), data.GetPlayerJumpAttackRadius() });
        data.HeightAbility = 1;
        data.SpeedAbility = 1;
        data.ResistanceAbility = 1;
        // One level in each upgrade raises health, resistance, energy capacity and jump radius by
        // a third, and speed by 22.4/22, so 17 becomes about 17.31.
        Assert.Equal(500f * 4 / 3, data.GetBigzillaStartHealth(), 2);
        Assert.Equal(17f * 22.4f / 22, data.GetBigzillaSpeed(), 3);
        Assert.Equal(0.1f * 4 / 3, data.GetDamageResistance(), 4);
        Assert.Equal(2000f * 4 / 3, data.GetBigzillaEnergyCapacity(), 1);
        Assert.Equal(20f * 4 / 3, data.GetPlayerJumpAttackRadius(), 3);
    }

    [Fact]
    public void PausedSequenceHoldsItsStepUntilResumed()
    {
        Nest.Open(3000, 100);
        Do("click AdsEnergyDiscardButton");
        Do("click TakeEnergyAcceptButton");
        var sequence = Active("Sequence").GetComponent<ActionSequenceFiller>();
        // Paused mid-sequence, the child slider must stay still for 3 seconds and the XP dialog
        // must not appear.
        sequence.Pause();
        float held = SliderValue("ChildSlider");
        Do("wait 3");
        Assert.Equal(held, SliderValue("ChildSlider"));
        Assert.Null(Active("TakeXPDialogWindow"));

        sequence.Resume();
        Do("wait 2");
        // After Resume, 3000 energy shows as 3000/7000 on the slider, and accepting the XP stores
        // 100.
        Assert.Equal(3000f / 7000f, SliderValue("ChildSlider"), 3);
        Do("click TakeXPAcceptButton");
        Assert.Equal(100, GameData.Instance.PlayerCurrentXP);
    }

    [Fact]
    public void FastFinishedSequenceAppliesEveryStepAndRemovesItself()
    {
        Nest.Open(3000, 100);
        // FastFinish skips every dialog, still applies 3000 child XP and 100 XP, and removes the
        // Sequence object.
        Active("Sequence").GetComponent<ActionSequenceFiller>().FastFinish();
        Do("wait 0.1");
        Assert.Null(Active("25Window"));
        Assert.Null(Active("TakeEnergyDialogWindow"));
        Assert.Null(Active("TakeXPDialogWindow"));
        Assert.Null(Active("Sequence"));
        Assert.Equal(3000, GameData.Instance.ChildCurrentXP);
        Assert.Equal(100, GameData.Instance.PlayerCurrentXP);
        Assert.Equal(3000f / 7000f, SliderValue("ChildSlider"), 3);
    }
}
