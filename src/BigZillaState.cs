/// <summary>
/// Burrowing states: on ground, going under, underground, and coming back up.
/// </summary>
public enum BigZillaState
{
    OnGround,
    GoInGround,
    InGround,
    GoOnGround
}
