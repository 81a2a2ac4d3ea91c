/*
 * Plays city runs and checks what kills, destruction, damage and death do to stored XP and energy,
 * rage, health, markers and game state. BringUnitToPlayer puts a pooled enemy in front of the
 * player, and the marker and scene tests use it too. Die repeats the test damage until the health
 * component reports death, then waits so the restore dialog can appear. Health and stored values
 * are also checked across successive StartCity calls.
 */
using System.Linq;
using UIMarker;
using UnityEngine;
using Xunit;

// Issue 5: rewards and damage in the city (Level1 with its tutorial steps completed, so no hint pauses the game).
public class RewardTest : GameTest
{
    // A unit (by default a rifle soldier) taken from the army's pool as a spawn point takes one (placed, then activated),
    // some metres in front of the player, away from the rest of the army.
    internal static EnemyUnit BringUnitToPlayer(UnitType type = UnitType.RifleSoldier, float distance = 6)
    {
        // The NavMeshAgent's Warp moves the unit along the player's forward, 6 metres by default,
        // keeping the agent and transform together before activation.
        var unit = Active("EnemyGenerator").GetComponent<EnemyGenerator>().PullUnit(type);
        unit.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(Game.Player.transform.position + Game.Player.transform.forward * distance);
        unit.gameObject.SetActive(true);
        return unit;
    }

    private static int Markers(string color)
    {
        // The colour selects the name prefix, for example Blue gives UITargetMarkerBlue. The
        // component check uses Unity's implicit bool.
        return Host.AllObjects.Count(g => g.GetComponent<UITargetMarker>() && g.name.StartsWith("UITargetMarker" + color));
    }

    private static void Die()
    {
        // Each pass applies one test damage hit, so the number of passes depends on current health
        // and resistance.
        while (!Game.PlayerHealth.IsDie)
        {
            Do("menu Player Test damage");
        }
        Do("wait 0.5");
    }

    [Fact]
    public void KillBuildingPropAndPowerPlantRewardThePlayerAndDeathOffersARestore()
    {
        StartCity();
        Do("wait 1");
        var unit = BringUnitToPlayer();
        Do("click AttackButton");
        Do("wait 0.5");
        // One attack at 6 metres deactivates the unit, counts it, adds its XP reward and gives 40
        // rage.
        Assert.False(unit.gameObject.activeSelf);
        Assert.Equal(1, Game.KilledUnits[unit.UnitType]);
        Assert.Equal(GameData.Instance.GetUnitRewardXp(unit.UnitType), Game.StoredXp);
        Assert.Equal(40f, Game.PlayerHealth.RageCount);

        Do("menu SmallHouse Destroy");
        Assert.Equal(1, Game.DestroyedBuildings);
        // A destroyed building adds 40 XP and 25 rage (40 to 65), empties its health fill and
        // leaves a Chunk1.
        Assert.Equal(GameData.Instance.GetUnitRewardXp(unit.UnitType) + 40, Game.StoredXp);
        Assert.Equal(65f, Game.PlayerHealth.RageCount);
        Assert.Equal(0f, Active("SmallHouse").GetComponentInChildren<UnityEngine.UI.Image>().fillAmount);
        Assert.NotNull(Active("Chunk1"));

        Game.Player.transform.position = Active("Hydrant").transform.position;
        Do("wait 0.1");
        // Moving the player onto the hydrant removes it after a short wait.
        Assert.Null(Active("Hydrant"));

        int markers = Markers("Blue");
        Do("menu PowerPlantSmall Destroy");
        // A small plant removes one blue marker and adds 200 energy to both the store and the
        // player, while the state stays Main.
        Assert.Equal(markers - 1, Markers("Blue"));
        Assert.Equal(200f, Game.StoredEnergy);
        Assert.Equal(200f, Game.PlayerHealth.CurrentEnergy);
        Assert.Equal(GameState.Main, Game.Instance.CurrentState);

        Die();
        Assert.NotNull(Active("RestoreHPDialogWindow"));
        Do("click RestoreHPAcceptButton");
        Do("wait 0.1");
        Assert.Null(Active("RestoreHPDialogWindow"));
        Assert.Equal(Game.PlayerHealth.MaxHealth, Game.PlayerHealth.CurrentHealth);
    }

    [Fact]
    public void DamageIsReducedByResistanceAndBlockedUndergroundAndInRage()
    {
        StartCity();
        var health = Game.PlayerHealth;
        Do("menu Player Test damage");
        // Test damage is 100 scaled by 1 minus resistance. With the base resistance of 0.1, 90 is
        // lost.
        Assert.Equal(health.MaxHealth - 100f * (1f - GameData.Instance.GetDamageResistance()), health.CurrentHealth, 3);
        float left = health.CurrentHealth;

        Do("click InGroundButton");
        Do("wait 1.5");
        Assert.True(Game.PlayerController.IsInGround);
        Do("menu Player Test damage");
        // Underground, damage leaves health unchanged. Pressing InGround brings the player back
        // up.
        Assert.Equal(left, health.CurrentHealth);
        Do("press InGround");
        Do("wait 1.5");
        Assert.False(Game.PlayerController.IsInGround);

        for (int i = 0; i < 10; i++)
        {
            Do("menu Player Test add rage");
        }
        // Ten rage additions reach RageMax, which blocks damage until rage time plus 0.5 seconds
        // has passed.
        Assert.True(health.RageMax);
        Do("menu Player Test damage");
        Assert.Equal(left, health.CurrentHealth);
        // The invariant culture keeps a decimal point, for example 10.5, whatever the machine's
        // locale.
        Do("wait " + (GameData.Instance.GetRageTime() + 0.5f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.False(health.RageMax);
        Assert.Equal(0f, health.RageCount);
        Assert.Equal(1, Game.RageMaxCount);
        Do("menu Player Test damage");
        Assert.True(health.CurrentHealth < left);
    }

    [Fact]
    public void TheNextRunStartsWithTheHealthLeftByTheLastHitOrByARestore()
    {
        StartCity();
        Do("menu Player Test damage");
        float left = Game.PlayerHealth.CurrentHealth;
        StartCity();
        // Health left by a hit carries into the next run. After a restore, the next run starts at
        // max.
        Assert.Equal(left, Game.PlayerHealth.CurrentHealth);

        Die();
        Do("click RestoreHPAcceptButton");
        Do("wait 0.1");
        StartCity();
        Assert.Equal(Game.PlayerHealth.MaxHealth, Game.PlayerHealth.CurrentHealth);
    }

    [Fact]
    public void StoredEnergyIsClampedToTheMaxAndTheMainPlantOffersTheReturn()
    {
        StartCity();
        Do("menu PowerPlantSmall Destroy");
        Do("menu PowerPlantMain Destroy");
        // Both plants together would exceed the cap, so the stored energy equals MaxEnergy. The
        // main plant switches the state to ReturnOffer.
        Assert.Equal(Game.PlayerHealth.MaxEnergy, Game.StoredEnergy);
        Assert.Equal(GameState.ReturnOffer, Game.Instance.CurrentState);
        // The green marker is absent right away and appears only after the 2-second wait.
        Assert.Equal(0, Markers("Green"));
        Do("wait 2");
        Assert.Equal(1, Markers("Green"));
    }

    [Fact]
    public void GivingUpCostsThePenaltyAndAcceptingWithoutAVideoSaysNoInternet()
    {
        StartCity();
        Do("menu SmallHouse Destroy");
        Do("menu PowerPlantSmall Destroy");
        float energy = Game.StoredEnergy;
        int xp = Game.StoredXp;
        Die();
        Do("ads off");
        Do("click RestoreHPAcceptButton");
        // With ads off, accepting the restore opens a one-button dialog instead of restoring.
        // Discarding leads back to Menu.
        Assert.NotNull(Active("OneButtonDialogWindow"));
        Do("click OneButtonAcceptButton");
        Do("click RestoreHPDiscardButton");
        Do("wait 8");
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(energy * GameData.Instance.Penalty, Game.StoredEnergy);
        // XP is scaled and truncated by the int cast. If Penalty were 0.5, 65 XP would become 32.
        Assert.Equal((int)(xp * GameData.Instance.Penalty), Game.StoredXp);
    }
}
