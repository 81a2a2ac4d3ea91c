// Stand-in for the Unity engine: the runner of coroutines and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Scheduler
    {
        private sealed class Timer
        {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
            public float Repeat;
        }

        private static readonly List<Coroutine> _routines = new List<Coroutine>();
        private static readonly List<Timer> _timers = new List<Timer>();

        internal static void Clear()
        {
            _routines.Clear();
            _timers.Clear();
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            _timers.Add(new Timer { Owner = owner, Method = method, At = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _timers.RemoveAll(t => t.Owner == (object)owner && (method == null || t.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return _timers.Any(t => t.Owner == (object)owner && t.Method == method);
        }

        internal static void RunInvokes()
        {
            foreach (Timer t in _timers.ToArray())
            {
                if (!_timers.Contains(t) || t.At > Time.time + Time.Epsilon)
                {
                    continue;
                }
                if (t.Owner._destroyed)
                {
                    _timers.Remove(t);
                    continue;
                }
                if (t.Repeat < 0f)
                {
                    _timers.Remove(t);
                }
                else
                {
                    // A repeat rate below one fixed step moves the timer on by one step per run,
                    // so such a timer fires once per frame here rather than Unity throwing for it.
                    t.At += Math.Max(t.Repeat, Time.Step);
                }
                Engine.Call(t.Owner, t.Method);
            }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            _routines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (co.Done)
            {
                return;
            }
            if (!more)
            {
                co.Done = true;
                _routines.Remove(co);
                foreach (Coroutine parent in _routines.Where(p => p.Wait == co).ToArray())
                {
                    Step(parent);
                }
                return;
            }
            object y = co.Routine.Current;
            if (y is IEnumerator nested && !(y is CustomYieldInstruction))
            {
                y = Start(co.Owner, nested);
            }
            co.Wait = y;
            if (y is WaitForSeconds w)
            {
                co.ResumeAt = Time.time + w.Seconds;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object y = co.Wait;
            if (y is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            switch (y)
            {
                case WaitForSeconds _: return Time.time + Time.Epsilon >= co.ResumeAt;
                case Coroutine c: return c.Done;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _routines.ToArray())
            {
                if (!co.Done && Ready(co, endOfFrame))
                {
                    Step(co);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, object which)
        {
            foreach (Coroutine co in _routines.ToArray())
            {
                if (co.Owner == (object)owner && (which == null || which == co || which == co.Routine))
                {
                    co.Done = true;
                    _routines.Remove(co);
                }
            }
        }
    }
}
