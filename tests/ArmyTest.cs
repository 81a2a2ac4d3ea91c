/*
 * Drives Level1 through the GameTest helpers to check the enemy army. Command strings sent with Do
 * advance time, move the player or press buttons, and Active finds live objects by name.
 * EnemyGenerator is read for its reserve counts and for the pooled units it hands out. Spawn
 * checks count the EnemyUnit components under a spawn point, while AI checks call Host.Frame in a
 * loop and compare health, or a private state field, from one frame to the next. Several cases get
 * their unit from RewardTest.BringUnitToPlayer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Issue 6: the army of Level1, its spawn points, pool and reserve, and its AI.
public class ArmyTest : GameTest
{
    /// <summary>
    /// Looked up on every read rather than cached, because each case loads Level1 afresh and an
    /// object found earlier would belong to the old scene.
    /// </summary>
    private static EnemyGenerator Generator
    {
        get { return Active("EnemyGenerator").GetComponent<EnemyGenerator>(); }
    }

    /// <summary>
    /// GetComponentsInChildren skips inactive objects by default, so units that were killed or sent
    /// back to the pool and deactivated drop out of the count even if they stay under the point.
    /// </summary>
    private static EnemyUnit[] Spawned(string point)
    {
        return Active(point).GetComponentsInChildren<EnemyUnit>();
    }

    [Fact]
    public void ArmySpawnsHurtsThePlayerAndKilledUnitsGoBackToThePool()
    {
        StartCity();
        // One second after the start, the point has produced its first unit; one more maximum
        // cooldown later, it must have produced exactly one more.
        Do("wait 1");
        Assert.Single(Spawned("SpawnPointA"));
        Do("wait " + GameData.Instance.MaxSpawnCoolDown);
        Assert.Equal(2, Spawned("SpawnPointA").Length);
        float health = Game.PlayerHealth.CurrentHealth;
        // Putting the player 15 units along z from the point brings him near the spawned units, so
        // ten seconds later his health must have fallen.
        Game.Player.transform.position = Active("SpawnPointA").transform.position + new Vector3(0, 0, 15);
        Do("wait 10");
        Assert.True(Game.PlayerHealth.CurrentHealth < health);

        var unit = RewardTest.BringUnitToPlayer();
        // The reserve is read before the kill so that a drop of exactly one can be checked; the
        // unit must also be deactivated and be the very object the pool hands out next.
        int reserve = Generator.GetRemainingCount(unit.UnitType);
        Do("click AttackButton");
        Do("wait 0.5");
        Assert.False(unit.gameObject.activeSelf);
        Assert.Equal(reserve - 1, Generator.GetRemainingCount(unit.UnitType));
        Assert.Same(unit, Generator.PullUnit(unit.UnitType));
    }

    [Fact]
    public void DelayedPointKeepsItsLimitsAndKillsSpendTheReserve()
    {
        StartCity();
        // Four maximum cooldowns fill the point to five units, and the per-type caps below must
        // hold at the same time.
        Do("wait " + 4 * GameData.Instance.MaxSpawnCoolDown);
        var spawned = Spawned("SpawnPointA");
        Assert.Equal(5, spawned.Length);
        var caps = new Dictionary<UnitType, int> { { UnitType.RifleSoldier, 5 }, { UnitType.BazookaSoldier, 2 }, { UnitType.Tank, 1 }, { UnitType.Helicopter, 2 }, { UnitType.Hulk, 2 } };
        // Each group is looked up in caps, so a type outside the five listed would throw
        // KeyNotFoundException.
        Assert.All(spawned.GroupBy(u => u.UnitType), g => Assert.True(g.Count() <= caps[g.Key]));

        var unit = spawned[0];
        // Dealing exactly the unit's maximum health kills it; the three-second wait lets the death
        // take it out of the point's active children.
        unit.TakeDamage(unit.MaxHealth);
        Do("wait 3");
        Assert.Equal(4, Spawned("SpawnPointA").Length);

        int tanks = Generator.GetRemainingCount(UnitType.Tank);
        // The tank reserve is half the level's tank count, rounded down by integer division (5
        // tanks give 2), and is one lower if the unit just killed was a tank.
        Assert.Equal(GameData.Instance.GetUnitCountOnLevel(UnitType.Tank) / 2 - (unit.UnitType == UnitType.Tank ? 1 : 0), tanks);
        // Each reserve tank is pulled, healed to full, activated and killed; every kill must spend
        // one from the reserve, so after the loop none remain and PullUnit gives null.
        for (int i = 0; i < tanks; i++)
        {
            var tank = Generator.PullUnit(UnitType.Tank);
            tank.AddHealth(tank.MaxHealth);
            tank.gameObject.SetActive(true);
            tank.TakeDamage(tank.MaxHealth);
        }
        Assert.Equal(0, Generator.GetRemainingCount(UnitType.Tank));
        Assert.Null(Generator.PullUnit(UnitType.Tank));
    }

    [Fact]
    public void KillingMoreUnitsThanTheReserveHeldLeavesNoneToPull()
    {
        StartCity();
        int reserve = Generator.GetRemainingCount(UnitType.Tank);
        // One more tank is pulled than the reserve holds; AddHealth on a null would throw, so the
        // extra pull must still return a unit even though the reserve is spent.
        var tanks = Enumerable.Range(0, reserve + 1).Select(i => Generator.PullUnit(UnitType.Tank)).ToList();
        foreach (var tank in tanks)
        {
            tank.AddHealth(tank.MaxHealth);
            tank.gameObject.SetActive(true);
            tank.TakeDamage(tank.MaxHealth);
        }
        Assert.Null(Generator.PullUnit(UnitType.Tank));
    }

    [Fact]
    public void APointBesideABuildingSpawnsNothing()
    {
        StartCity();
        // The count is taken before the point moves, so units already spawned form the baseline
        // that must not grow while the point sits on BigHouse.
        int spawned = Spawned("SpawnPointA").Length;
        Active("SpawnPointA").transform.position = Active("BigHouse").transform.position;
        Do("wait " + 2 * GameData.Instance.MaxSpawnCoolDown);
        Assert.Equal(spawned, Spawned("SpawnPointA").Length);
    }

    [Fact]
    public void TriggerPointSpawnsWhileThePlayerIsInsideAndResetsWhenHeLeaves()
    {
        StartCity();
        var point = Active("SpawnPointB");
        // Away from the player this point spawns nothing; once he stands on it, one second is
        // enough for one to five units.
        Do("wait 1");
        Assert.Empty(Spawned("SpawnPointB"));
        Game.Player.transform.position = point.transform.position;
        Do("wait 1");
        var spawned = Spawned("SpawnPointB");
        Assert.InRange(spawned.Length, 1, 5);
        // Reserve counts for each spawned unit's type are saved to show that leaving deactivates
        // the units without spending the reserve, as a kill would.
        var reserve = spawned.Select(u => Generator.GetRemainingCount(u.UnitType)).ToArray();

        Game.Player.transform.position = new Vector3(0, 0, -30);
        Do("wait 0.5");
        Assert.Empty(Spawned("SpawnPointB"));
        Assert.All(spawned, u => Assert.False(u.gameObject.activeSelf));
        Assert.Equal(reserve, spawned.Select(u => Generator.GetRemainingCount(u.UnitType)).ToArray());

        // Entering again must start a new wave, so the point resets after the player leaves.
        Game.Player.transform.position = point.transform.position;
        Do("wait 1");
        Assert.NotEmpty(Spawned("SpawnPointB"));
    }

    [Fact]
    public void HulkAtItsAttackDistanceHitsWithItsHandOncePerCooldown()
    {
        StartCity();
        RewardTest.BringUnitToPlayer(UnitType.Hulk, 9);
        // The expected damage of one hand hit after the player's resistance: 40 damage with 0.25
        // resistance gives 30.
        float hand = GameData.Instance.HulkSoldierAttackDamage * (1 - GameData.Instance.GetDamageResistance());
        float health = Game.PlayerHealth.CurrentHealth;
        int handHits = 0;
        // Each frame's health drop is compared with the hand damage within 0.01, and health is
        // re-read every frame, so only single drops of that size count; 250 frames must hold
        // exactly two.
        for (int i = 0; i < 250; i++)
        {
            Host.Frame();
            if (Mathf.Abs(health - Game.PlayerHealth.CurrentHealth - hand) < 0.01f)
            {
                handHits++;
            }
            health = Game.PlayerHealth.CurrentHealth;
        }
        Assert.Equal(2, handHits);
    }

    [Fact]
    public void UnitsWaitWithoutErrorsWhileThereIsNoPlayerAndAttackHimWhenHeIsBack()
    {
        StartCity();
        Game.Player.SetActive(false);
        // Console output is redirected to catch logged errors and restored in finally, so a
        // failure inside cannot leave later cases writing into this StringWriter.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            foreach (var type in new[] { UnitType.RifleSoldier, UnitType.Tank, UnitType.Helicopter, UnitType.Hulk })
            {
                RewardTest.BringUnitToPlayer(type, 9);
            }
            Do("wait 1");
        }
        finally
        {
            Console.SetOut(console);
        }
        // No "Error:" line may appear while every unit type waits for the missing player; once he
        // is back, three seconds must bring damage.
        Assert.DoesNotContain("Error:", log.ToString());
        float health = Game.PlayerHealth.CurrentHealth;
        Game.Player.SetActive(true);
        Do("wait 3");
        Assert.True(Game.PlayerHealth.CurrentHealth < health);
    }

    [Fact]
    public void ATankWithThePlayerStraightBehindTurnsItsTowerToHim()
    {
        StartCity();
        var tank = RewardTest.BringUnitToPlayer(UnitType.Tank, 20);
        tank.transform.rotation = Game.Player.transform.rotation;
        // Single throws unless exactly one child transform is named Tower.
        var tower = tank.GetComponentsInChildren<Transform>().Single(t => t.name == "Tower");
        Do("wait 3");
        // A positive z in the tower's local space means the player lies in front of the tower, so
        // it has turned toward him.
        Assert.True(tower.InverseTransformPoint(Game.Player.transform.position).z > 0f);
    }

    [Fact]
    public void HelicopterUsesMachineGunThenRocketsThenReturnsToThePoolAndAgainWhenReused()
    {
        StartCity();
        var ground = Active("SpawnPointA").transform.position;
        Game.Player.transform.position = new Vector3(ground.x, 0, ground.z + 30);
        var state = typeof(HelicopterAIController).GetField("_state", BindingFlags.Instance | BindingFlags.NonPublic);
        EnemyUnit helicopter = null;
        // Both runs must get the same pooled helicopter, so the second run shows that a reused
        // unit starts again from GoToPlayer and goes through the same states.
        for (int run = 0; run < 2; run++)
        {
            // Taken from the pool as a spawn point does: placed, then activated; the second time it is the same unit.
            var unit = Generator.PullUnit(UnitType.Helicopter);
            Assert.True(helicopter == null || helicopter == unit);
            helicopter = unit;
            helicopter.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(ground);
            helicopter.gameObject.SetActive(true);
            var ai = helicopter.GetComponent<HelicopterAIController>();
            // States are recorded only when they change, so the list holds the order of
            // transitions; the loop stops after 3000 frames or once the helicopter is deactivated.
            var states = new List<HelicopterAiState> { (HelicopterAiState)state.GetValue(ai) };
            for (int i = 0; i < 3000 && helicopter.gameObject.activeSelf; i++)
            {
                Host.Frame();
                var now = (HelicopterAiState)state.GetValue(ai);
                if (now != states.Last())
                {
                    states.Add(now);
                }
            }
            Assert.Equal(new[] { HelicopterAiState.GoToPlayer, HelicopterAiState.AttackPlayerMachineGun, HelicopterAiState.AttackPlayerRocketGun, HelicopterAiState.Return }, states);
            Assert.False(helicopter.gameObject.activeSelf);
            // Deactivated but not dead: the helicopter went back to the pool by returning, not by
            // being shot down.
            Assert.False(helicopter.IsDead);
        }
    }

    [Fact]
    public void AReturningHelicopterGoesBackToThePoolWhenThePlayerIsFarAway()
    {
        StartCity();
        var helicopter = RewardTest.BringUnitToPlayer(UnitType.Helicopter, 30);
        var ai = helicopter.GetComponent<HelicopterAIController>();
        var state = typeof(HelicopterAIController).GetField("_state", BindingFlags.Instance | BindingFlags.NonPublic);
        // Frames are stepped, at most 1000, until the state reaches Return; the assertion after
        // the loop fails if it never does.
        for (int i = 0; i < 1000 && (HelicopterAiState)state.GetValue(ai) != HelicopterAiState.Return; i++)
        {
            Host.Frame();
        }
        Assert.Equal(HelicopterAiState.Return, (HelicopterAiState)state.GetValue(ai));
        // Moving the player 200 units away must still let the returning helicopter go back to the
        // pool alive within twenty seconds.
        Game.Player.transform.position += new Vector3(0, 0, 200);
        Do("wait 20");
        Assert.False(helicopter.gameObject.activeSelf);
        Assert.False(helicopter.IsDead);
    }
}
