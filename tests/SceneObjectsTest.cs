/*
 * Loads the nest and city scenes and checks what their components produce. It covers the font
 * chosen by language, nest music muted from the city's settings, nest objects gated by player
 * level, animator parameters for attacks and soldiers, and exactly one active prop variant. The
 * static XLocalization language is changed inside try/finally, so the rest of the test and later
 * tests run in English.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Scene components: the nest's font, music, level objects and debug button; the city's animator behaviours and variant group.
public class SceneObjectsTest : GameTest
{
    private static AudioSource Music(string name)
    {
        return Active(name).GetComponent<AudioSource>();
    }

    [Fact]
    public void NestShowsTheLanguagesFontPlaysItsMusicShowsLevelObjectsFromTheirLevelAndHasADebugButton()
    {
        XLocalization.langIndex = 3;
        XLocalization.language = "Chinese";
        try
        {
            SceneManager.LoadScene("Menu");
            Do("wait 0.1");
            Assert.Equal("ChineseFont", Active("FirstLaunchCityButton").GetComponentInChildren<Text>().font.name);
        }
        finally
        {
            XLocalization.langIndex = 0;
            XLocalization.language = "English";
        }
        Assert.True(Music("NestMusic").isPlaying);
        Assert.Equal(1f, Music("NestMusic").volume);
        Assert.Null(Active("NestLevel2"));
        Assert.Null(Active("NestLevel3"));

        StartCity();
        Do("wait 0.1");
        Do("click PauseButton");
        Do("click SettingsMusicButton");
        PlayerPrefs.SetInt("PlayerLevel", 1);
        Nest.Open();
        Assert.True(Music("NestMusic").isPlaying);
        // The music toggle in the city's pause settings carries over: the nest music still plays
        // but at volume 0.
        Assert.Equal(0f, Music("NestMusic").volume);
        // PlayerLevel 1 shows NestLevel2 but not NestLevel3.
        Assert.NotNull(Active("NestLevel2"));
        Assert.Null(Active("NestLevel3"));

        // FindObjectsOfTypeAll also finds the inactive debug button, which must be activated
        // before it can be clicked.
        Resources.FindObjectsOfTypeAll<AddChildButton>().Single().gameObject.SetActive(true);
        Do("click AddChildButton");
        Assert.Equal(1, GameData.Instance.ChildsCount);
    }

    [Fact]
    public void CityAttacksCycleTheAttackIndexSoldiersGetARandomIndexAndSpeedAndOneVariantIsActive()
    {
        StartCity();
        var animator = Active("Player").GetComponent<Animator>();
        Do("wait 0.1");
        Assert.Equal(1f, animator.GetFloat("idleIndex"));
        var indexes = new List<float>();
        for (int i = 0; i < 3; i++)
        {
            Do("click AttackButton");
            Do("wait 0.1");
            indexes.Add(animator.GetFloat("attackIndex"));
            Do("wait 2");
        }
        // Three attacks set the attack index to 1, 2, then 0, so it wraps after 2, and the idle
        // index is back at 1.
        Assert.Equal(new[] { 1f, 2f, 0f }, indexes);
        Assert.Equal(1f, animator.GetFloat("idleIndex"));

        var soldier = RewardTest.BringUnitToPlayer().GetComponent<Animator>();
        Do("wait 0.1");
        // Soldier speed is randomized within 0.8 to 1.2 but must not be exactly 1. The idle index
        // falls within 0 to 2.
        Assert.InRange(soldier.speed, 0.8f, 1.2f);
        Assert.NotEqual(1f, soldier.speed);
        Assert.InRange(soldier.GetFloat("idleIndex"), 0f, 2f);

        Assert.Single(new[] { "PropVariant1", "PropVariant2", "PropVariant3" }, name => Active(name) != null);
    }
}
