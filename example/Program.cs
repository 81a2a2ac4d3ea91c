// The start: does the host's part for the game's scripts: registers the scenes, loads "Init", runs frames and reads typed commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    public static void Main()
    {
        // The seed comes from RANDOM_SEED when it parses as an int, otherwise from the tick count,
        // so setting that variable makes a run's Random sequence repeatable.
        Boot(null, int.TryParse(Environment.GetEnvironmentVariable("RANDOM_SEED"), out int seed) ? seed : Environment.TickCount);
        string line;
        // Reading stops at end of input or at a line that is "quit" once trimmed; the host is shut
        // down after the loop either way.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Execute(line);
        }
        Host.Shutdown();
    }

    public static void Boot(string persistentDataPath = null, int seed = 0)
    {
        // The steps run in order: reset the host, seed Random, register the scenes, then load
        // "Init" and run one frame so the boot scene is running before any command is read.
        Host.Reset(persistentDataPath);
        UnityEngine.Random.InitState(seed);
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Scenes"), "*.json"))
        {
            Host.RegisterScene(Path.GetFileNameWithoutExtension(file), file);
        }
        SceneManager.LoadScene("Init");
        Host.Frame();
    }

    public static void Execute(string line)
    {
        // The line is split on spaces with empty entries dropped, so "click  Play 2" gives the
        // three words click, Play and 2.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Any failure in a command is printed and the loop goes on, such as a missing argument, an
        // unparsable number or no active object.
        try
        {
            switch (words[0])
            {
                case "wait": Host.Run(Number(words[1])); break;
                case "click": Click(Find(words[1], NumberAfterName(words))); break;
                // The commands that change input or a control value run a frame afterwards so the
                // change takes effect; ads, show and unknown commands run none.
                case "axis": CrossPlatformInputManager.SetAxis(words[1], Number(words[2])); Host.Frame(); break;
                case "press": CrossPlatformInputManager.SetButtonDown(words[1]); Host.Frame(); break;
                case "slider": Find(words[1]).GetComponent<Slider>().value = Number(words[2]); Host.Frame(); break;
                case "dropdown": Find(words[1]).GetComponent<Dropdown>().value = int.Parse(words[2]); Host.Frame(); break;
                case "show": Show(words[1], NumberAfterName(words)); break;
                // Any word other than "on" turns rewarded videos off.
                case "ads": AdsManager.RewardedVideoAvailable = words[1] == "on"; break;
                // The menu item is the remaining words joined with single spaces, so an item name
                // may contain spaces, but runs of spaces in it collapse to one.
                case "menu": Menu(Find(words[1]), string.Join(" ", words.Skip(2))); Host.Frame(); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }

    private static float Number(string text)
    {
        // Invariant culture makes "0.5" parse the same whatever the machine's locale is.
        return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static GameObject Find(string name, int number = 0)
    {
        var found = Host.FindActive(name, number);
        // Throwing here lets Execute report the missing object; Show calls Host.FindActive itself
        // so that it can print "not active" instead.
        if (found == null) throw new ArgumentException("no active object named " + name);
        return found;
    }

    // click and show take NAME, or NAME N for the N-th active object of that name.
    private static int NumberAfterName(string[] words)
    {
        // "click Play 2" gives 2 and "click Play" gives 0; a non-numeric third word makes
        // int.Parse throw, and Execute catches it.
        return words.Length > 2 ? int.Parse(words[2]) : 0;
    }

    private static void Click(GameObject target)
    {
        // Every IPointerClickHandler on the target is called directly with a fresh
        // PointerEventData, and then one frame runs.
        Input.SimulateClick();
        foreach (var handler in target.GetComponents<IPointerClickHandler>())
        {
            handler.OnPointerClick(new PointerEventData());
        }
        Host.Frame();
    }

    private static void Menu(GameObject target, string item)
    {
        foreach (var component in target.GetComponents<MonoBehaviour>())
        {
            // Public and non-public instance methods are searched for a ContextMenu attribute
            // whose menuItem matches exactly; the first match is invoked with no arguments and the
            // search stops.
            foreach (var method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var menu = method.GetCustomAttribute<ContextMenu>();
                if (menu != null && menu.menuItem == item)
                {
                    method.Invoke(component, null);
                    return;
                }
            }
        }
        throw new ArgumentException("no context menu " + item + " on " + target.name);
    }

    private static void Show(string name, int number)
    {
        var target = Host.FindActive(name, number);
        if (target == null)
        {
            Console.WriteLine(name + ": not active");
            return;
        }
        Console.WriteLine(name + ": active");
        // Each Text, Slider, Dropdown, AudioSource and Image on the target or its children gets
        // one indented line; the font, clip and sprite names are printed only when those objects
        // are set.
        foreach (var text in target.GetComponentsInChildren<Text>())
        {
            Console.WriteLine("  " + text.name + " text: " + text.text + (text.font ? " font " + text.font.name : ""));
        }
        foreach (var slider in target.GetComponentsInChildren<Slider>())
        {
            Console.WriteLine("  " + slider.name + " slider: " + slider.value + " [" + slider.minValue + ".." + slider.maxValue + "]");
        }
        foreach (var dropdown in target.GetComponentsInChildren<Dropdown>())
        {
            Console.WriteLine("  " + dropdown.name + " dropdown: " + dropdown.value);
        }
        foreach (var audio in target.GetComponentsInChildren<AudioSource>())
        {
            Console.WriteLine("  " + audio.name + " audio: " + (audio.clip ? audio.clip.name : "none") + " volume " + audio.volume + (audio.isPlaying ? " playing" : " stopped"));
        }
        foreach (var image in target.GetComponentsInChildren<Image>())
        {
            Console.WriteLine("  " + image.name + " image: " + (image.sprite ? image.sprite.name : "none") + " fill " + image.fillAmount + (image.enabled ? "" : " (off)"));
        }
    }
}
