using UnityEngine;

// Common base of ability data: the cooldown and the time the ability is ready again.
public abstract class AbilityData
{
    private float _readyTime;

    public float Cooldown { get; set; }

    public bool IsReady
    {
        get { return Time.time >= _readyTime; }
    }

    // 0 right after use, 1 once the cooldown has passed.
    public float Readiness
    {
        get { return Cooldown > 0f ? Mathf.Clamp01(1f - (_readyTime - Time.time) / Cooldown) : 1f; }
    }

    // Starts the cooldown again from now.
    public void ResetCooldown()
    {
        _readyTime = Time.time + Cooldown;
    }
}
