/*
 * Spawns pooled enemy units near this point, either on a cooldown (Delayed) or while the player is
 * inside its trigger (Trigger). Units come from the parent EnemyGenerator's pool and are limited
 * by the pool's remaining stock, this point's per-type limits and _maxUnits. A spawn picks a
 * random horizontal offset, snaps it to the NavMesh, rejects it when _collisionMask colliders lie
 * within 15 units, then activates the unit and updates the counters. Reset returns the spawned
 * units to the pool and restores the limits, and Trigger points call it once the player has left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    [SerializeField] private int _maxUnits = 5;
    /// <summary>
    /// The inspector value is overwritten in Start with a random value between GameData's minimum
    /// and maximum cooldown.
    /// </summary>
    [SerializeField] private float _spawnCoolDown;
    [SerializeField] private bool _autoReplace;
    
    private bool _playerInTrigger;
    private float _spawnTimer;
    
    /// <summary>
    /// These defaults only hold until Start copies the bounds from GameData.
    /// </summary>
    private float _minSpawnCoolDown = 5;
    private float _maxSpawnCoolDown = 10;
    /// <summary>
    /// Together with an angle above 45 degrees, a distance beyond this makes an auto-replacing
    /// point ask the generator to move it.
    /// </summary>
    private float _spawnDistance = 100;
    private int _currentUnits;
    private float _currentDistance;
    private float _currentAngle;

    private Transform _transform;
    private EnemyGenerator _enemyGenerator;
    private List<EnemyUnit> _spawnedUnits = new List<EnemyUnit>();
    /// <summary>
    /// Spawns left per unit type at this point. It is decremented on each spawn, and only Reset
    /// brings the counts back.
    /// </summary>
    private Dictionary<UnitType, int> _unitsLimits;

    [SerializeField]
    private LayerMask _collisionMask;
    
    [SerializeField] 
    private SpawnType _spawnType;

    private void Awake()
    {
        // Grab required components
        _enemyGenerator = GetComponentInParent<EnemyGenerator>();
        _transform = transform;
    }

    private void Start()
    {
        // Set units types limit on map.
        _unitsLimits = new Dictionary<UnitType, int>();
        _unitsLimits.Add(UnitType.RifleSoldier, 5);
        _unitsLimits.Add(UnitType.BazookaSoldier, 2);
        _unitsLimits.Add(UnitType.Tank,           1);
        _unitsLimits.Add(UnitType.Hulk,           2);
        _unitsLimits.Add(UnitType.Helicopter,     2);

        _minSpawnCoolDown = GameData.Instance.MinSpawnCooldown;
        _maxSpawnCoolDown = GameData.Instance.MaxSpawnCoolDown;

        _spawnCoolDown = UnityEngine.Random.Range(_minSpawnCoolDown, _maxSpawnCoolDown);

        // The timer starts full, so a Delayed point can spawn on its first FixedUpdate.
        _spawnTimer = _spawnCoolDown;
    }

    public void Reset()
    {
        _currentUnits = 0;

        for (int i = 0; i < _spawnedUnits.Count; i++)
        {
            _enemyGenerator.PushUnit(_spawnedUnits[i]);
        }
        _spawnedUnits.Clear();

        _unitsLimits = new Dictionary<UnitType, int>();
        _unitsLimits.Add(UnitType.RifleSoldier, 5);
        _unitsLimits.Add(UnitType.BazookaSoldier, 2);
        _unitsLimits.Add(UnitType.Tank,           1);
        _unitsLimits.Add(UnitType.Hulk,           2);
        _unitsLimits.Add(UnitType.Helicopter,     2);

        // A zero timer makes a Delayed point wait a full cooldown before its next spawn.
        _spawnTimer = 0;
    }

    public void OnKillUnit(EnemyUnit unit)
    {
        // This only drops the unit from the list so that Reset will not push it back.
        // _currentUnits and the type limit still count it.
        _spawnedUnits.Remove(unit);
    }

    public EnemyUnit PullRandomUnit()
    {
        // Grab a random unit
        int randomIndex = UnityEngine.Random.Range(0, _enemyGenerator.EnemiesPrefabs.Count);
        UnitType unitType = _enemyGenerator.EnemiesPrefabs[randomIndex].UnitType;

        // Chek if we have this unit instance in the pool
        int remainingCount = _enemyGenerator.GetRemainingCount(unitType);
        if (remainingCount <= 0)
            return null;

        // Check if map has max count of this unit
        if (_unitsLimits[unitType] <= 0)
            return null;

        // Pull unit from the pool
        return _enemyGenerator.PullUnit(unitType);
    }

    private void FixedUpdate()
    {
        switch (_spawnType)
        {
            case SpawnType.Delayed:
                ProcessDelayedSpawn();
                break;
            case SpawnType.Trigger:
                ProcessTriggerSpawn();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    
    private void ProcessDelayedSpawn()
    {
        // The timer stops growing once it reaches the cooldown and only restarts when SpawnUnit
        // succeeds.
        if (_spawnTimer < _spawnCoolDown)
            _spawnTimer += Time.fixedDeltaTime;

        // Replace when both the distance and the angle from the player are too big
        if (_autoReplace)
        {
            _currentDistance = Vector3.Distance(Game.Player.transform.position, _transform.position);
            
            Vector3 toNewPoint = _transform.position - Game.Player.transform.position;
            _currentAngle = Vector3.Angle(Game.Player.transform.forward, toNewPoint);

            // For example, a point 150 units away and 60 degrees off the player's facing is
            // replaced, while one 150 units away straight ahead is not.
            if (_currentDistance > _spawnDistance && _currentAngle > 45)
                _enemyGenerator.ReplaceSpawnPoint(this);
        }

        if (_currentUnits >= _maxUnits || _spawnTimer < _spawnCoolDown)
            return;

        // Scaling onUnitSphere by (10,0,10) drops y, giving a point within 10 units horizontally.
        // Trigger spawns use 20.
        var spawnPosition = transform.position 
                            + Vector3.Scale(UnityEngine.Random.onUnitSphere, new Vector3(10,0,10));

        SpawnUnit(spawnPosition);
    }
    
    private void ProcessTriggerSpawn()
    {
        if (_playerInTrigger)
        {
            if (_currentUnits >= _maxUnits)
                return;

            var spawnPosition = transform.position
                                + Vector3.Scale(UnityEngine.Random.onUnitSphere, new Vector3(20,0,20));
            
            SpawnUnit(spawnPosition);
        }
        else
        {
            // Reset spawn point
            if (_currentUnits > 0)
            {
                // Guarded by the unit count, so leaving the trigger resets once until new units
                // spawn.
                Reset();
            }
        }
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (_spawnType != SpawnType.Trigger)
            return;
        
        if (other.gameObject.CompareTag("Player"))
        {
            _playerInTrigger = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (_spawnType != SpawnType.Trigger)
            return;
        
        if (other.gameObject.CompareTag("Player"))
        {
            _playerInTrigger = false;
        }
    }
    
    private void SpawnUnit(Vector3 spawnPosition)
    {
        // Skip if the spawn position is invalid
        UnityEngine.AI.NavMeshHit navMeshHit;
        // A point more than 1 unit from the NavMesh aborts the spawn. The timer keeps its value,
        // so a Delayed point retries on the next step.
        if (UnityEngine.AI.NavMesh.SamplePosition(spawnPosition, out navMeshHit, 1f, UnityEngine.AI.NavMesh.AllAreas) == false)
            return;

        spawnPosition = navMeshHit.position;
        
        // check if spawn position is free from buildings
        if (Physics.CheckSphere(spawnPosition, 15f, _collisionMask.value))
            return;
        
        // The unit is pulled only after both position checks pass, so a rejected position never
        // takes a unit from the pool.
        EnemyUnit unit = PullRandomUnit();
        if (unit == null)
            return;

        unit.AddHealth(unit.MaxHealth);
        unit.transform.SetParent(transform);
        unit.transform.position = spawnPosition;
        
        UnityEngine.AI.NavMeshAgent agent = unit.GetComponent<UnityEngine.AI.NavMeshAgent>();
        UnityEngine.AI.NavMeshHit hit;
        // The wide 1000-unit sample only decides whether to warp. The agent is moved to the
        // position from the first sample.
        if (agent && UnityEngine.AI.NavMesh.SamplePosition(spawnPosition, out hit, 1000f, UnityEngine.AI.NavMesh.AllAreas))
            agent.Warp(navMeshHit.position);

        // The counters, the timer restart and the type limit change only after every check has
        // passed.
        _currentUnits++;
        _spawnTimer = 0;
        _unitsLimits[unit.UnitType]--;
        _spawnedUnits.Add(unit);
        unit.gameObject.SetActive(true);
    }
}
