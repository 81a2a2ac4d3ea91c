/// <summary>
/// Helicopter AI states: approach, machine-gun attack, reposition, rocket attack, return.
/// </summary>
public enum HelicopterAiState
{
    GoToPlayer,
    AttackPlayerMachineGun,
    Reposition,
    AttackPlayerRocketGun,
    Return
}
