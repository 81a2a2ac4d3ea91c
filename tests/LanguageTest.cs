/*
 * Covers localization, saved settings and start-up data across restarts. Restart shuts the host
 * down and boots it again on the same data folder, so what the previous launch saved is read back;
 * kept settings, session counts and remote settings are checked this way. The language is set
 * through static fields on XLocalization and restored to English in finally. The localization file
 * path and the remote settings are restored the same way, because static state and files would
 * otherwise carry into later cases.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LanguageTest : GameTest
{
    /// <summary>
    /// Booting on Application.persistentDataPath reuses the current data folder instead of the
    /// fresh one each case starts with.
    /// </summary>
    private static void Restart()
    {
        Host.Shutdown();
        Program.Boot(Application.persistentDataPath);
    }

    /// <summary>
    /// Text of the first Text component on the named active object or its children.
    /// </summary>
    private static string TextOf(string name)
    {
        return Active(name).GetComponentInChildren<Text>().text;
    }

    private static void SetLanguage(int index, string name)
    {
        XLocalization.langIndex = index;
        XLocalization.language = name;
    }

    [Fact]
    public void RussianDialogsAndSoundAndGraphicsChoicesKeptAcrossARestart()
    {
        SetLanguage(1, "Russian");
        try
        {
            // Skipping the cutscene and waiting 6.1 s lets the city load before the pause menu is
            // opened.
            Do("click SkipCutsceneButton");
            Do("wait 6.1");
            Do("click PauseButton");
            Assert.Equal("Настройки", TextOf("Title"));
            Assert.Equal("ВКЛ", TextOf("SettingsSoundButton"));
            Do("click SettingsSoundButton");
            Assert.Equal("ВЫКЛ", TextOf("SettingsSoundButton"));
            // The graphics dropdown starts at index 2; choosing 0 and switching sound off must
            // both survive the restart below.
            Assert.Equal(2, Active("SettingsGraphicsDropdown").GetComponent<Dropdown>().value);
            Do("dropdown SettingsGraphicsDropdown 0");
            Do("ads off");
            Do("click SettingsVaultButton");
            Assert.Equal("Видео недоступно.\nПроверьте подключение к интернету.", TextOf("OneButtonDialogWindow"));

            Restart();
            Do("click SkipCutsceneButton");
            Do("wait 6.1");
            Do("click FirstLaunchCityButton");
            Do("wait 6.1");
            Do("click PauseButton");
            Assert.Equal("ВЫКЛ", TextOf("SettingsSoundButton"));
            Assert.Equal("ВКЛ", TextOf("SettingsMusicButton"));
            Assert.Equal(0, Active("SettingsGraphicsDropdown").GetComponent<Dropdown>().value);
            Do("dropdown SettingsGraphicsDropdown 2");
            // Choosing index 2 again must be saved as quality setting 2.
            Assert.Equal(2, GTAQualitySettingsParams.SavedQualitySetting);
        }
        finally
        {
            SetLanguage(0, "English");
        }
    }

    [Fact]
    public void LocFileSkipsItsHeaderKeepsTheFirstOfDuplicateKeysBreaksLinesAtNLDropsQuotesAndSkipsRowsWithoutTheLanguage()
    {
        // The file is placed under Resources/Localization next to the test binaries, and filePath
        // names it without the extension.
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "parse-test.txt");
        // Rows: a header, a Greeting whose Russian holds <NL>, a second Greeting, a row split by |
        // instead of tabs, a quoted row with a comma inside, and a row with no Russian column.
        File.WriteAllText(file, "Key\tEnglish\tRussian\nGreeting\tHello\tПривет<NL>мир\nGreeting\tHi\tЗдравствуй\nBye|Bye|Пока\nQuoted\t\"Hello, world\"\t\"Привет, мир\"\nEnglishOnly\tAlone\n");
        XLocalization.filePath = "Localization/parse-test";
        try
        {
            SetLanguage(1, "Russian");
            // With Russian chosen, the header is not an entry, so Key comes back unchanged, as do
            // an unknown key and a row lacking Russian; the first Greeting wins with <NL> as a
            // newline, | also splits columns, and surrounding quotes are dropped.
            Assert.Equal("Key", XLocalization.Get("Key"));
            Assert.Equal("Привет\nмир", XLocalization.Get("Greeting"));
            Assert.Equal("Пока", XLocalization.Get("Bye"));
            Assert.Equal("Unknown", XLocalization.Get("Unknown"));
            Assert.Equal("Привет, мир", XLocalization.Get("Quoted"));
            Assert.Equal("EnglishOnly", XLocalization.Get("EnglishOnly"));
        }
        finally
        {
            XLocalization.filePath = "Localization/loc";
            SetLanguage(0, "English");
            File.Delete(file);
        }
    }

    [Fact]
    public void EachVolumeSliderTellsItsOwnListeners()
    {
        StartCity();
        Do("wait 0.1");
        Do("click PauseButton");
        var settings = Active("SoundSettingsPanel").GetComponent<SoundSettings>();
        float music = -1f;
        float sound = -1f;
        // Each listener writes its own variable, starting from -1, so a slider that also fired the
        // other event would show up as a changed value.
        settings.onChangeMusicVolume.AddListener(v => music = v);
        settings.onChangeSoundVolume.AddListener(v => sound = v);
        Do("slider MusicVolumeSlider 0.3");
        Assert.Equal(0.3f, music);
        Assert.Equal(-1f, sound);
        Do("slider SoundVolumeSlider 0.6");
        Assert.Equal(0.6f, sound);
        Assert.Equal(0.3f, music);
    }

    [Fact]
    public void OnceEventsGoOutOnTheFirstLaunchOnlyAndEveryEventCarriesSessionAndTime()
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            // The first launch waits two seconds before skipping; after the restart the skip is
            // immediate.
            Do("wait 2");
            Do("click SkipCutsceneButton");
            Restart();
            Do("click SkipCutsceneButton");
        }
        finally
        {
            Console.SetOut(console);
        }
        // Only cut_scene_break lines are kept: session_n counts launches in this data folder, and
        // first_cut_scene_break appears in session 1 only.
        string[] events = output.ToString().Split('\n').Where(l => l.Contains("cut_scene_break")).Select(l => l.Trim()).ToArray();
        Assert.Equal(new[]
        {
            "[Analytics] cut_scene_break {session_n=1, time=0}",
            "[Analytics] first_cut_scene_break {session_n=1, time=0}",
            "[Analytics] cut_scene_break {session_n=2, time=2}",
        }, events);
    }

    [Fact]
    public void RemoteSettingsSetThePlayerSpeedAndAreWrittenToGameDataThatTheNextLaunchReads()
    {
        // remote-settings.json in the data folder sets the player speed to 30 at boot; after 0.2 s
        // of walking that must be the velocity to two decimal places, and it must be written into
        // gamedata.json.
        string folder = Application.persistentDataPath;
        string remote = Path.Combine(folder, "remote-settings.json");
        float speed = GameData.Instance.GetBigzillaSpeed();
        File.WriteAllText(remote, "{\"PlayerSpeed\":30}");
        try
        {
            Restart();
            Do("click SkipCutsceneButton");
            Do("wait 6.1");
            Do("axis Vertical 1");
            Do("wait 0.2");
            Assert.Equal(30f, Active("Player").GetComponent<Rigidbody>().velocity.magnitude, 2);
            Assert.Contains("\"_playerSpeed\":30.0", File.ReadAllText(Path.Combine(folder, "gamedata.json")));

            // A later launch without remote settings reads the saved game data back.
            File.Delete(remote);
            // Clearing the private static singleton makes GameData.Instance be built again on the
            // next boot, so the 30 read back can come only from gamedata.json.
            typeof(GameData).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            Restart();
            Assert.Equal(30f, GameData.Instance.GetBigzillaSpeed());
        }
        finally
        {
            // The original speed is written back as remote settings and applied by a restart, so
            // the static GameData does not keep 30 for later cases.
            File.WriteAllText(remote, "{\"PlayerSpeed\":" + speed.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}");
            Restart();
        }
    }
}
