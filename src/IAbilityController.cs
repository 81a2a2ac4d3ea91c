/// <summary>
/// Finds an owner's abilities by id and initializes them.
/// </summary>
public interface IAbilityController
{
    Ability GetAbility(string id);

    void InitiliazeAbilities();
}
