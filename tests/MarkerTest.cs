/*
 * Drives the city and menu scenes through Do command strings to check the on-screen target
 * markers, notifications and alert windows. Markers are found by reading each UITargetMarker's
 * private target field through reflection, so every lookup depends on that field's name and on it
 * holding a Transform. The placement tests call City first, then move a target to a chosen point
 * in camera space and compare the local positions of the marker, arrow and text. Notifications and
 * alerts are opened through their static Show methods and closed by clicks or by waiting out their
 * time.
 */
using System.Linq;
using System.Reflection;
using UIMarker;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MarkerTest : GameTest
{
    /// <summary>
    /// NonPublic only: if the field is renamed or made public, GetField returns null and every
    /// marker lookup below throws.
    /// </summary>
    private static readonly FieldInfo TargetField = typeof(UITargetMarker).GetField("target", BindingFlags.Instance | BindingFlags.NonPublic);

    private static void City()
    {
        // Each marker test starts from this same city, with the same named tutorials passed in.
        StartCity("HealthTutorial", "ElectrostationMarkerTutorial", "BuildingTutorial", "ArmyTutorial", "ArmyTutorial2", "RageTutorial", "RageMaxTutorial", "EnergyTutorial");
        Do("wait 0.1");
    }

    private static UITargetMarker[] Markers()
    {
        // This is a snapshot taken at call time, so a marker created later is not in the array.
        return Host.AllObjects.Select(o => o.GetComponent<UITargetMarker>()).Where(m => m != null).ToArray();
    }

    private static UITargetMarker MarkerOf(string target)
    {
        // Single throws when no marker, or more than one, targets an object of that name, so each
        // call also checks that the name is unique. A marker with a null target throws on .name.
        return Markers().Single(m => ((Transform)TargetField.GetValue(m)).name == target);
    }

    private static bool Shown(UITargetMarker marker)
    {
        // Both parts must hold. GetComponentInChildren skips inactive objects by default, so an
        // inactive text object also counts as not shown.
        return marker.GetComponent<Image>().enabled && marker.GetComponentInChildren<UITargetMarkerText>() != null;
    }

    // Puts the target where the marker aims (its 5-unit world offset above it) at a point given in camera space.
    private static void PlaceSeenFromCamera(string target, Vector3 cameraLocal)
    {
        Active(target).transform.position = Camera.main.transform.TransformPoint(cameraLocal) - new Vector3(0f, 5f, 0f);
        // The short wait comes before the caller's assertions, so they read the marker after the
        // move.
        Do("wait 0.1");
    }

    private static void AssertElement(Component element, float x, float y)
    {
        // With a precision of 2, xUnit rounds both values to two decimals before comparing them.
        Assert.Equal(x, element.transform.localPosition.x, 2);
        Assert.Equal(y, element.transform.localPosition.y, 2);
    }

    // The arrow sits at (x, y) from the marker and points that way.
    private static void AssertArrow(Component arrow, float x, float y)
    {
        AssertElement(arrow, x, y);
        // Rotating the up vector gives the direction the arrow's tip faces. For example, (-50, 0)
        // expects (-1, 0), which is up turned a quarter turn.
        var pointing = arrow.transform.localRotation * Vector3.up;
        // For a corner such as (-50, 50) the expected direction is about (-0.707, 0.707).
        var expected = new Vector3(x, y, 0f).normalized;
        Assert.Equal(expected.x, pointing.x, 3);
        Assert.Equal(expected.y, pointing.y, 3);
    }

    [Fact]
    public void CityMarkersTrackPowerPlantsAndUnitsHideFarAwayAndGoWithTheirTarget()
    {
        City();
        var small = MarkerOf("PowerPlantSmall");
        var main = MarkerOf("PowerPlantMain");
        Assert.StartsWith("UITargetMarkerBlue", small.name);
        Assert.StartsWith("UITargetMarkerBlue", main.name);
        Assert.True(Shown(small));
        Assert.Equal("67", small.GetComponentInChildren<Text>().text);

        // Holding the horizontal axis at -1 for 2.5 seconds hides only the small plant's marker.
        // The vertical input afterwards makes it show again.
        Do("axis Horizontal -1");
        Do("wait 2.5");
        Do("axis Horizontal 0");
        Assert.False(Shown(small));
        Assert.True(Shown(main));

        Do("axis Vertical 1");
        Do("wait 4");
        Do("axis Vertical 0");
        Assert.True(Shown(small));
        var soldier = RewardTest.BringUnitToPlayer();
        Do("wait 0.5");
        // Matched by Transform reference, not by name, so this finds this soldier's marker even if
        // other objects share its name.
        var unit = Markers().Single(m => (Transform)TargetField.GetValue(m) == soldier.transform);
        Assert.StartsWith("UITargetMarkerRed", unit.name);
        Assert.True(Shown(unit));
        var distance = Vector3.Distance(((Transform)TargetField.GetValue(unit)).position, Active("Player").transform.position);
        // The number is parsed and allowed 1 unit either side of the real target-to-player
        // distance. For example, a real 6.4 accepts text from 5.4 to 7.4.
        Assert.InRange(float.Parse(unit.GetComponentInChildren<Text>().text), distance - 1f, distance + 1f);

        Do("menu PowerPlantSmall Destroy");
        Do("wait 6");
        // Unity's overloaded == treats a destroyed component as null. The small plant's marker
        // goes with its plant, and the main plant's marker remains.
        Assert.True(small == null);
        Assert.False(main == null);
    }

    [Fact]
    public void HouseMarkerGoesForGoodWhenItsEffectFinishes()
    {
        StartCity();
        Do("wait 3.1");
        Assert.NotNull(MarkerOf("SmallHouse"));
        Active("GameWindow").GetComponent<FirstExperienceController.AddUIMarker>().FinishEffect();
        Do("wait 1");
        // DoesNotContain is used instead of MarkerOf here, because Single would throw once the
        // marker is gone.
        Assert.DoesNotContain(Markers(), m => ((Transform)TargetField.GetValue(m)).name == "SmallHouse");
    }

    [Fact]
    public void TargetBehindTheCameraPinsItsMarkerToTheEdgeOnItsSide()
    {
        City();
        var marker = MarkerOf("PowerPlantMain");
        var arrow = marker.GetComponentInChildren<UITargetMarkerArrow>();

        // A negative camera z puts the target behind the camera. The sign of x still picks the
        // side: -10 pins the marker at x -900 with the arrow pointing left, and +10 pins it at
        // +900.
        PlaceSeenFromCamera("PowerPlantMain", new Vector3(-10f, 0f, -20f));
        AssertElement(marker, -900f, 0f);
        AssertArrow(arrow, -50f, 0f);

        PlaceSeenFromCamera("PowerPlantMain", new Vector3(10f, 0f, -20f));
        AssertElement(marker, 900f, 0f);
        AssertArrow(arrow, 50f, 0f);
    }

    [Fact]
    public void ArrowAndDistanceTextGoToTheSideOrCornerTheTargetIsOff()
    {
        City();
        var marker = MarkerOf("PowerPlantMain");
        var arrow = marker.GetComponentInChildren<UITargetMarkerArrow>();
        var text = marker.GetComponentInChildren<UITargetMarkerText>();

        // Straight ahead the marker is centred, the arrow sits below pointing down, and the text
        // is 60 above.
        PlaceSeenFromCamera("PowerPlantMain", new Vector3(0f, 0f, 20f));
        AssertElement(marker, 0f, 0f);
        AssertArrow(arrow, 0f, -50f);
        AssertElement(text, 0f, 60f);

        // With the target 100 units up, the marker clamps to y 480, the arrow flips above it and
        // the text moves below.
        PlaceSeenFromCamera("PowerPlantMain", new Vector3(0f, 100f, 20f));
        AssertElement(marker, 0f, 480f);
        AssertArrow(arrow, 0f, 50f);
        AssertElement(text, 0f, -60f);

        // At the top-left corner both axes clamp and the arrow points diagonally, while the text
        // stays above.
        PlaceSeenFromCamera("PowerPlantMain", new Vector3(-200f, 100f, 20f));
        AssertElement(marker, -900f, 480f);
        AssertArrow(arrow, -50f, 50f);
        AssertElement(text, 0f, 60f);

        PlaceSeenFromCamera("PowerPlantMain", new Vector3(200f, -100f, 20f));
        AssertElement(marker, 900f, -480f);
        AssertArrow(arrow, 50f, -50f);
    }

    [Fact]
    public void NotificationShowsLocalizedMessageAndClosesOnTapAfterItsTimeOrOnAnyPress()
    {
        var tapped = false;
        // With a time of 0 and false, the notice is still up after 3 seconds. A tap on its panel
        // button runs the callback and removes it.
        UINotification.ShowNotification(null, "RaiseChildWindowQuestion", 0f, false, () => tapped = true, UINotificationParameters.TopSmall);
        Do("wait 3");
        var notice = Active("UINotification(Clone)");
        Assert.NotNull(notice);
        Assert.Equal(XLocalization.Get("RaiseChildWindowQuestion"), notice.GetComponent<UINotification>().message.text);
        // The text must match the localization and differ from the raw key, so an untranslated key
        // fails.
        Assert.NotEqual("RaiseChildWindowQuestion", notice.GetComponent<UINotification>().message.text);
        Do("click UINotificationPanelButton");
        Do("wait 0.1");
        Assert.True(tapped);
        Assert.Null(Active("UINotification(Clone)"));

        // With a time of 1, the notice is present at 0.9 and gone by 1.1, which brackets its
        // timeout.
        UINotification.ShowNotification(null, "RaiseChildWindowQuestion", 1f, false, null, UINotificationParameters.MiddleBig);
        Do("wait 0.9");
        Assert.NotNull(Active("UINotification(Clone)"));
        Do("wait 0.2");
        Assert.Null(Active("UINotification(Clone)"));

        // With true, a click elsewhere, here on WindowManager, closes the notice.
        UINotification.ShowNotification(null, "RaiseChildWindowQuestion", 0f, true, null, UINotificationParameters.BottomSmall);
        Do("wait 1");
        Assert.NotNull(Active("UINotification(Clone)"));
        Do("click WindowManager");
        Do("wait 0.1");
        Assert.Null(Active("UINotification(Clone)"));
    }

    [Fact]
    public void NotificationWithoutParametersSitsAtTheTop()
    {
        UINotification.ShowNotification(null, "RaiseChildWindowQuestion");
        var panel = Active("UINotificationPanelButton").GetComponent<RectTransform>();
        // Without the optional arguments the panel is 400 by 100, with anchorMin at top centre
        // (0.5, 1).
        Assert.Equal(new Vector2(400f, 100f), panel.sizeDelta);
        Assert.Equal(new Vector2(0.5f, 1f), panel.anchorMin);
    }

    [Fact]
    public void AlertsShowLocalizedTextInFrontNewestFirstAndCloseOnOk()
    {
        var first = AlertWindow.Show("NoInternetWindowQuestion");
        var second = AlertWindow.Show("RaiseChildWindowQuestion");
        Host.Frame();
        Assert.Equal(XLocalization.Get("NoInternetWindowQuestion"), first.alertText.text);
        Assert.NotEqual("NoInternetWindowQuestion", first.alertText.text);
        // Alerts sort above the window manager, and the later alert sorts above the earlier one.
        Assert.True(first.GetComponent<Canvas>().sortingOrder > Active("WindowManager").GetComponent<Canvas>().sortingOrder);
        Assert.True(second.GetComponent<Canvas>().sortingOrder > first.GetComponent<Canvas>().sortingOrder);

        // Each OK click closes only the newest alert: first the second, then the first.
        Do("click AlertOkButton");
        Do("wait 0.1");
        Assert.True(second == null);
        Assert.False(first == null);
        Do("click AlertOkButton");
        Do("wait 0.1");
        Assert.True(first == null);
    }
}
