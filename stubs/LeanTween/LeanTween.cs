// Stand-in for the LeanTween library: value, colour and move tweens, advanced once a frame by the host loop.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> _tweens = new List<LTDescr>();

    [ModuleInitializer]
    internal static void Init()
    {
        Host.FrameUpdated += Step;
        Host.Resetting += () => _tweens.Clear();
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(new LTDescr(gameObject, time, r => callOnUpdate(from + (to - from) * r)));
    }

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
    {
        return Add(new LTDescr(gameObject, time, r => callOnUpdate(new Color(
            from.r + (to.r - from.r) * r, from.g + (to.g - from.g) * r, from.b + (to.b - from.b) * r, from.a + (to.a - from.a) * r))));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        // The start is read when move is called; LeanTween reads it when the tween starts running.
        Vector3 from = transform.position;
        return Add(new LTDescr(gameObject, time, r => transform.position = from + (to - from) * r));
    }

    public static void cancel(int uniqueId)
    {
        foreach (LTDescr tween in _tweens.FindAll(t => t.uniqueId == uniqueId))
        {
            tween.Done = true;
            _tweens.Remove(tween);
        }
    }

    private static LTDescr Add(LTDescr tween)
    {
        _tweens.Add(tween);
        return tween;
    }

    private static void Step()
    {
        foreach (LTDescr tween in _tweens.ToArray())
        {
            if (tween.Done)
            {
                continue;
            }
            if (!tween.Target || tween.Advance(tween.IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime))
            {
                tween.Done = true;
                _tweens.Remove(tween);
                if (tween.Target)
                {
                    tween.OnComplete?.Invoke();
                }
            }
        }
    }
}
