public class InGroundAbilityData : AbilityData
{
}
