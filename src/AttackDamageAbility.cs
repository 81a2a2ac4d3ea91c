using System.Collections.Generic;
using UnityEngine;

// Damages every destructible object, other than its owner, whose collider is within DamageRadius.
public class AttackDamageAbility : Ability
{
    [SerializeField] private LayerMask _damageMask = ~0;

    protected override void Use()
    {
        var data = (AttackAbilityData)Data;
        var owner = GetComponentInParent<DestructibleObject>();
        var damaged = new List<DestructibleObject>();

        foreach (var hit in Physics.OverlapSphere(transform.position, data.DamageRadius, _damageMask.value))
        {
            // An object with several colliders is damaged once per attack.
            var target = hit.GetComponentInParent<DestructibleObject>();
            if (target && target != owner && !damaged.Contains(target))
            {
                damaged.Add(target);
                target.TakeDamage(data.Damage);
            }
        }
    }
}
