/// <summary>
/// Two spawn modes, Delayed and Trigger, numbered 0 and 1 by order.
/// </summary>
public enum SpawnType
{
    Delayed,
    Trigger
}
