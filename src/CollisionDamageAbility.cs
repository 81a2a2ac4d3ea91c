using UnityEngine;

// Damages each destructible object its owner runs into. It must sit on the owner's own object,
// which receives the collision messages.
public class CollisionDamageAbility : Ability
{
    private DestructibleObject _target;

    private void OnCollisionEnter(Collision other)
    {
        _target = other.gameObject.GetComponentInParent<DestructibleObject>();
        if (_target)
        {
            Activate();
        }
    }

    protected override void Use()
    {
        _target.TakeDamage(((CollisionDamageAbilityData)Data).Damage);
    }
}
