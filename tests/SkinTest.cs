/*
 * Covers skins both through the nest's model window and through the Skin objects behind it:
 * browsing and picking tiles, new-point alerts, availability from points or a saved flag, and
 * PlayerPrefs persistence. SkinOf reaches a Skin through SkinController. Tiles reads the window's
 * tiles and which of them carry a Highlight image. Restart shuts the host down and boots it again
 * on the same persistent data path, so only saved state carries over.
 */
using System.Linq;
using Skins;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkinTest : GameTest
{
    private static Skin SkinOf(SkinnedObjectKey model, SkinKey key)
    {
        return SkinController.Instance.GetAllSkinnedObjects().First(o => o.Key == model).GetSkin(key);
    }

    private static SkinKey[] Tiles(bool selected = false)
    {
        // With selected true, only tiles containing an Image named Highlight are kept, which is
        // the equipped skin.
        return Active("SkinPanel").GetComponentsInChildren<SkinInfo>()
            .Where(t => !selected || t.GetComponentsInChildren<Image>().Any(i => i.name == "Highlight"))
            .Select(t => t.InfoTarget.Key).ToArray();
    }

    private static void Restart()
    {
        Host.Shutdown();
        Program.Boot(Application.persistentDataPath);
        // Restart opens the nest through Nest.Open, so its tutorial flags are set again.
        Nest.Open();
    }

    [Fact]
    public void ModelWindowBrowsesSkinsShowsNewPointsAndEquipsAvailableOnes()
    {
        Nest.Open();
        Do("click Bigzilla");
        Assert.NotNull(Active("ModelDescriptionWindow"));
        Assert.Equal(new[] { SkinKey.basic, SkinKey.lava, SkinKey.ice }, Tiles());
        Assert.Equal(new[] { SkinKey.basic }, Tiles(true));
        Do("click NextModelButton");
        // Bigzilla shows basic, lava and ice. The next model shows basic and lava.
        Assert.Equal(new[] { SkinKey.basic, SkinKey.lava }, Tiles());
        Do("click PreviousModelButton");
        Do("click SkinInfo(Clone)");
        // Clicking a skin tile without enough points opens the big one-button dialog with the
        // localized refusal.
        Assert.Equal(XLocalization.Get("NotEnoughSkinPoints"), Active("OneButtonBigDialogWindow").GetComponentInChildren<Text>().text);
        Do("click OneButtonBigAcceptButton");
        Do("click ModelBackButton");
        Do("wait 0.6");
        Assert.Null(Active("ModelDescriptionWindow"));
        Assert.NotNull(Active("VaultWindow"));
        // Going back from the model window returns the camera to (0, 3, -12).
        Assert.Equal(new Vector3(0, 3, -12), Camera.main.transform.position);

        Do("click MapButton");
        SkinOf(SkinnedObjectKey.bigzilla, SkinKey.ice).AddPoints(5);
        Do("click MapBackButton");
        // Points added while on the map show on return as a new-skin alert reading 1. That alert
        // survives a restart.
        Assert.Equal("1", Active("NewSkinAllert(Clone)").GetComponentInChildren<Text>().text);
        Restart();
        Assert.NotNull(Active("NewSkinAllert(Clone)"));
        Assert.True(Active("Bigzilla").GetComponentInChildren<MeshRenderer>().enabled);
        Assert.False(Active("ChildModel").GetComponentInChildren<MeshRenderer>().enabled);

        Do("click Bigzilla");
        Do("wait 0.1");
        Assert.Null(Active("NewSkinAllert(Clone)"));
        // Opening the model window marks the points shown (NewPoints 0) and removes the alert.
        Assert.Equal(0, SkinOf(SkinnedObjectKey.bigzilla, SkinKey.ice).NewPoints);
        Do("click SkinInfo(Clone)");
        Assert.Equal(new[] { SkinKey.ice }, Tiles(true));
        Restart();
        Assert.NotNull(Active("BigzillaIce"));
        // The equipped ice skin is the one present after a restart.
        Assert.Null(Active("BigzillaBasic"));
        PlayerPrefs.SetInt("child_currentSkinKey", (int)SkinKey.ice);
        Restart();
        // With ice saved as the child's skin key, the child still shows ChildBasic after restart.
        Assert.NotNull(Active("ChildBasic"));
    }

    [Fact]
    public void EachTileIsPickedByItsNumberAndALockedOneIsRefused()
    {
        PlayerPrefs.SetInt("bigzilla_lava_Awailability", 1);
        Nest.Open();
        Do("click Bigzilla");
        // The trailing number picks the nth tile. Tile 2 is lava, unlocked by its saved flag, and
        // tile 1 is basic. Tile 3 (ice) is refused and basic stays selected.
        Do("click SkinInfo(Clone) 2");
        Assert.Equal(new[] { SkinKey.lava }, Tiles(true));
        Do("click SkinInfo(Clone) 1");
        Assert.Equal(new[] { SkinKey.basic }, Tiles(true));
        Do("click SkinInfo(Clone) 3");
        Assert.Equal(XLocalization.Get("NotEnoughSkinPoints"), Active("OneButtonBigDialogWindow").GetComponentInChildren<Text>().text);
        Assert.Equal(new[] { SkinKey.basic }, Tiles(true));
    }

    [Fact]
    public void SkinIsAvailableFromItsPointsOrItsSavedFlag()
    {
        PlayerPrefs.SetInt("bigzilla_ice_Awailability", 1);
        Nest.Open();
        var ice = SkinOf(SkinnedObjectKey.bigzilla, SkinKey.ice);
        ice.AddPoints(2);
        Assert.True(ice.Awailable);
        // With the saved flag set, the skin is available and the points count as old, with none
        // new.
        Assert.Equal(new[] { 5, 0 }, new[] { ice.OldPoints, ice.NewPoints });

        var lava = SkinOf(SkinnedObjectKey.child, SkinKey.lava);
        int collected = 0;
        SkinController.Instance.GetAllSkinnedObjects().First(o => o.Key == SkinnedObjectKey.child).OnSkinCollected += (o, s) => collected++;
        lava.AddPoints(2);
        Assert.False(lava.Awailable);
        // Child lava needs 3 points: 2 gives 2/3, about 0.667.
        Assert.Equal(2f / 3f, lava.AwailabilityPercentage, 3);
        lava.AddPoints(1);
        Assert.True(lava.Awailable);
        // The third point makes it available and fires OnSkinCollected once.
        Assert.Equal(1, collected);
    }

    [Fact]
    public void NewPointsStayNewUntilShownAndAreSavedByObjectAndSkinKeys()
    {
        Nest.Open();
        var lava = SkinOf(SkinnedObjectKey.child, SkinKey.lava);
        lava.AddPoints(2);
        Assert.Equal("ChildModel", SkinController.Instance.HasNewSkinPoints().name);
        // New points alone report ChildModel through HasNewSkinPoints. HasNewSkins stays null
        // until the skin is available.
        Assert.Null(SkinController.Instance.HasNewSkins());
        lava.AddPoints(1);
        Assert.Equal("ChildModel", SkinController.Instance.HasNewSkins().name);
        // Keys are <object>_<skin>_<field>. After 3 points: newPoints 3, oldPoints 0, Awailability
        // 1.
        Assert.Equal(new[] { 3, 0, 1 }, new[] { "newPoints", "oldPoints", "Awailability" }.Select(k => PlayerPrefs.GetInt("child_lava_" + k)));

        // SetPointsShown moves the 3 new points into oldPoints and clears HasNewSkinPoints.
        lava.SetPointsShown();
        Assert.Null(SkinController.Instance.HasNewSkinPoints());
        Assert.Equal(new[] { 0, 3, 1 }, new[] { "newPoints", "oldPoints", "Awailability" }.Select(k => PlayerPrefs.GetInt("child_lava_" + k)));
        Restart();
        // After restart the loaded Skin has 3 old points and 0 new, matching what was saved.
        Assert.Equal(new[] { 3, 0 }, new[] { SkinOf(SkinnedObjectKey.child, SkinKey.lava).OldPoints, SkinOf(SkinnedObjectKey.child, SkinKey.lava).NewPoints });
    }
}
