/*
 * Base for anything that can be damaged and destroyed: it holds health, raises OnHealthChange on
 * every write to CurrentHealth and owns the dead flag. TakeDamage drops damage whose type is
 * outside _damageTypeMask. It calls DestroyObject when health reaches zero, but only if
 * _destroyOnDeath is set. DestroyObject runs once per life: it zeroes health, spawns particles,
 * plays a random clip and may schedule removal. AddHealth can clear the dead flag again.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class DestructibleObject : MonoBehaviour
{
    protected float _currentHealth;
    [SerializeField]
    protected float _maxHealth;

    public float CurrentHealth
    {
        get
        {
            return _currentHealth;
        }

        set
        {
            // Fires even when the value is unchanged, so every write reaches listeners such as a
            // health bar.
            _currentHealth = value;
			
            if (OnHealthChange != null)
            {
                OnHealthChange();
            }
        }
    }
    
    public float MaxHealth
    {
        get
        {
            return _maxHealth;
        }

        set
        {
            _maxHealth = value;
        }
    }

    public bool IsDead
    {
        get { return _isDead; }
    }

    public event Action OnHealthChange;

    private bool _isDead;

    [SerializeField] protected bool _destroyOnDeath;
    [SerializeField] protected float _timeToDestroy;

    [SerializeField] 
    protected GameObject _destroyParticles;

    [SerializeField]
    protected bool _destroyEffectRotationIdentity;
    
    [SerializeField]
    private AudioClip[] _destroyClips;
    
    [SerializeField, EnumFlags] private DamageType _damageTypeMask;

    private void PlaySound()
    {
        if (_destroyClips.Length == 0)
        {
            return;
        }
        // Integer Random.Range excludes the upper bound, so any clip can be picked.
        var clip = _destroyClips[Random.Range(0, _destroyClips.Length)];
        SoundPlayer.Instance.Play(clip);
    }

    protected virtual void Start()
    {
        CurrentHealth = _maxHealth;
    }

    public virtual void TakeDamage(float count, DamageType damageType = DamageType.Unsigned)
    {
        if (_isDead)
        {
            return;
        }

        // HasFlag is true only when every bit of damageType is also set in the mask.
        if (!_damageTypeMask.HasFlag(damageType))
        {
            return;
        }

        CurrentHealth -= count;

        // Without _destroyOnDeath, health can go below zero and the object does not die here.
        if (_currentHealth <= 0.0f && _destroyOnDeath)
        {

            DestroyObject();
        }
    }

    public virtual void AddHealth(float count)
    {
        // Two writes go through the property, so OnHealthChange fires twice per call; e.g. 90 + 30
        // with max 100 is clamped to 100.
        CurrentHealth += count;
        CurrentHealth = Mathf.Clamp(_currentHealth, 0.0f, _maxHealth);

        // Any positive health clears the dead flag.
        if (_currentHealth > 0.0f)
        {
            _isDead = false;
        }
    }

    public virtual void DestroyObject()
    {
        if (_isDead)
        {
            return;
        }

        _isDead = true;
        // Written through the property so listeners see zero health.
        CurrentHealth = 0;

        if (_destroyParticles)
        {
            Instantiate(
                _destroyParticles, transform.position,
                _destroyEffectRotationIdentity ? Quaternion.identity : transform.rotation);
        }

        PlaySound();

        if (_destroyOnDeath)
        {
            // Removes the GameObject after _timeToDestroy seconds.
            Destroy(gameObject, _timeToDestroy);
        }
    }
}
