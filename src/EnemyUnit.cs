/*
 * Gives an enemy its stats from GameData by unit type. Awake sets weapon damage, range and a
 * jittered reload time, and Start sets health. A screen marker follows the object's enabled state,
 * and destruction notifies parent objects through OnKillUnit.
 */
using UIMarker;
using UnityEngine;


public class EnemyUnit : DestructibleObject
{
    [SerializeField] private UnitType _unitType;

    public UnitType UnitType { get { return _unitType; } }

    private Weapon _weapon;
    private float _range;
    private UITargetMarker _marker;

    private void Awake()
    {
        _weapon = GetComponentInChildren<Weapon>();
        Init();
    }

    protected override void Start()
    {
        base.Start();
        _marker = UITargetMarker.SpawnMarker(
                WindowManager.Instance.GetComponent<RectTransform>(),
                transform, 50f, 0f, UITargerMarkerColor.red);
        // Health is set after base.Start, replacing whatever the base class set there.
        _maxHealth = GameData.Instance.GetUnitHealth(_unitType);
        _currentHealth = _maxHealth;
    }

    public override void TakeDamage(float count, DamageType damageType = DamageType.Unsigned)
    {
        base.TakeDamage(count, damageType);
    }

    public override void AddHealth(float count)
    {
        base.AddHealth(count);
    }

    private void Init()
    {
        _range = GameData.Instance.GetUnitRange(_unitType);

        if (_weapon)
        {
            _weapon.Damage = GameData.Instance.GetUnitDamage(_unitType);
            _weapon.ReloadTime = GameData.Instance.GetUnitReloadTime(_unitType);
            // Reload time is jittered by up to 10% either way, so a base of 2 s becomes anywhere
            // from 1.8 to 2.2 s.
            _weapon.ReloadTime += Random.Range(-_weapon.ReloadTime * 0.1f, _weapon.ReloadTime * 0.1f);
            Debug.Log($"Unit parameters initialized: Damage: {_weapon.Damage}Range: {_range}Reload time: {_weapon.ReloadTime}");
        }
    }

    private void OnEnable()
    {
        // The first OnEnable runs before Start spawns the marker, so the check skips it then.
        if (_marker)
            _marker.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        if (_marker)
            _marker.gameObject.SetActive(false);
    }
    public override void DestroyObject()
    {
        base.DestroyObject();
        // The message goes to this object and its parents, and no receiver is required.
        SendMessageUpwards("OnKillUnit", this, SendMessageOptions.DontRequireReceiver);
    }
}
