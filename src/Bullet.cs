/*
 * Damages a destructible object it hits if that object's layer is in the mask given to Setup, then
 * spawns the particle prefab at the first contact point, facing along its normal, and destroys
 * itself. Until Setup runs, damage and mask stay zero.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Bullet : MonoBehaviour
{
    float _damage = 0;
    LayerMask _damageMask = 0;
    [SerializeField] ParticleSystem _collisionParticlesPrefab;
    public void Setup(float damage, LayerMask mask)
    {
        _damage = damage;
        _damageMask = mask;
    }

    private void OnCollisionEnter(Collision other)
    {
        DestructibleObject destructible = other.gameObject.GetComponent<DestructibleObject>();

        if (destructible &&
            _damageMask == (_damageMask | 1 << other.gameObject.layer))
        {
            destructible.TakeDamage(_damage, DamageType.Unsigned);
        }

        ParticleSystem particles = Instantiate(_collisionParticlesPrefab, other.contacts[0].point, Quaternion.LookRotation(other.contacts[0].normal));
        Destroy(particles.gameObject, particles.main.duration);
        Destroy(gameObject);
    }
}
