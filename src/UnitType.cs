/// <summary>
/// Six unit kinds, numbered 0 to 5 in declared order.
/// </summary>
public enum UnitType
{
    RifleSoldier,
    BazookaSoldier,
    Tank,
    Helicopter,
    Hulk,
    Building
}
