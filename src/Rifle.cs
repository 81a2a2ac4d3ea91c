/*
 * Hitscan weapon. Each allowed Attack plays its particles and a random shot sound, then raycasts
 * up to 1000 units along the particle system's forward within the damage mask and damages any
 * DestructibleObject it hits. Attack resets the timer that Update counts up to ReloadTime.
 */
using UnityEngine;

public class Rifle : Weapon
{
    [SerializeField] LayerMask _damageMask;
    ParticleSystem _particleSystem;
    RaycastHit _hit;
    float _fireTimer = 0;
    bool _canFire = false;

    AudioSource _audioSource;

    [SerializeField] AudioClip[] _fireClips;

    private void Awake()
    {
        _particleSystem = GetComponentInChildren<ParticleSystem>();
        _audioSource = GetComponent<AudioSource>();
    }

    private void PlayShotSound()
    {
        AudioClip clip = _fireClips[Random.Range(0, _fireClips.Length)];

        _audioSource.clip = clip;
        // Each shot gets a random pitch from 0.9 to 1.1, and PlayOneShot plays the given clip
        // scaled by MSound.volume.
        _audioSource.pitch = Random.Range(0.9f, 1.1f);
        _audioSource.PlayOneShot(clip, MSound.volume);
    }

    protected virtual void Update()
    {
        // Firing is allowed only from the frame after the timer reaches ReloadTime, because the
        // frame that crosses it still sets _canFire to false.
        if (_fireTimer < ReloadTime)
        {
            _fireTimer += Time.deltaTime;
            _canFire = false;
        }
        else
        {
            _canFire = true;
        }
    }

    public override void Attack(Transform target)
    {
        if (_canFire == false)
        {
            return;
        }

        _fireTimer = 0;

        _particleSystem.Play();
        PlayShotSound();
        if (Physics.Raycast(_particleSystem.transform.position, _particleSystem.transform.forward, out _hit, 1000f, _damageMask.value))
        {
            DestructibleObject destructible = _hit.collider.GetComponent<DestructibleObject>();

            if (destructible)
            {
                destructible.TakeDamage(Damage, DamageType.Unsigned);
            }
        }
    }

    public override void Stop()
    {
        if (_particleSystem.isPlaying)
        {
            _particleSystem.Stop();
        }
    }
}
