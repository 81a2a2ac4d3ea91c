/// <summary>
/// Ability data that adds the damage dealt and the radius it reaches.
/// </summary>
public class AttackAbilityData : AbilityData
{
    public float Damage { get; set; }

    public float DamageRadius { get; set; }
}
