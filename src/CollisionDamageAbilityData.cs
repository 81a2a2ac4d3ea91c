/// <summary>
/// Ability data that adds the damage each collision deals.
/// </summary>
public class CollisionDamageAbilityData : AbilityData
{
    public float Damage { get; set; }
}
