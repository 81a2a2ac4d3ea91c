/*
 * Tracks the player monster's health, energy and a timed rage state on top of DestructibleObject,
 * and saves health in GameData so a later Start resumes from it. AddRage fills the rage meter and
 * records the time it fills. Each Update then re-evaluates IsRageMax, which keeps rage on for the
 * GameData rage time, then empties the meter and raises OnBigZillaRageDown. While rage is on,
 * damage and further rage are dropped. Damage is also ignored while the controller reports
 * IsInGround; otherwise the resistance fraction is removed before the base class applies it.
 */
using UnityEngine;

public class BigzillaHealth : DestructibleObject
{
    public System.Action OnBigZillaDie;
    public System.Action OnBigZillaRageDown;
    [HideInInspector] public bool IsDie;
    private BZCharacterController _controller;
    
    private float _rageCount;
    private float _rageMaxCount;
    private float _damageRezistance;
    private float _rageTime;
    private float _lastRageTime;
    private bool _rageMax;
    private float _currentEnergy;

    [SerializeField]
    private float _maxEnergy;

    [SerializeField] private ParticleSystem _energyParticles;
    [SerializeField] private ParticleSystem _rageParticles;

    public float RageCount
    {
        get { return _rageCount; }
    }

    public float RageMaxCount
    {
        get { return _rageMaxCount; }
    }

    public bool RageMax
    {
        get
        {
           return _rageMax; 
        }
    }

    public float CurrentEnergy
    {
        get { return _currentEnergy; }
    }

    public float MaxEnergy
    {
        get { return _maxEnergy; }
    }

    protected void Awake()
    {
        _controller = GetComponent<BZCharacterController>();
    }


    protected override void Start()
    {
        // Fields are written directly and the base Start is not called, so OnHealthChange is not
        // raised here.
        _currentHealth = 0.0f;
        
        _maxEnergy = GameData.Instance.GetBigzillaEnergyCapacity();
        _maxHealth = GameData.Instance.GetBigzillaStartHealth();

        // A saved health of zero starts play at full health; any other saved value is resumed.
        if (MathUtils.AreValuesEqual(GameData.Instance.PlayerHealth, 0.0))
        {
            _currentHealth = _maxHealth;
        }
        else
        {
            _currentHealth = GameData.Instance.PlayerHealth;
        }
        
        _rageTime = GameData.Instance.GetRageTime();
        _damageRezistance = GameData.Instance.GetDamageResistance();
        // The meter tops out at a fixed 100, so ten AddRage(10) calls fill it.
        _rageMaxCount = 100.0f;
    }
    
    
    public override void DestroyObject()
    {
        if (IsDie == false)
        {
            IsDie = true;
            GameData.Instance.PlayerHealth = 0.01f;

            
            
            if (OnBigZillaDie != null)
            {
                OnBigZillaDie();
            }
            
            MediatorUnityAnalytics.SendEvent("first_die", null, true);
            MediatorUnityAnalytics.SendEvent("die");
        }
    }

    private void Update()
    {

        // Evaluated once per frame; the other methods read the cached _rageMax, so a change in
        // rage takes effect on the next Update.
        _rageMax = IsRageMax();
        // Rage particles are shown exactly while rage is active.
        _rageParticles.gameObject.SetActive(_rageMax);
    }


    private void FixedUpdate()
    {
        if (_rageMax)
        {
            // Requested on every physics step while rage is active.
            Tutorial.Instance.AddTutorial("RageMaxTutorial", true);
        }
    }

    /// <summary>
    /// Returns true while the meter is full and less than _rageTime seconds have passed since it
    /// filled; the first check after that empties the meter and returns false. For example, filled
    /// at time 20 with a rage time of 8, rage stays on until 28.
    /// </summary>
    private bool IsRageMax()
    {
        if (_rageCount < _rageMaxCount)
        {
            return false;
        }
        if (Time.time < _lastRageTime + _rageTime)
        {
            return true;
        }
        _rageCount = 0;
        // Game.RageMaxCount is raised only when something listens to OnBigZillaRageDown.
        if (OnBigZillaRageDown != null)
        {
            ++Game.RageMaxCount;
            OnBigZillaRageDown();
        }

     
        return false;
        
    }


    public void AddEnergy(float count)
    {
        _currentEnergy += count;
        // Clamped to 0..MaxEnergy, so a negative count can drain energy but never below zero.
        _currentEnergy = Mathf.Clamp(_currentEnergy, 0.0f, _maxEnergy);
    }

    public void AddRage(float count)
    {
        // No rage is stored while rage is active, so the meter cannot overfill during it.
        if (_rageMax)
        {
            return;
        }
        _rageCount += count;
        Game.StoredRage += count;
        // The fill time comes from the call that reaches the max; IsRageMax measures the rage
        // duration from it.
        if (_rageCount >= _rageMaxCount)
        {
            _lastRageTime = Time.time;
        }
        
        // Both events are sent on every call, whether or not the meter fills.
        MediatorUnityAnalytics.SendEvent("rage_mode");
        MediatorUnityAnalytics.SendEvent("first_rage_mode", null, true);
        
        Tutorial.Instance.AddTutorial("RageTutorial", true);
    }

    public void OnStoreEnergy(float energyCount)
    {
        AddEnergy(energyCount);
        // The energy tutorial is requested only while the controller is out of the ground.
        if (Game.PlayerController.IsInGround == false)
        {
            Tutorial.Instance.AddTutorial("EnergyTutorial", true);
        }
        
        _energyParticles.Play();


    }


    public override void TakeDamage(float count, DamageType damageType = DamageType.Unsigned)
    {
        // All damage is ignored while the controller is in the ground.
        if (_controller.IsInGround)
        {
            return;
        }
        // Resistance is the fraction removed from the hit, e.g. 100 damage with 0.25 resistance
        // becomes 75.
        count -= count * _damageRezistance;
        // Damage has no effect while rage is active.
        if (_rageMax)
        {
            return;
        }

        
        // This saves health after the current hit; a killing hit is then saved by DestroyObject.
        GameData.Instance.PlayerHealth = CurrentHealth - count;
        Game.LostHp += count;
        
        
        Tutorial.Instance.AddTutorial("ArmyTutorial",false);
        // The base class then checks the damage-type mask and lowers CurrentHealth.
        base.TakeDamage(count, damageType);
    }

    /// <summary>
    /// These ContextMenu entries run test calls from the component's inspector menu.
    /// </summary>
    [ContextMenu("Test add health")]
    public void TestAddHealth()
    {
        AddHealth(100.0f);
    }

    [ContextMenu("Test add rage")]
    public void TestAddRage()
    {
        AddRage(10.0f);
    }

    [ContextMenu("Test damage")]
    public void TestDamage()
    {
        TakeDamage(100.0f);
    }
}
