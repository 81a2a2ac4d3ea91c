/// <summary>
/// Burrow ability data; it adds nothing to the base cooldown.
/// </summary>
public class InGroundAbilityData : AbilityData
{
}
