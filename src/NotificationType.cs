/// <summary>
/// Local notification kinds; only health is declared.
/// </summary>
public enum NotificationType
{
    health
}
