using System;

// A flag bit, so a DestructibleObject's mask without it ignores such damage.
[Flags]
public enum DamageType
{
    Unsigned = 1
}
