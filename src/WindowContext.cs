/// <summary>
/// Declares an abstract class with no members, so it cannot be instantiated directly.
/// </summary>
public abstract class WindowContext
{
}
