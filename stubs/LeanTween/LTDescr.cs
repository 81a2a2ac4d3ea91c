// Stand-in for the LeanTween library: one tween (its settings are chained) and the ease types.
using System;
using UnityEngine;

public class LTDescr
{
    private static int _lastId;
    private readonly Action<float> _apply;
    private readonly float _time;
    private float _passed;
    private int _legs = 1;
    private LeanTweenType _ease = LeanTweenType.linear;
    internal readonly GameObject Target;
    internal Action OnComplete;
    internal bool IgnoreTimeScale;
    internal bool Done;

    internal LTDescr(GameObject target, float time, Action<float> apply)
    {
        Target = target;
        _time = time;
        _apply = apply;
        uniqueId = ++_lastId;
    }

    public int uniqueId { get; private set; }

    public LTDescr setOnComplete(Action onComplete) { OnComplete = onComplete; return this; }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { IgnoreTimeScale = useUnScaledTime; return this; }

    public LTDescr setEase(LeanTweenType easeType) { _ease = easeType; return this; }

    public LTDescr setLoopPingPong() { _legs = -1; return this; }

    public LTDescr setLoopPingPong(int loops) { _legs = loops * 2; return this; }

    // Moves the tween on by dt and applies its value; true once it has ended (a ping-pong ends back at its start).
    internal bool Advance(float dt)
    {
        _passed += dt;
        float legs = _time > 0f ? _passed / _time : float.PositiveInfinity;
        if (_time <= 0f || (_legs >= 0 && legs >= _legs))
        {
            _apply(_legs % 2 == 0 ? 0f : 1f);
            return true;
        }
        int leg = (int)legs;
        float t = leg % 2 == 0 ? legs - leg : 1f - (legs - leg);
        if (_ease == LeanTweenType.easeOutElastic && t > 0f && t < 1f)
        {
            t = (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
        }
        _apply(t);
        return false;
    }
}

public enum LeanTweenType
{
    linear,
    easeOutElastic
}
