/*
 * Follows start-up from the Init scene. The first launch plays the intro, shows loading and
 * reaches Level1; a later launch in the same data folder goes to Menu. Skipping the intro starts
 * loading at once, and the analytics singleton stays single when it is read early.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LaunchTest : GameTest
{
    [Fact]
    public void FirstLaunchPlaysTheIntroThenLoadsTheCityAndLaterLaunchesTheNest()
    {
        // At 18.9 s the intro is still playing with no loading window; at 24.6 s loading stands at
        // 90% in Init; by 25.2 s Level1 is active.
        Do("wait 18.9");
        Assert.NotNull(Active("SkipCutsceneButton"));
        Assert.Null(Active("LoadingWindow"));

        Do("wait 5.7");
        Assert.Equal("Init", SceneManager.GetActiveScene().name);
        Assert.Equal(0.9f, Active("LoadingSlider").GetComponent<Slider>().value);
        Assert.Equal("90%", Active("LoadingPercentage").GetComponent<Text>().text);

        Do("wait 0.6");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.NotNull(Active("GameWindow"));

        // Booting again on the same data folder makes this a later launch, which ends in Menu with
        // the first-launch vault window.
        Host.Shutdown();
        Program.Boot(Application.persistentDataPath);
        Do("wait 26");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.NotNull(Active("VaultWindowFirstLaunch"));
    }

    // A script that reads the analytics singleton in its Awake, before the singleton's own Awake.
    private class AnalyticsReader : MonoBehaviour
    {
        private void Awake()
        {
            _ = TimeAnalyticsController.Instance;
        }
    }

    [Fact]
    public void AnalyticsReadBeforeItsAwakeStaysTheOneInstance()
    {
        Host.Shutdown();
        var analytics = new GameObject("TimeAnalytics");
        // The object is inactive while both components are added, so neither Awake runs until
        // activation; the reader, added first, then asks for Instance.
        analytics.SetActive(false);
        analytics.AddComponent<AnalyticsReader>();
        var controller = analytics.AddComponent<TimeAnalyticsController>();
        analytics.SetActive(true);
        Host.Frame();
        // Unity's == treats a destroyed component as null, so this fails if the controller
        // destroyed itself as a duplicate.
        Assert.True(controller != null);
        Assert.Same(controller, TimeAnalyticsController.Instance);
    }

    [Fact]
    public void SkipStartsLoadingAtOnce()
    {
        Do("wait 1");
        Do("click SkipCutsceneButton");
        Assert.NotNull(Active("LoadingWindow"));

        Do("wait 6.1");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }
}
