/*
 * Plays Level1 from the HUD: walking on the Vertical axis, burrowing and surfacing, attacks, the
 * jump attack, ability cooldowns and oxygen. Results are checked through player state, the panels
 * that are active and the health of destructible objects near the start. Each case walks forward
 * for a set time to reach the houses and props, so the expected health values depend on where that
 * walk ends.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CityTest : GameTest
{
    /// <summary>
    /// Current health of the DestructibleObject on the active object with that name.
    /// </summary>
    private static float Health(string name)
    {
        return Active(name).GetComponent<DestructibleObject>().CurrentHealth;
    }

    [Fact]
    public void PlayerWalksBurrowsSurfacesAttacksAndPausesFromTheHud()
    {
        StartCity();
        var player = Game.Player.transform;

        Do("axis Vertical 1");
        Do("wait 2");
        Do("axis Vertical 0");
        // Walking forward moves toward negative z, so after two seconds the distance must be 97%
        // to 105% of twice the speed; with a speed of 10 that is 19.4 to 21.
        Assert.InRange(-player.position.z, GameData.Instance.GetBigzillaSpeed() * 2f * 0.97f, GameData.Instance.GetBigzillaSpeed() * 2f * 1.05f);

        Do("click InGroundButton");
        Do("wait 1");
        // One burrow counts as one jump; underground, the oxygen slider and the target marker show
        // and the ground panel hides, and surfacing with the InGround key reverses all three.
        Assert.Equal(1, Game.JumpCount);
        Assert.NotNull(Active("OxygenSlider"));
        Assert.Null(Active("OnGroundPanel"));
        Assert.NotNull(Active("UITargetMarkerPlayer(Clone)"));
        Do("press InGround");
        Do("wait 1");
        Assert.False(Game.PlayerController.IsInGround);
        Assert.NotNull(Active("OnGroundPanel"));
        Assert.Null(Active("UITargetMarkerPlayer(Clone)"));

        Do("axis Vertical 1");
        Do("wait 0.5");
        Do("axis Vertical 0");
        Do("click AttackButton");
        // SmallHouse starts at 300, so after the walk one normal attack must take exactly the
        // attack damage off it.
        Assert.Equal(300f - GameData.Instance.GetBigzillaAttackDamage(), Health("SmallHouse"));

        Do("click PauseButton");
        Assert.NotNull(Active("SettingsWindow"));
    }

    [Fact]
    public void AnAbilityDoesNothingUntilItsCooldownHasPassed()
    {
        StartCity();
        Do("axis Vertical 1");
        Do("wait 2.5");
        Do("axis Vertical 0");

        // The second click falls inside the cooldown and does nothing: one hit takes SmallHouse
        // from 300 to 200 and the button is not interactable; after 0.1 s a click hits again, down
        // to 100.
        Do("click AttackButton");
        Do("click AttackButton");
        Assert.Equal(200f, Health("SmallHouse"));
        Assert.False(Active("AttackButton").GetComponent<Button>().interactable);
        Do("wait 0.1");
        Do("click AttackButton");
        Assert.Equal(100f, Health("SmallHouse"));
    }

    [Fact]
    public void TheJumpAttackHitsEverythingInItsLargerRadius()
    {
        StartCity();
        Do("axis Vertical 1");
        Do("wait 2");
        Do("axis Vertical 0");
        var bench = Active("Bench").GetComponent<DestructibleObject>();
        var hydrant = Active("Hydrant").GetComponent<DestructibleObject>();

        // The normal attack destroys the bench but leaves the hydrant at 10 and the house at 300;
        // the jump attack reaches both of these, yet BigHouse keeps all of its 1000.
        Do("click AttackButton");
        Assert.True(bench.CurrentHealth <= 0f);
        Assert.Equal(10f, hydrant.CurrentHealth);
        Assert.Equal(300f, Health("SmallHouse"));

        Do("click JumpAttackButton");
        Assert.True(hydrant.CurrentHealth <= 0f);
        Assert.True(Health("SmallHouse") < 300f);
        Assert.Equal(1000f, Health("BigHouse"));
    }

    [Fact]
    public void OxygenRunsOutAndThePlayerSurfacesThenMustWaitToBurrowAgain()
    {
        StartCity();
        Do("click InGroundButton");
        Do("wait 1");
        var oxygen = Active("OxygenSlider").GetComponent<Slider>();
        Assert.InRange(oxygen.value, 0.1f, oxygen.maxValue - 0.1f);
        // InvariantCulture keeps a decimal point in the wait command whatever the machine's
        // culture; this wait ends 0.5 s before the oxygen limit, counted from burrowing, and the
        // next two seconds cross it.
        Do("wait " + (Game.PlayerController.MaxOxygenTime - 1.5f).ToString(CultureInfo.InvariantCulture));
        Assert.True(Game.PlayerController.IsInGround);
        Do("wait 2");
        Assert.False(Game.PlayerController.IsInGround);
        Assert.NotNull(Active("OnGroundPanel"));

        // Right after surfacing, the burrow ability is still on cooldown, so the click leaves him
        // above ground; after a full cooldown it works.
        Do("click InGroundButton");
        Do("wait 1");
        Assert.False(Game.PlayerController.IsInGround);
        Do("wait " + GameData.Instance.InGroundAbilityCooldown.ToString(CultureInfo.InvariantCulture));
        Do("click InGroundButton");
        Do("wait 1");
        Assert.True(Game.PlayerController.IsInGround);
    }
}
