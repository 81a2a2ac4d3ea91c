/*
 * Pools enemy units and keeps, per unit type, a count of units still to be killed on the level.
 * The count starts at half of GameData's unit count for each type and falls only in OnKillUnit.
 * PullUnit therefore keeps handing out units, from the pool or as new instances, until enough have
 * been killed. Killed units are deactivated and pooled for reuse. When the game enters the Return
 * state, Reset restores the counts and resets every spawn point; ReplaceSpawnPoint can move a
 * spawn point ahead of the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class EnemyGenerator : MonoBehaviour
{
   
    [SerializeField]
    private SpawnPoint[] _spawnPoints;
    
    [SerializeField]
    private List<EnemyUnit> _enemiesPrefabs = new List<EnemyUnit>();

    public List<EnemyUnit> EnemiesPrefabs
    {
        get { return _enemiesPrefabs; }
    }

    private Dictionary<UnitType, int> _unitReserve = new Dictionary<UnitType, int>();

    private List<EnemyUnit> _enemyPool = new List<EnemyUnit>();

    NavMeshHit _navMeshHit;

    [SerializeField]
    private float _spawnPointsMinDistance = 50.0f;


    private void Start()
    {
        var enemyTypes = Enum.GetValues(typeof(UnitType)).Cast<UnitType>();
        foreach (var enemyType in enemyTypes)
        {
            // Integer division: a level count of 7 gives a reserve of 3.
            _unitReserve.Add(enemyType, GameData.Instance.GetUnitCountOnLevel(enemyType) / 2);
        }
        // Replaces any serialized array with the active SpawnPoint components found under this
        // object.
        _spawnPoints = GetComponentsInChildren<SpawnPoint>();
        Game.Instance.OnChangeCurrentState += OnChangeCurrentState;
    }

    private void OnChangeCurrentState(GameState gameState)
    {
        if (gameState == GameState.Return)
        {
            Reset();
        }
    }

    public void Reset()
    {
        foreach (var spawnPoint in _spawnPoints)
        {
            spawnPoint.Reset();
        }
        _unitReserve.Clear();
        var enemyTypes = Enum.GetValues(typeof(UnitType)).Cast<UnitType>();
        foreach (var enemyType in enemyTypes)
        {
            _unitReserve.Add(enemyType, GameData.Instance.GetUnitCountOnLevel(enemyType) / 2);
        }
    }



    public EnemyUnit PullUnit(UnitType unitType)
    {
        // Start adds every UnitType as a key; a value of zero or less means none remain.
        if (_unitReserve[unitType] <= 0)
        {
            return null;
        }
        // Reuses the first pooled unit of that type; it is still inactive from PushUnit, so the
        // caller has to activate it.
        var unit = _enemyPool.Find(x => x.UnitType == unitType);

        if (unit == null)
        {
            var prefab = _enemiesPrefabs.Find(x => x.UnitType == unitType);
            // New units are parented to this generator.
            unit = Instantiate(prefab, transform);
        }
        else
        {
            _enemyPool.Remove(unit);
        }
        

        return unit;
    }

    public void OnKillUnit(EnemyUnit unit)
    {
        // Only kills lower the reserve; PushUnit alone returns a unit to the pool without counting
        // it.
        _unitReserve[unit.UnitType] -= 1;
        PushUnit(unit);
    }


    public int GetRemainingCount(UnitType unitType)
    {
        return _unitReserve[unitType];
    }

    public void PushUnit(EnemyUnit unit)
    {
        unit.gameObject.SetActive(false);
        _enemyPool.Add(unit);
    }
    
    private void Update()
    {
    }

    public void ReplaceSpawnPoint(SpawnPoint spawnPoint)
    {
        // Looks for nav mesh within 1 unit of the point 100 units in front of the player.
        if (NavMesh.SamplePosition(Game.Player.transform.position + Game.Player.transform.forward * 100, out _navMeshHit, 1.0f, NavMesh.AllAreas))
        {
            for (var i = 0; i < _spawnPoints.Length; i ++)
            {
                // Compared by instance ID so the point being moved does not block itself.
                if (spawnPoint.GetInstanceID() != _spawnPoints[i].GetInstanceID())
                {
                    // Any other spawn point closer than _spawnPointsMinDistance cancels the move,
                    // e.g. with the default 50, one 30 units away leaves the point where it is.
                    if ((_navMeshHit.position - _spawnPoints[i].transform.position).magnitude < _spawnPointsMinDistance)
                    {
                        return;
                    }
                }
            }

            spawnPoint.transform.position = _navMeshHit.position;
            spawnPoint.Reset();
        }
    }
}
