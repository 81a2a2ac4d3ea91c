/*
 * Holds the game's tuning numbers and the player's saved progress behind one lazily created
 * GameData.Instance. Tuning values are serialized fields that start from their initializers. They
 * are replaced from gamedata.json when that file exists, and refreshed from Unity Remote Settings
 * once SyncWithRemoteSettings has hooked the update event; after a refresh they are written back
 * to the file. Progress (level, XP, child tier and count, ability levels, health) lives in
 * PlayerPrefs, and its setters chain: storing XP can raise the level, and raising the child tier
 * can grow children and feed leftover XP back in. Getter methods turn the tuning values and
 * ability levels into scaled player stats and per-type unit numbers.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Serializable so JsonUtility can write and read the tuning fields; the PlayerPrefs-backed
/// properties and the static fields are not part of that JSON.
/// </summary>
[Serializable]
public class GameData
{
    /// <summary>
    /// Passed to GetRequiredEnergyCount, so a child grows once child XP covers the sum of all three
    /// tiers: 1000 + 2000 + 4000 = 7000 with defaults.
    /// </summary>
    public static readonly int _childLevels = 2;
    
    /// <summary>
    /// Backing store for Instance; null until first access.
    /// </summary>
    private static GameData _instance;
    /// <summary>
    /// Set to true after remote values are applied and saved; nothing in this class sets it back to
    /// false.
    /// </summary>
    public static bool SettingsUpdated;
    
    [SerializeField] private float _playerAttackDamage = 100;
    [SerializeField] private float _playerAttackRadius = 10;
    [SerializeField] private float _playerEnergyCapacity = 2000;
    [SerializeField] private float _playerSpeed = 17;
    [SerializeField] private float _playerTurnSpeed = 120;
    [SerializeField] private float _playerJumpAttackRadius = 20;
    /// <summary>
    /// 0.1 before any ResistanceAbility scaling in GetDamageResistance.
    /// </summary>
    [SerializeField] private float _playerDamageResistance = 1/10f;
    [SerializeField] private float _playerJumpAttackMultiplier = 5;
    
    [SerializeField] private float _rifleSoldierDamage = 2;
    [SerializeField] private float _bazookaSoldierDamage = 20;
    [SerializeField] private float _tankDamage = 40;
    [SerializeField] private float _helicopterDamage = 40;

    [SerializeField] private float _rageCountFormUnit = 40;
    [SerializeField] private float _rageCountFromBuilding = 25;
    
    [SerializeField] private int _rifleSoldierExpCount = 20;
    [SerializeField] private int _bazookaSoldierExpCount = 40;
    [SerializeField] private int _tankSoldierExpCount = 100;
    [SerializeField] private int _helicopterExpCount = 120;
    [SerializeField] private float _helicopterReloadTime = 5;

    [SerializeField] private int _buildingExpCount = 40;

    /// <summary>
    /// Per-tier child energy thresholds that GetRequiredEnergyCount adds up cumulatively.
    /// </summary>
    [SerializeField] private readonly int[] _requredEnergyCount = {1000,2000,4000};
    [SerializeField] private float _smallElectroStationEnergyCount0 = 200;
    [SerializeField] private float _smallElectroStationEnergyCount1 = 200;
    [SerializeField] private float _smallElectroStationEnergyCount2 = 400;
    [SerializeField] private float _bigElectroStationEnergyCount0 = 2000;
    [SerializeField] private float _bigElectroStationEnergyCount1 = 2000;
    [SerializeField] private float _bigElectroStationEnergyCount2 = 4000;

    [SerializeField] private float _cameraAngle = 10;
    [SerializeField] private float _rageSpeedMultiplier = 1.2f;
    [SerializeField] private float _playerStartHealth = 500;
    
    [SerializeField] private float _adsEnergyBonus = 2;

    [SerializeField] private float _attackAnimationSpeed = 1;
    [SerializeField] private float _jumpAnimationSpeed = 0.8f;
    
    [SerializeField] private int _jumpSessionCount = 3;
    [SerializeField] private float _jumpAttackCoolDown = 7;

    /// <summary>
    /// GetBigzillaSpeed uses this pair. The second value damps the first, so the default 20 makes
    /// each SpeedAbility level add little.
    /// </summary>
    [SerializeField] private float _playerSpeed1Mod = 1.4f;
    [SerializeField] private float _playerSpeed2Mod = 20f;

    [SerializeField] private float _playerHealth1Mod = 2f;
    [SerializeField] private float _playerHealth2Mod = 1f;

    [SerializeField] private float _playerDamageResistance1Mod = 2;
    [SerializeField] private float _playerDamageResistance2Mod = 1;

    [SerializeField] private float _playerEnergyCapacity1Mod = 2;
    [SerializeField] private float _playerEnergyCapacity2Mod = 1;

    [SerializeField] private float _playerJumpAttackRadius1Mod = 2;
    [SerializeField] private float _playerJumpAttackRadius2Mod = 1;

     [SerializeField] private float _minSpawnCooldown = 5;
    [SerializeField] private float _maxSpawnCoolDown = 10;

    [SerializeField] private float _inGroundAbilityCooldown = 15;
    [SerializeField] private int _cityCaptureTime = 1200;

    [SerializeField] private float _penalty = 0.25f;

    [SerializeField] private float _hulkSoldierMoveSpeed = 1f;
    [SerializeField] private float _hulkSoldierAttackCooldown = 2;
    [SerializeField] private float _hulkSoldierJumpAttackCooldown = 5;
    [SerializeField] private float _hulkSoldierAttackDamage = 10;
    [SerializeField] private float _hulkSoldierJumpAttackDamage = 40;
    [SerializeField] private float _hulkSoldierJumpAttackRadius = 15;
    [SerializeField] private float _hulkSoldierGuardDistance = 50;
    [SerializeField] private float _hulkSoldierHealth = 700;
    [SerializeField] private int _hulkSoldierXPCount = 500;

    /// <summary>
    /// These events fire from the setters before the new value is written to PlayerPrefs, so a
    /// handler that reads the same property still sees the old value.
    /// </summary>
    public event Action<int> OnPlayerLevelUp;
    public event Action<int> OnChildLevelUp;
    public event Action<int> OnChangeChildsCount;
    public event Action OnChildGrown;
    
    public float PlayerHealth
    {
        // With nothing stored, health reads as the full maximum for the current HeightAbility.
        get {  return PlayerPrefs.GetFloat("PlayerHealth", GetBigzillaStartHealth()); }
        set 
        {
            // Keeps health between zero and the current maximum; with a 500 maximum, 600 is stored
            // as 500 and -5 as 0. There is no Save call here, so the value reaches disk with the
            // next PlayerPrefs.Save made by another setter.
            var clampValue = Mathf.Clamp(value, 0f, GetBigzillaStartHealth());
            PlayerPrefs.SetFloat("PlayerHealth", clampValue);
        }
    }

    public float RageSpeedMultiplier
    {
        get { return _rageSpeedMultiplier; }
    }
    
    public float CameraAngle {
        get { return _cameraAngle; }
    }
    public float AttackAnimationSpeed {
        get { return _attackAnimationSpeed; }
    }

    public float JumpAttackCoolDown {
        get { return _jumpAttackCoolDown; }
    }
    
    public int ChildsCount
    {
        get { return PlayerPrefs.GetInt("ChildsCount", 0); }
        set
        {
            // Setting the same count is a no-op with no event, which makes ChildsCount += 0 in
            // ChildLevel silent.
            if (ChildsCount == value)
            {
                return;
            }

            if (OnChangeChildsCount != null)
            {
                OnChangeChildsCount(value);
            }
            
            PlayerPrefs.SetInt("ChildsCount", value);
            PlayerPrefs.Save();
        }
    }
    
    public float JumpAnimationSpeed
    {
        get { return _jumpAnimationSpeed; }
    }
    
    public int PlayerLevel
    {
        get { return PlayerPrefs.GetInt("PlayerLevel", 0); }
        set
        {
            if (PlayerLevel == value)
            {
                return;
            }

            if (OnPlayerLevelUp != null)
            {
                OnPlayerLevelUp(value);
            }

            PlayerPrefs.SetInt("PlayerLevel", value);
            PlayerPrefs.Save();
            
            MediatorUnityAnalytics.SendEvent("first_level_up", null, true);

            // Reassigning XP reruns the threshold check against the new level, so one large gain
            // can cascade: at level 0, XP 4500 passes 2000, then 4400, and stops below 8000 at
            // level 2.
            PlayerCurrentXP = PlayerCurrentXP;
        }
    }

    public int ChildLevel
    {
        get { return PlayerPrefs.GetInt("ChildLevel", 0); }
        set
        {
            if (ChildLevel == value)
            {
                return;
            }
            
            // Starts as the requested tier and is replaced by 0 below if a child grows.
            var childLevelUp = value;

            // Child XP is cumulative across tiers, and every full 7000 (defaults) grows one child.
            // Example: tier 2 with 7300 XP makes ChildLevel++ arrive here with value 3.
            // childCountUp is then 1, the stored tier becomes 0 and XP becomes 300.
            var childCountUp = ChildCurrentXP / (int)GetRequiredEnergyCount(_childLevels);
            ChildsCount += childCountUp;

            // Keyed on the requested value, so the value-3 events fire on the step that grows a
            // child even though 0 is what gets stored.
            switch (value)
            {
                case 1:
                    MediatorUnityAnalytics.SendEvent("first_2_evolution", null, true);
                    MediatorUnityAnalytics.SendEvent("evolution_2", null, false);
                    break;
                case 2:
                    MediatorUnityAnalytics.SendEvent("first_3_evolution", null, true);
                    MediatorUnityAnalytics.SendEvent("evolution_3", null, false);
                    break;
                case 3:
                    MediatorUnityAnalytics.SendEvent("first_4_evolution", null, true);
                    MediatorUnityAnalytics.SendEvent("evolution_4", null, false);
                    break;
            }

            for (var i = 0; i < childCountUp; i++)
            {
                if (OnChildGrown != null)
                {
                    OnChildGrown();
                }

                // Growing a child returns the child tier to 0, and OnChildLevelUp then reports 0
                // rather than the requested tier.
                childLevelUp = 0;
            }

            if (OnChildLevelUp != null)
            {
                OnChildLevelUp(childLevelUp);
            }

            PlayerPrefs.SetInt("ChildLevel", childLevelUp);
            PlayerPrefs.Save();
            
            // Keeps only the remainder. The assignment goes through the ChildCurrentXP setter,
            // which checks it against the new tier's threshold and may raise ChildLevel again.
            ChildCurrentXP = ChildCurrentXP % (int)GetRequiredEnergyCount(_childLevels);
        }
    }

    public int PlayerCurrentXP
    {
        get { return PlayerPrefs.GetInt("PlayerCurrentXP", 0); }
        set 
        {
            // Stored without Save. The total is never reduced on level-up, because
            // GetRequiredExperienceCount thresholds are cumulative too.
            PlayerPrefs.SetInt("PlayerCurrentXP", value);

            // Raises at most one level per pass; further levels come from the reassignment inside
            // the PlayerLevel setter.
            if (PlayerCurrentXP >= GetRequiredExperienceCount(PlayerLevel))
            {
                PlayerLevel++;
                // Grants one ability point per level gained, including each nested level in a
                // cascade.
                AbilityPoints++;

                // Reads PlayerLevel after the nested setter calls have run. In the 4500-XP
                // cascade, the inner and the outer pass both send Level_Up_3.
                MediatorUnityAnalytics.SendEvent("Level_Up_" + (PlayerLevel + 1), null, false);
            }
        }
    }

    public int ChildCurrentXP
    {
        get { return PlayerPrefs.GetInt("ChildCurrentXP", 0); }
        set
        {
            PlayerPrefs.SetInt("ChildCurrentXP", value);

            // The threshold is cumulative for the current tier: 1000 to leave tier 0, 3000 for
            // tier 1 and 7000 for tier 2 with defaults.
            if (ChildCurrentXP >= GetRequiredEnergyCount(ChildLevel))
            {
                ChildLevel++;
            }
     
        }
    }

    /// <summary>
    /// HeightAbility drives health, height, energy capacity, jump attack radius and attack damage
    /// in the BigZilla region. Each ability setter saves immediately.
    /// </summary>
    public int HeightAbility
    {
        get { return PlayerPrefs.GetInt("HeightAbility",0); }
        set
        {
            PlayerPrefs.SetInt("HeightAbility",value);
            PlayerPrefs.Save();
        }
    }

    public int SpeedAbility
    {
        get { return PlayerPrefs.GetInt("SpeedAbility",0); }
        set
        {
            PlayerPrefs.SetInt("SpeedAbility", value);
            PlayerPrefs.Save();
        }
    }

    public int ResistanceAbility
    {
        get { return PlayerPrefs.GetInt("ResistanceAbility", 0); }
        set
        {
            PlayerPrefs.SetInt("ResistanceAbility", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Incremented once per player level gained in the PlayerCurrentXP setter.
    /// </summary>
    public int AbilityPoints
    {
        get {  return PlayerPrefs.GetInt("AbilityPoints", 0); }
        set
        {
            PlayerPrefs.SetInt("AbilityPoints", value);
            PlayerPrefs.Save();
        }
    }

    public float AdsEnergyBonus
    {
        get { return _adsEnergyBonus; }
    }

    public float MinSpawnCooldown
    {
        get { return _minSpawnCooldown; }
    }

    public float MaxSpawnCoolDown
    {
        get { return _maxSpawnCoolDown; }
    }

    public float InGroundAbilityCooldown
    {
        get { return _inGroundAbilityCooldown; }
    }

    public int CityCaptureTime
    {
        get { return _cityCaptureTime; }
    }

    public float HulkSoldierMoveSpeed
    {
        get { return _hulkSoldierMoveSpeed; }
    }

    public float HulkSoldierAttackCooldown
    {
        get { return _hulkSoldierAttackCooldown; }
    }

    public float HulkSoldierJumpAttackCooldown
    {
        get { return _hulkSoldierJumpAttackCooldown; }
    }

    public float HulkSoldierAttackDamage
    {
        get { return _hulkSoldierAttackDamage; }
    }

    public float HulkSoldierJumpAttackDamage
    {
        get { return _hulkSoldierJumpAttackDamage; }
    }

    public float HulkSoldierJumpAttackRadius
    {
        get { return _hulkSoldierJumpAttackRadius; }
    }

    public float HulkSoldierGuardDistance
    {
        get { return _hulkSoldierGuardDistance; }
    }

    public float HulkSoldierHealth
    {
        get { return _hulkSoldierHealth; }
    }

    public float Penalty
    {
        get { return _penalty; }
    }

    /// <summary>
    /// Created lazily on first access from the gamedata.json saved after the last remote update,
    /// else with the field defaults. New remote values apply only after SyncWithRemoteSettings and
    /// a later update.
    /// </summary>
    public static GameData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = LoadJSONParameters();
                // A missing or empty file makes LoadJSONParameters return null, so the field
                // initializers become the values.
                if (_instance == null)
                {
                    _instance = new GameData();
                }
            }
            return _instance;
        }
    }

    private static GameData LoadJSONParameters()
    {
        var loadPath = Application.persistentDataPath +
                       @"/gamedata.json";
        var dataAsJson = string.Empty;
        try
        {
            using (StreamReader streamReader = File.OpenText(loadPath))
            {
                dataAsJson = streamReader.ReadToEnd();
            }
        }
        catch (Exception e)
        {
            // A missing file lands here as a logged error, and the empty string then makes the
            // method return null.
            Debug.LogError(e);
        }

        

        if (string.IsNullOrEmpty(dataAsJson))
        {
            return null;
        }

        // Only the serialized tuning fields come back from the file; progress stays in
        // PlayerPrefs.
        return JsonUtility.FromJson<GameData>(dataAsJson);
    }
    
    private void SaveJSONParameters()
    {
        // Serializes Instance rather than this; they are the same object when reached through the
        // handler that SyncWithRemoteSettings subscribes.
        var dataAsJson = JsonUtility.ToJson(Instance);

        var savePath = Application.persistentDataPath +
                            @"/gamedata.json";

        try
        {
            // File.CreateText replaces any existing file, so the saved JSON is always the latest
            // full set of values.
            using (StreamWriter streamWriter = File.CreateText(savePath))
            {
                streamWriter.Write(dataAsJson);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    
    public static void SyncWithRemoteSettings()
    {
        // Touching Instance here creates or loads it first, so the handler is bound to the shared
        // object whose fields all getters read.
        RemoteSettings.Updated += Instance.RemoteSettingsOnUpdated;
    }
    
    private void RemoteSettingsOnUpdated()
    {
        // Each read passes the current value as its default, so a key missing remotely leaves that
        // field unchanged. Fields not read here, such as tank and helicopter damage, keep their
        // loaded values.
        _playerAttackDamage = RemoteSettings.GetFloat("PlayerAttackDamage", _playerAttackDamage);
        _playerAttackRadius = RemoteSettings.GetFloat("PlayerAttackRadius", _playerAttackRadius);
        _playerEnergyCapacity = RemoteSettings.GetFloat("PlayerEnergyCapacity", _playerEnergyCapacity);
        _playerSpeed = RemoteSettings.GetFloat("PlayerSpeed", _playerSpeed);
        _playerTurnSpeed = RemoteSettings.GetFloat("PlayerTurnSpeed", _playerTurnSpeed);
        _playerJumpAttackRadius = RemoteSettings.GetFloat("PlayerJumpAttackRadius", _playerJumpAttackRadius);
        _hulkSoldierHealth = RemoteSettings.GetFloat("HulkSoldierHealth",_hulkSoldierHealth);
        _hulkSoldierMoveSpeed = RemoteSettings.GetFloat("HulkSoldierMoveSpeed", _hulkSoldierMoveSpeed);

        _hulkSoldierAttackCooldown = RemoteSettings.GetFloat("HulkSoldierAttackCooldown", _hulkSoldierAttackCooldown);
        _hulkSoldierJumpAttackCooldown = RemoteSettings.GetFloat("HulkSoldierJumpAttackCooldown", _hulkSoldierJumpAttackCooldown);
        _hulkSoldierAttackDamage = RemoteSettings.GetFloat("HulkSoldierAttackDamage", _hulkSoldierAttackDamage);
        _hulkSoldierJumpAttackDamage = RemoteSettings.GetFloat("HulkSoldierJumpAttackDamage", _hulkSoldierJumpAttackDamage);
        _hulkSoldierJumpAttackRadius = RemoteSettings.GetFloat("HulkSoldierJumpAttackRadius", _hulkSoldierJumpAttackRadius);
        _hulkSoldierGuardDistance = RemoteSettings.GetFloat("HulkSoldierGuardDistance", _hulkSoldierGuardDistance);
        _hulkSoldierXPCount = RemoteSettings.GetInt("HulkSoldierExpCount", _hulkSoldierXPCount);

        _rifleSoldierDamage = RemoteSettings.GetFloat("RifleSoldierDamage", _rifleSoldierDamage);
        // Remote key names do not always match field names. This one reads AddRageFromUnit, and
        // TankExpCount, SessionJumpCount, MaxSpawnCooldown and DiePenalty differ in the same way.
        _rageCountFormUnit = RemoteSettings.GetFloat("AddRageFromUnit", _rageCountFormUnit);
        _rageCountFromBuilding = RemoteSettings.GetFloat("AddRageFromBuilding", _rageCountFromBuilding);

        _rifleSoldierExpCount = RemoteSettings.GetInt("RifleSoldierExpCount", _rifleSoldierExpCount);
        _bazookaSoldierExpCount = RemoteSettings.GetInt("BazookaSoldierExpCount", _bazookaSoldierExpCount);
        _tankSoldierExpCount = RemoteSettings.GetInt("TankExpCount", _tankSoldierExpCount);
        _helicopterExpCount = RemoteSettings.GetInt("HelicopterExpCount", _helicopterExpCount);
        _helicopterReloadTime = RemoteSettings.GetFloat("HelicopterReloadTime", _helicopterReloadTime);

        _buildingExpCount = RemoteSettings.GetInt("BuildingExpCount", _buildingExpCount);

        _smallElectroStationEnergyCount0 = RemoteSettings.GetFloat("SmallElectroStationEnergyCount0", _smallElectroStationEnergyCount0);
        _bigElectroStationEnergyCount0 = RemoteSettings.GetFloat("BigElectroStationEnergyCount0", _bigElectroStationEnergyCount0);
        _smallElectroStationEnergyCount1 = RemoteSettings.GetFloat("SmallElectroStationEnergyCount1", _smallElectroStationEnergyCount1);
        _bigElectroStationEnergyCount1 = RemoteSettings.GetFloat("BigElectroStationEnergyCount1", _bigElectroStationEnergyCount1);
        _smallElectroStationEnergyCount2 = RemoteSettings.GetFloat("SmallElectroStationEnergyCount2", _smallElectroStationEnergyCount2);
        _bigElectroStationEnergyCount2 = RemoteSettings.GetFloat("BigElectroStationEnergyCount2", _bigElectroStationEnergyCount2);

        _attackAnimationSpeed = RemoteSettings.GetFloat("AttackAnimationSpeed", _attackAnimationSpeed);
        _jumpAnimationSpeed = RemoteSettings.GetFloat("JumpAnimationSpeed", _jumpAnimationSpeed);

        
        _jumpAttackCoolDown = RemoteSettings.GetFloat("JumpAttackCoolDown", _jumpAttackCoolDown);
        _cameraAngle = RemoteSettings.GetFloat("CameraAngle", _cameraAngle);
        _jumpSessionCount = RemoteSettings.GetInt("SessionJumpCount", _jumpSessionCount);
        _rageSpeedMultiplier = RemoteSettings.GetFloat("RageSpeedMultiplier", _rageSpeedMultiplier);
        _playerStartHealth = RemoteSettings.GetFloat("PlayerStartHealth", _playerStartHealth);

        _adsEnergyBonus = RemoteSettings.GetFloat("AdsEnergyBonus", _adsEnergyBonus);

        _playerSpeed1Mod = RemoteSettings.GetFloat("PlayerSpeed1Mod", _playerSpeed1Mod);
        _playerSpeed2Mod = RemoteSettings.GetFloat("PlayerSpeed2Mod", _playerSpeed2Mod);

        _playerHealth1Mod = RemoteSettings.GetFloat("PlayerHealth1Mod", _playerHealth1Mod);
        _playerHealth2Mod = RemoteSettings.GetFloat("PlayerHealth2Mod", _playerHealth2Mod);

        _playerDamageResistance1Mod = RemoteSettings.GetFloat("PlayerDamageResistance1Mod", _playerDamageResistance1Mod);
        _playerDamageResistance2Mod = RemoteSettings.GetFloat("PlayerDamageResistance2Mod", _playerDamageResistance2Mod);

        _playerEnergyCapacity1Mod = RemoteSettings.GetFloat("PlayerEnergyCapacity1Mod", _playerEnergyCapacity1Mod);
        _playerEnergyCapacity2Mod = RemoteSettings.GetFloat("PlayerEnergyCapacity2Mod", _playerEnergyCapacity2Mod);

        _playerJumpAttackRadius1Mod= RemoteSettings.GetFloat("PlayerJumpAttackRadius1Mod", _playerJumpAttackRadius1Mod);
        _playerJumpAttackRadius2Mod= RemoteSettings.GetFloat("PlayerJumpAttackRadius2Mod", _playerJumpAttackRadius2Mod);
        _playerJumpAttackMultiplier= RemoteSettings.GetFloat("PlayerJumpAttackMultiplier", _playerJumpAttackMultiplier);
        _playerDamageResistance= RemoteSettings.GetFloat("PlayerDamageResistance", _playerDamageResistance);

        // Keys RequiredEnergyCount0 to RequiredEnergyCount2 overwrite the array elements in place.
        for (var i = 0; i < _requredEnergyCount.Length; i++)
        {
            _requredEnergyCount[i] = RemoteSettings.GetInt("RequiredEnergyCount" + i, _requredEnergyCount[i]);
        }
            
        _minSpawnCooldown = RemoteSettings.GetFloat("MinSpawnCooldown", _minSpawnCooldown);
        _maxSpawnCoolDown = RemoteSettings.GetFloat("MaxSpawnCooldown", _maxSpawnCoolDown);

        _inGroundAbilityCooldown = RemoteSettings.GetFloat("InGroundAbilityCooldown", _inGroundAbilityCooldown);
        _cityCaptureTime = RemoteSettings.GetInt("CityCaptureTime", _cityCaptureTime);

        _penalty = RemoteSettings.GetFloat("DiePenalty", _penalty);

        // Saving afterwards lets the next launch's Instance start from these remote values before
        // any new update arrives.
        SettingsUpdated = true;
        SaveJSONParameters();

    }

    #region BigZilla params

    public float GetBigzillaStartHealth()
    {
        var startHealth = _playerStartHealth;
        
        var mod1 = _playerHealth1Mod;
        var mod2 = _playerHealth2Mod;  
         
        var levelMod = HeightAbility;

        // The same curve is shared by several getters: base × (mod1·L + 1 + mod2) / (L + 1 +
        // mod2). It equals base at L = 0 and approaches base × mod1 as L grows. With defaults 500,
        // 2 and 1, L = 1 gives 500 × 4 / 3 ≈ 666.7 and L = 2 gives 750.
        var health = startHealth*(mod1 * levelMod + 1 + mod2) / ((float) levelMod + 1 + mod2);
        
        return health;
    }
    
    public float GetPlayerHealthPersentage()
    {
        // A player with no stored health gets 1 here. When a health value is stored, raising
        // HeightAbility lowers the ratio, because the maximum grows while the stored health does
        // not.
        return PlayerHealth / GetBigzillaStartHealth();
    }
    
    public float GetBigzillaSpeed()
    {
        var startSpeed = _playerSpeed;
       
        var mod1 = _playerSpeed1Mod;
        var mod2 = _playerSpeed2Mod;  
        
        var levelMod = SpeedAbility;
        // With 17, 1.4 and 20, SpeedAbility 1 gives 17 × 22.4 / 22 ≈ 17.3, and the limit is 17 ×
        // 1.4 = 23.8.
        var speed = startSpeed*(mod1 * levelMod + 1 + mod2) / ((float) levelMod + 1 + mod2);
        return speed;
    }

    public float GetBigzillaTurnSpeed()
    {
        return _playerTurnSpeed;
    }
    
    public float GetOxygenTime()
    {
        // Oxygen and rage durations both reuse the tank reload time, about 11.8 at SpeedAbility 0
        // (4 × 50 / 17).
        return GetUnitReloadTime(UnitType.Tank);
    }

    public float GetRageTime()
    {
        return GetUnitReloadTime(UnitType.Tank);
    }

    public float GetDamageResistance()
    {
        var startResistance = _playerDamageResistance;
        
        var mod1 = _playerDamageResistance1Mod;
        var mod2 = _playerDamageResistance2Mod;  
        
        var levelMod = ResistanceAbility;
        // 0.1 at ResistanceAbility 0 and 0.1 × 4 / 3 ≈ 0.133 at level 1, tending to 0.2.
        var resistance = startResistance*(mod1 * levelMod + 1 + mod2) / ((float) levelMod + 1 + mod2);
        return resistance;
    }

    public float GetBigZillaHeight(float startHeight)
    {
        var level = GetHeightAbility();
        // Uses fixed factors instead of the tunable mods: 1× at level 0, 1.5× at 1, 5/3 at 2,
        // tending to 2×.
        var height = startHeight * (2f * level + 1f) / (level + 1f);
        return height;
    }

    private int GetHeightAbility()
    {
        return HeightAbility;
    }
    
    public float GetBigzillaEnergyCapacity()
    {
        var startEnergy = _playerEnergyCapacity;
        
        var mod1 = _playerEnergyCapacity1Mod;
        var mod2 = _playerEnergyCapacity2Mod;  
        
        // Scaled by HeightAbility rather than a separate ability: 2000 at level 0, about 2666.7 at
        // level 1.
        var levelMod = HeightAbility;
        var energyCapacity = startEnergy*(mod1 * levelMod + 1 + mod2) / ((float) levelMod + 1 + mod2);
                
        return energyCapacity;
    }

    public float GetBigzillaAttackRadius()
    {
        return _playerAttackRadius;
    }

    public float GetPlayerJumpAttackRadius()
    {
        var startAttackRadius = _playerJumpAttackRadius;
        
        var mod1 = _playerJumpAttackRadius1Mod;
        var mod2 = _playerJumpAttackRadius2Mod;  
        
        // Also driven by HeightAbility: the default 20 becomes about 26.7 at level 1.
        var levelMod = HeightAbility;
        var radius = startAttackRadius*(mod1 * levelMod + 1 + mod2) / ((float) levelMod + 1 + mod2);
        
        return radius;
    }

    
    public float GetPlayerJumpAttackDamage()
    {
        // Not scaled by any ability: 100 × 5 = 500 with defaults.
        return _playerAttackDamage * _playerJumpAttackMultiplier;
    }

    public float GetBigzillaAttackDamage()
    {
        var startAttackDamage = _playerAttackDamage;
        var ability = GetHeightAbility();
        // Same fixed curve as GetBigZillaHeight: 100 at level 0, 150 at level 1.
        var attackDamage = startAttackDamage * (2f * ability + 1f) / (ability + 1f);
        return attackDamage;
    }

    #endregion

    #region ElectroStation

    public float GetSmallElectrostationEnergyCount()
    {
        // Child tiers 0 to 2 each pick their own amount; any other tier falls back to the tier-0
        // amount.
        switch (ChildLevel)
        {
            case 0: 
                return _smallElectroStationEnergyCount0;
            case 1:
                return _smallElectroStationEnergyCount1;
            case 2:
                return _smallElectroStationEnergyCount2;
            default: 
                return _smallElectroStationEnergyCount0;
        }
    }

    public float GetBigElectrostationEnergyCount()
    {
        // Same tier selection and fallback as the small station.
        switch (ChildLevel)
        {
            case 0: 
                return _bigElectroStationEnergyCount0;
            case 1: 
                 return _bigElectroStationEnergyCount1;
            case 2:
                return _bigElectroStationEnergyCount2;
            default: 
                return _bigElectroStationEnergyCount0;
        }
    }
    #endregion

    #region XP
    public float GetRequiredEnergyCount(int level)
    {
        var requiredEnergy = 0f;

        // Adds up tiers 0 through level: 0 gives 1000, 1 gives 3000 and 2 gives 7000 with
        // defaults. The array has three entries, so level has to stay within 0 to 2.
        for (var i = 0; i < level + 1; i++)
        {
            requiredEnergy += _requredEnergyCount[i];
        }
        return requiredEnergy;
    }
    
    public float GetRequiredExperienceCount(int level)
    {
        // Lets callers ask for the threshold below level 0 and get 0.
        if (level == -1)
        {
            return 0;
        }
        
        var requiredXp = 0f;

        for (var i = 0; i < level + 1; i++)
        {
            // Each level adds 2000 + (20i)², so the totals are 2000 for level 0, 4400 for level 1
            // and 8000 for level 2.
            requiredXp += 2000 + (Mathf.Pow(20 * i, 2));

        }
        return requiredXp;
    }
    #endregion

    #region UNITS

    public int GetUnitCountOnLevel(UnitType unitType)
    {
        // Counts grow linearly with the child tier. Tier 0 gives 58 rifle soldiers, 17 bazooka
        // soldiers and 6 tanks; tier 1 gives 108, 30 and 10.
        var level = ChildLevel;

        switch (unitType)
        {
            case UnitType.RifleSoldier: 
                return 50 * (1 + level) + 8;
            case UnitType.BazookaSoldier:
                return 13 * (1 + level) + 4;
            case UnitType.Tank:
                return 4 * (1 + level) + 2;
            case UnitType.Helicopter:
                return 99999;
            case UnitType.Hulk:
                return 99999;
            default:
                return 0;
        }
    }

    public float GetUnitDamage(UnitType unitType)
    {
        switch (unitType)
        {
            case UnitType.RifleSoldier:
                return _rifleSoldierDamage;
            case UnitType.BazookaSoldier:
                return _bazookaSoldierDamage;
            case UnitType.Tank:
                return _tankDamage;
            case UnitType.Helicopter:
                return _helicopterDamage;
            case UnitType.Hulk:
                return _hulkSoldierAttackDamage;
            default:
                return 0;
        }
    }

    public float GetUnitReloadTime(UnitType unitType)
    {
        switch (unitType)
        {
            case UnitType.RifleSoldier: 
                // Rifle reload is the time the player needs to cross the rifle range: 50 / 17 ≈
                // 2.9 at SpeedAbility 0, shrinking as speed rises. The other types use multiples
                // of it.
                var rifleSoldierRange = GetUnitRange(UnitType.RifleSoldier);
                var bigZillaSpeed = GetBigzillaSpeed();
                var riflesoldierReloadTime = rifleSoldierRange / bigZillaSpeed;
                return riflesoldierReloadTime;
            
            case UnitType.BazookaSoldier:
                var reloadTime = GetUnitReloadTime(UnitType.RifleSoldier);
                var bazookaSoldierReloadTime = 2f * reloadTime;
                return bazookaSoldierReloadTime;
            case UnitType.Tank:
                var unitReloadTime = GetUnitReloadTime(UnitType.RifleSoldier);
                var tankReloadTime = 4f * unitReloadTime;
                return tankReloadTime;
            case UnitType.Helicopter:
                var rifleReloadTime = GetUnitReloadTime(UnitType.RifleSoldier);
                var helicopterReloadTime = 2f * rifleReloadTime;
                return helicopterReloadTime;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Rifle range 50 is the base; bazooka gets 100 and tank 200, and every other type gets 0.
    /// </summary>
    public float GetUnitRange(UnitType unitType)
    {
        switch (unitType)
        {
            case UnitType.RifleSoldier:
                return 50;
            case UnitType.BazookaSoldier:
                var rifleSoldierRange = GetUnitRange(UnitType.RifleSoldier);
                var bazookaSoldierRange = 2f * rifleSoldierRange;
                return bazookaSoldierRange;
            case UnitType.Tank:
                var range = GetUnitRange(UnitType.RifleSoldier);
                var tankRange = 4f * range;
                return tankRange;
            default:
                return 0;
        }
    }

    public float GetUnitGuardDistance(UnitType unitType)
    {
        switch (unitType)
        {
            case UnitType.Hulk:
            {
                // Hulk uses a fixed 50. Other types get 1.5 × range: rifle 75, bazooka 150, tank
                // 300, and 0 for types with no range.
                return 50;
            }
            default:
            {
                var range = GetUnitRange(unitType);
                var guardRange = 1.5f  * range;
                return guardRange;
            }
        }
    }

    public int GetUnitRewardXp(UnitType unitType)
    {
        // Every value here comes from a remote-tunable field. Building appears in this table but
        // in none of the other unit tables.
        switch (unitType)
        {
            case UnitType.RifleSoldier:
                return _rifleSoldierExpCount;
            case UnitType.BazookaSoldier:
                return _bazookaSoldierExpCount;
            case UnitType.Tank:
                return _tankSoldierExpCount;
            case UnitType.Building:
                return _buildingExpCount;
            case UnitType.Helicopter:
                return _helicopterExpCount;
            case UnitType.Hulk:
                return _hulkSoldierXPCount;
            default:
                return 0;
        }

    }

    public float GetUnitHealth(UnitType unitType)
    {
        // Among these, only Hulk health is remote-tunable; the other types are fixed here.
        switch (unitType)
        {
            case UnitType.RifleSoldier:
                return 5f;
            case UnitType.BazookaSoldier:
                return 10f;
            case UnitType.Tank:
                return 40;
            case UnitType.Helicopter:
                return 40;
            case UnitType.Hulk:
                return _hulkSoldierHealth;
            default:
                return 0;
        }
    }

    #endregion

    #region Rage

        public float GetRageCountFromUnit()
        {
            // Both rage amounts are remote-tunable and independent of abilities or tier.
            return _rageCountFormUnit;
        }

        public float GetRageCountFromBuilding()
        {
            return _rageCountFromBuilding;
        }

    #endregion
}
