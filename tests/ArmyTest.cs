using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Issue 6: the army of Level1, its spawn points, pool and reserve, and its AI.
public class ArmyTest : GameTest
{
    private static EnemyGenerator Generator
    {
        get { return Active("EnemyGenerator").GetComponent<EnemyGenerator>(); }
    }

    private static EnemyUnit[] Spawned(string point)
    {
        return Active(point).GetComponentsInChildren<EnemyUnit>();
    }

    [Fact]
    public void ArmySpawnsHurtsThePlayerAndKilledUnitsGoBackToThePool()
    {
        StartCity();
        Do("wait 1");
        Assert.Single(Spawned("SpawnPointA"));
        Do("wait " + GameData.Instance.MaxSpawnCoolDown);
        Assert.Equal(2, Spawned("SpawnPointA").Length);
        float health = Game.PlayerHealth.CurrentHealth;
        Game.Player.transform.position = Active("SpawnPointA").transform.position + new Vector3(0, 0, 15);
        Do("wait 10");
        Assert.True(Game.PlayerHealth.CurrentHealth < health);

        var unit = RewardTest.BringUnitToPlayer();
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
        Do("wait " + 4 * GameData.Instance.MaxSpawnCoolDown);
        var spawned = Spawned("SpawnPointA");
        Assert.Equal(5, spawned.Length);
        var caps = new Dictionary<UnitType, int> { { UnitType.RifleSoldier, 5 }, { UnitType.BazookaSoldier, 2 }, { UnitType.Tank, 1 }, { UnitType.Helicopter, 2 }, { UnitType.Hulk, 2 } };
        Assert.All(spawned.GroupBy(u => u.UnitType), g => Assert.True(g.Count() <= caps[g.Key]));

        var unit = spawned[0];
        unit.TakeDamage(unit.MaxHealth);
        Do("wait 3");
        Assert.Equal(4, Spawned("SpawnPointA").Length);

        int tanks = Generator.GetRemainingCount(UnitType.Tank);
        Assert.Equal(GameData.Instance.GetUnitCountOnLevel(UnitType.Tank) / 2 - (unit.UnitType == UnitType.Tank ? 1 : 0), tanks);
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
    public void TriggerPointSpawnsWhileThePlayerIsInsideAndResetsWhenHeLeaves()
    {
        StartCity();
        var point = Active("SpawnPointB");
        Do("wait 1");
        Assert.Empty(Spawned("SpawnPointB"));
        Game.Player.transform.position = point.transform.position;
        Do("wait 1");
        var spawned = Spawned("SpawnPointB");
        Assert.InRange(spawned.Length, 1, 5);
        var reserve = spawned.Select(u => Generator.GetRemainingCount(u.UnitType)).ToArray();

        Game.Player.transform.position = new Vector3(0, 0, -30);
        Do("wait 0.5");
        Assert.Empty(Spawned("SpawnPointB"));
        Assert.All(spawned, u => Assert.False(u.gameObject.activeSelf));
        Assert.Equal(reserve, spawned.Select(u => Generator.GetRemainingCount(u.UnitType)).ToArray());

        Game.Player.transform.position = point.transform.position;
        Do("wait 1");
        Assert.NotEmpty(Spawned("SpawnPointB"));
    }

    [Fact]
    public void HulkAtItsAttackDistanceHitsWithItsHandOncePerCooldown()
    {
        StartCity();
        RewardTest.BringUnitToPlayer(UnitType.Hulk, 9);
        float hand = GameData.Instance.HulkSoldierAttackDamage * (1 - GameData.Instance.GetDamageResistance());
        float health = Game.PlayerHealth.CurrentHealth;
        int handHits = 0;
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
    public void HelicopterUsesMachineGunThenRocketsThenReturnsToThePoolAndAgainWhenReused()
    {
        StartCity();
        var ground = Active("SpawnPointA").transform.position;
        Game.Player.transform.position = new Vector3(ground.x, 0, ground.z + 30);
        var state = typeof(HelicopterAIController).GetField("_state", BindingFlags.Instance | BindingFlags.NonPublic);
        EnemyUnit helicopter = null;
        for (int run = 0; run < 2; run++)
        {
            // Taken from the pool as a spawn point does: placed, then activated; the second time it is the same unit.
            var unit = Generator.PullUnit(UnitType.Helicopter);
            Assert.True(helicopter == null || helicopter == unit);
            helicopter = unit;
            helicopter.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(ground);
            helicopter.gameObject.SetActive(true);
            var ai = helicopter.GetComponent<HelicopterAIController>();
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
            Assert.False(helicopter.IsDead);
        }
    }
}
