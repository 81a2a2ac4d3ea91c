/// <summary>
/// Marker interface for window managers; it declares no members.
/// </summary>
public interface IWindowManager
{
}
