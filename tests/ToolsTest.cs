/*
 * Exercises in-game tools through xUnit facts built on GameTest helpers such as StartCity, Do,
 * Active and Host: context-menu commands, navmesh edge lookup, building destruction, player debug
 * actions, camera follow, data binders, font switching, level persistence, XML path lookup and
 * screen-size math. Most facts drive the game with Do command strings (menu, wait, axis, click)
 * and then read object state directly. Children and Set keep the assertions short by listing a
 * named object's direct children and by writing private fields through reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ToolsTest : GameTest
{
    /// <summary>
    /// Returns only the direct children of the active object with that name, in child-index order,
    /// so Last() is the child with the highest index.
    /// </summary>
    private static Transform[] Children(string name)
    {
        var parent = Active(name).transform;
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToArray();
    }

    /// <summary>
    /// Looks the field up on the runtime type only, as a non-public instance field; this is how the
    /// test supplies BindText's text component and format string without the inspector.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    [Fact]
    public void ContextMenusDebugToolsAndBindersWorkInTheCity()
    {
        StartCity();
        var block = Active("RoadBlock").transform;

        Do("menu CarsGenerator PlaceCars");
        var cars = Children("CarsGenerator");
        Assert.InRange(cars.Length, 1, 6);
        foreach (var car in cars)
        {
            Assert.Equal(51f, car.position.x, 3);
            // Every car must sit more than half a unit from the road block along the block's local
            // z axis, that is, outside the blocked strip.
            Assert.True(Mathf.Abs(block.InverseTransformPoint(car.position).z) > 0.5f);
        }
        // The same query within radius 20 fails while AreaBlockedForSpawn is enabled and succeeds
        // once it is disabled, so the component alone is what excludes this area.
        Assert.False(StaticDrivingByRoadsPathBuilder.GetPointOnNavMeshEdge(block.position, 20f, out _, out _));
        block.GetComponent<AreaBlockedForSpawn>().enabled = false;
        Assert.True(StaticDrivingByRoadsPathBuilder.GetPointOnNavMeshEdge(block.position, 20f, out var edge, out _));
        Assert.Equal(new Vector3(40f, 0f, -60f), edge);

        // The short wait lets TestNavMesh place its cubes, which are expected in a line at x 48
        // with the last child at z -160.
        Do("wait 0.1");
        var cubes = Children("TestNavMesh").Where(t => t.name == "Cube").ToArray();
        Assert.True(cubes.Length > 1);
        Assert.All(cubes, c => Assert.Equal(48f, c.position.x, 3));
        Assert.Equal(-160f, cubes.Last().position.z, 3);

        // The chunk reference is taken first so it can be checked through Clear, Setup, Destroy
        // and its later removal.
        var chunk = Children("SmallHouse")[0];
        Do("menu SmallHouse Test Damage");
        Assert.Equal(0.75f, Children("SmallHouse").Last().GetComponent<Image>().fillAmount, 3);
        Do("menu SmallHouse Clear");
        Assert.Null(chunk.GetComponent<Rigidbody>());
        Do("menu SmallHouse Setup");
        // Setup gives the chunk a kinematic Rigidbody and hides it; Destroy then makes that body
        // non-kinematic.
        Assert.True(chunk.GetComponent<Rigidbody>().isKinematic);
        Assert.False(chunk.gameObject.activeSelf);
        Do("menu SmallHouse Destroy");
        Assert.True(Active("SmallHouse").GetComponent<DestructibleBuilding>().IsDead);
        Assert.False(chunk.GetComponent<Rigidbody>().isKinematic);
        Do("wait 1.5");
        // Unity's overloaded == reports a destroyed object as null even though the C# reference is
        // still set, which Assert.Null would not detect.
        Assert.True(chunk == null);

        var player = Game.PlayerHealth;
        Do("menu Player Test damage");
        // One test hit of 100 is scaled by one minus the damage resistance; with a resistance of
        // 0.2, health goes from 500 to 420.
        Assert.Equal(500f - 100f * (1f - GameData.Instance.GetDamageResistance()), player.CurrentHealth, 3);
        Do("menu Player Test add health");
        Assert.Equal(500f, player.CurrentHealth);
        var rage = player.RageCount;
        Do("menu Player Test add rage");
        Assert.Equal(rage + 10f, player.RageCount);

        Do("axis Vertical 1");
        Do("wait 0.5");
        Do("axis Vertical 0");
        // After half a second of forward input, the camera is expected at a fixed offset of (0,
        // 30, 40) from the player.
        Assert.Equal(Game.Player.transform.position + new Vector3(0f, 30f, 40f), Active("Main Camera").transform.position);

        var bar = new GameObject("Bar").AddComponent<BindSlider>();
        var label = new GameObject("Label").AddComponent<BindText>();
        Set(label, "_textComponent", label.GetComponent<Text>());
        Set(label, "_formatString", "HP {0}");
        var value = new SerializedFloatProperty();
        var max = new SerializedFloatProperty();
        max.Value = 20f;
        var shown = new Property<object>();
        bar.BindData(value, max);
        label.BindData(shown);
        // Values set after BindData reach the widgets; "HP {0}" formatted with 42 gives "HP 42".
        value.Value = 7f;
        shown.Value = 42;
        Assert.Equal(7f, bar.GetComponent<Slider>().value);
        Assert.Equal(20f, bar.GetComponent<Slider>().maxValue);
        Assert.Equal("HP 42", label.GetComponent<Text>().text);
        // After UnbindData, later changes to the property no longer reach the text.
        label.UnbindData();
        shown.Value = 1;
        Assert.Equal("HP 42", label.GetComponent<Text>().text);

        // Opening the pause window makes Title active so that its font can be read.
        Do("click PauseButton");
        Do("menu FontsManager ChangeFont");
        Assert.Equal("LatinFont", Active("Title").GetComponent<Text>().font.name);
        Do("menu WindowManager Change");
        Assert.Equal("DebugFont", Active("Title").GetComponent<Text>().font.name);
    }

    [Fact]
    public void SliderBinderShowsAStartAboveTheOldMaximumAndBindsAgainAfterUnbinding()
    {
        // Unity's Slider starts with a maximum of 1, so seeing 5 shows that the bound maximum of
        // 10 is applied before the value and the value is not clamped.
        var bar = new GameObject("Bar").AddComponent<BindSlider>();
        var value = new SerializedFloatProperty();
        var max = new SerializedFloatProperty();
        value.Value = 5f;
        max.Value = 10f;
        bar.BindData(value, max);
        Assert.Equal(5f, bar.GetComponent<Slider>().value);
        // Binding again after UnbindData must leave the slider listening, so the change to 8 still
        // shows.
        bar.UnbindData();
        bar.BindData(value, max);
        value.Value = 8f;
        Assert.Equal(8f, bar.GetComponent<Slider>().value);
    }

    [Fact]
    public void FontsManagerLeavesACopyOfAnIgnoredObjectAlone()
    {
        StartCity();
        Do("wait 0.1");
        Do("click PauseButton");
        // The clone is named "Title(Clone)", not "Title"; its font stays null while Graphics
        // switches to LatinFont.
        var copy = Object.Instantiate(Active("Title"), Active("Title").transform.parent);
        Active("FontsManager").GetComponent<FontsManager>().ignoredGameObjectsWithNames.Add("Title");
        Do("menu FontsManager ChangeFont");
        Assert.Equal("Title(Clone)", copy.name);
        Assert.Null(copy.GetComponent<Text>().font);
        Assert.Equal("LatinFont", Active("Graphics").GetComponent<Text>().font.name);
    }

    [Fact]
    public void LevelsManagerKeepsStatusAndProgressAndTakesTheLevelFromTheScene()
    {
        // Status and progress for level 2 must survive a Host shutdown and a boot on the same
        // persistent data path, while level 1 stays false.
        Assert.False(LevelsManager.GetStatus(2));
        LevelsManager.SetStatus(2, true);
        LevelsManager.SetProgress(2, 3);
        Host.Shutdown();
        Program.Boot(Application.persistentDataPath);
        Assert.True(LevelsManager.GetStatus(2));
        Assert.False(LevelsManager.GetStatus(1));
        Assert.Equal(3, LevelsManager.GetProgress(2));
        Assert.True(LevelsManager.OneSceneForAllLevels);
        Assert.False(LevelsManager.HasLevels);

        LevelsManager.LoadGameLevel(2);
        Assert.Equal(2, LevelsManager.CurrentLevel);
        SceneManager.LoadScene("Level1");
        // One frame lets the Level1 scene load finish before LoadLevel runs.
        Host.Frame();
        // A name that is not a level scene keeps level 2; "Level7" sets it to 1.
        LevelsManager.LoadLevel("Vault");
        Assert.Equal(2, LevelsManager.CurrentLevel);
        LevelsManager.LoadLevel("Level7");
        Assert.Equal(1, LevelsManager.CurrentLevel);
    }

    [Fact]
    public void XmlPathsAlternateKeysAndListIndexesAndListsPopTheLastNode()
    {
        var first = new XMLNode { ["name"] = "A" };
        var second = new XMLNode { ["name"] = "B" };
        var cities = new XMLNodeList();
        // Push returns the new count of the list.
        Assert.Equal(1, cities.Push(first));
        Assert.Equal(2, cities.Push(second));
        var root = new XMLNode { ["cities"] = cities, ["title"] = "Map" };

        // Keys and list indexes alternate along '>': cities gives the list, 1 picks the second
        // node, and name yields "B".
        Assert.Equal("B", root.GetValue("cities>1>name"));
        Assert.Same(first, root.GetNode("cities>0"));
        Assert.Same(cities, root.GetNodeList("cities"));
        Assert.Equal("Map", root.GetValue("title"));
        // GetValue gives null both for a key that holds a list and for a key that is absent.
        Assert.Null(root.GetValue("cities"));
        Assert.Null(root.GetValue("missing"));

        // Pop returns the node pushed last and removes it, leaving one node.
        Assert.Same(second, cities.Pop());
        Assert.Single(cities);
    }

    [Fact]
    public void ScreenSizeIsTheDiagonalInInchesAndAPhoneIsNoTablet()
    {
        Assert.Equal(440f, AndroidScreenInfo.XDPI);
        // 1920 by 1080 pixels have a diagonal of about 2202.9 pixels, which at 440 dpi is about
        // 5.0 inches; that size is expected to count as a phone.
        Assert.Equal(Mathf.Sqrt(1920f * 1920f + 1080f * 1080f) / 440f, AndroidScreenInfo.size, 4);
        Assert.False(AndroidScreenInfo.isTablet);
    }
}
