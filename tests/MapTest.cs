/*
 * Exercises the nest's world map and loot: sending an offspring to capture a city, the capture
 * countdown, collecting the reward and saving the capture state, then loot schemes chosen by
 * weight and how their items add to XP, ability points and skin points. Nest.Open builds the nest
 * in each case. Capture times are shortened by setting a city's Seconds directly, so the countdown
 * ends within a short wait, and a restart on the same data folder shows what was saved through
 * PlayerPrefs.
 */
using System.Linq;
using LootBox;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTest : GameTest
{
    [Fact]
    public void OffspringCapturesACityWhoseRewardIsCollectedAndKeptOverARestart()
    {
        // One offspring is available; sending it to city 0 uses it up and starts the countdown,
        // which reads 19:59 after 0.1 s.
        PlayerPrefs.SetInt("ChildsCount", 1);
        Nest.Open();
        Do("click MapButton");
        Do("click CityButton0");
        Do("wait 0.1");
        Assert.Equal(0, GameData.Instance.ChildsCount);
        Assert.NotNull(Active("Processing"));
        Assert.Equal("19:59", Active("Time").GetComponent<Text>().text);

        // Cutting the remaining time to 1 s lets the capture finish during the 1.1 s wait; the map
        // button is then highlighted while the captured count is still 0, since the reward is not
        // yet collected.
        WorldMapManager.Instance.GetCityData(0).Seconds = 1f;
        Do("click MapBackButton");
        Do("wait 1.1");
        Assert.True(Active("MapButton").GetComponent<HighlightImage>().enabled);
        Assert.Equal("0", Active("CapturedCitiesText").GetComponent<Text>().text);

        // Clicking the finished city collects its reward: one loot entry and some XP.
        Do("click MapButton");
        Do("click CityButton0");
        Assert.Single(LootController.Instance.currentLoot);
        Assert.True(GameData.Instance.PlayerCurrentXP > 0);
        // City 1, with no offspring left, brings up the hint window; after it is clicked, no
        // listening action may remain.
        Do("click CityButton1");
        Do("wait 0.1");
        Assert.NotNull(Active("MapButtonHintWindow"));
        Do("wait 0.6");
        Do("click MapButtonHintWindow");
        Assert.Equal(0, Nest.ListeningActions());
        Do("click MapBackButton");
        Do("wait 1.1");
        // With the reward collected, the city counts as captured and the highlight goes off.
        Assert.Equal("1", Active("CapturedCitiesText").GetComponent<Text>().text);
        Assert.False(Active("MapButton").GetComponent<HighlightImage>().enabled);

        // After a restart the city is read back as done and counted as captured.
        Host.Shutdown();
        Program.Boot(Application.persistentDataPath);
        Nest.Open();
        Assert.Equal(CityCaptureProgress.done, WorldMapManager.Instance.GetCityData(0).CaptureProgress);
        Assert.Equal(1, WorldMapManager.Instance.GetCapturedCount());
    }

    [Fact]
    public void CaptureRunsOnUnscaledTimeWhileTheMapIsClosedAndIsSavedByIndex()
    {
        Nest.Open();
        var city = WorldMapManager.Instance.GetCityData(2);
        // Setting the state to processing resets Seconds to the full capture time.
        city.CaptureProgress = CityCaptureProgress.processing;
        Assert.Equal(GameData.Instance.CityCaptureTime, city.Seconds);

        city.Seconds = 1f;
        // With timeScale at 0 the countdown still runs on unscaled time: after 0.5 s it has 0.4 to
        // 0.6 s left, and the PlayerPrefs keys ending in the city index hold type 2 and the same
        // seconds.
        Time.timeScale = 0f;
        Host.Run(0.5f);
        Assert.Equal(CityCaptureProgress.processing, city.CaptureProgress);
        Assert.Equal(2, PlayerPrefs.GetInt("WorldMapWindowTypeButton2"));
        Assert.Equal(city.Seconds, PlayerPrefs.GetFloat("WorldMapWindowTimeButton2", -1f));
        Assert.InRange(city.Seconds, 0.4f, 0.6f);

        // Another 0.6 s passes the end: the city is captured with 0 s left, one reward is pending,
        // and its saved type becomes 3.
        Host.Run(0.6f);
        Assert.Equal(CityCaptureProgress.captured, city.CaptureProgress);
        Assert.Equal(0f, city.Seconds);
        Assert.Equal(1, WorldMapManager.Instance.GetRewardedCound());
        Assert.Equal(3, PlayerPrefs.GetInt("WorldMapWindowTypeButton2"));
    }

    [Fact]
    public void LootPicksSchemesByWeightAndAppliesThem()
    {
        Nest.Open();
        var loot = LootController.Instance;
        var schemes = loot.GetComponentsInChildren<LootItemScheme>();
        var small = schemes.First(s => s.name == "SmallExp");
        var big = schemes.First(s => s.name == "BigExp");
        // Five loots are made with only BigExp weighted, then five with only SmallExp; the list
        // starts empty and fills in that order, so the first five end in 500 to 999 experience and
        // the next five in 100 to 299.
        foreach (var only in new[] { big, small })
        {
            small.weight = only == small ? 1f : 0f;
            big.weight = only == big ? 1f : 0f;
            for (int i = 0; i < 5; i++)
            {
                loot.CreateLoot();
            }
        }
        Assert.All(loot.currentLoot.Take(5), c => Assert.InRange(c.items.Last().amount, 500, 999));
        Assert.All(loot.currentLoot.Skip(5), c => Assert.InRange(c.items.Last().amount, 100, 299));
        // With every weight at 0, a loot is still made and its last item is experience.
        small.weight = big.weight = 0f;
        loot.CreateLoot();
        Assert.Equal(LootType.exp, loot.currentLoot.Last().items.Last().type);

        // Null items are skipped. The sums must match what was applied: XP equals all experience,
        // ability points equal upgrade points plus the player level, and skin points equal the new
        // points over all skins.
        var items = loot.currentLoot.SelectMany(c => c.items).Where(i => i != null).ToList();
        Assert.Equal(items.Where(i => i.type == LootType.exp).Sum(i => i.amount), GameData.Instance.PlayerCurrentXP);
        Assert.Equal(items.Where(i => i.type == LootType.upgradePoint).Sum(i => i.amount) + GameData.Instance.PlayerLevel, GameData.Instance.AbilityPoints);
        Assert.Equal(items.OfType<LootSkinPoint>().Sum(i => i.amount), Skins.SkinController.Instance.GetAllSkinnedObjects().SelectMany(o => o.GetAllSkins()).Sum(s => s.NewPoints));
    }
}
