// Stand-in for the Unity engine: Animator (parameter store and a plain state machine driven by rules in the object's data).
// Fields a scene or prefab fills: "state" = initial state; "rules" = AnimatorRule list, checked each frame in order, each
// firing at most once per stay in a state: from (state, "" = any), param + value ("true"/"false"/number; empty param = no
// condition; a trigger set by SetTrigger is cleared by the rule that takes it), after (seconds in the state, scaled by
// speed), then: to (new state, "" = stay), call + arg (method called with the int arg on the object's components, like an
// animation event), child + active (child path "A/B" set active or not);
// "behaviours" = AnimatorStateBehaviour list {state, type (StateMachineBehaviour type name) or asset ({"resource":..})},
// one instance per animator, told OnStateEnter/OnStateExit when its state is entered or left.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly Dictionary<string, int> Hashes = new Dictionary<string, int>();

        public string state = "";
        public List<AnimatorRule> rules = new List<AnimatorRule>();
        public List<AnimatorStateBehaviour> behaviours = new List<AnimatorStateBehaviour>();
        public float speed = 1f;
        /// <summary>
        /// Only stored here; nothing moves the object from animation, whereas Unity applies root
        /// motion to the transform when this is true.
        /// </summary>
        public bool applyRootMotion;
        private readonly Dictionary<int, float> _values = new Dictionary<int, float>();
        private readonly HashSet<int> _triggers = new HashSet<int>();
        private readonly HashSet<AnimatorRule> _fired = new HashSet<AnimatorRule>();
        private readonly List<KeyValuePair<string, StateMachineBehaviour>> _instances = new List<KeyValuePair<string, StateMachineBehaviour>>();
        [NonSerialized] private bool _entered;
        [NonSerialized] private float _stateTime;

        /// <summary>
        /// Ids here count up from 1 in order of first use, so they depend on call order; Unity's
        /// hash depends on the string alone.
        /// </summary>
        public static int StringToHash(string name)
        {
            name = name ?? "";
            if (!Hashes.TryGetValue(name, out int hash))
            {
                Hashes[name] = hash = Hashes.Count + 1;
            }
            return hash;
        }

        public float GetFloat(string name) { return Get(StringToHash(name)); }

        public void SetFloat(string name, float value) { _values[StringToHash(name)] = value; }

        public void SetFloat(int id, float value) { _values[id] = value; }

        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float current = Get(id);
            _values[id] = dampTime <= 0f ? value : current + (value - current) * (1f - (float)Math.Exp(-deltaTime / dampTime));
        }

        public void SetBool(int id, bool value) { _values[id] = value ? 1f : 0f; }

        public void SetInteger(string name, int value) { _values[StringToHash(name)] = value; }

        public void SetTrigger(string name)
        {
            _triggers.Add(StringToHash(name));
            _values[StringToHash(name)] = 1f;
        }

        /// <summary>
        /// The layer index is ignored: every layer reports the one state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }

        private float Get(int id)
        {
            _values.TryGetValue(id, out float v);
            return v;
        }

        private void Update()
        {
            if (!_entered)
            {
                _entered = true;
                foreach (AnimatorStateBehaviour b in behaviours)
                {
                    _instances.Add(new KeyValuePair<string, StateMachineBehaviour>(b.state, b.asset != null ? Instantiate(b.asset) : Create(b.type)));
                }
                Notify(true);
            }
            _stateTime += Time.deltaTime * speed;
            foreach (AnimatorRule r in rules.ToArray())
            {
                if (!_fired.Contains(r) && (string.IsNullOrEmpty(r.from) || r.from == state) && (string.IsNullOrEmpty(r.to) || r.to != state) && Holds(r) && _stateTime >= r.after)
                {
                    _fired.Add(r);
                    Fire(r);
                    if (!string.IsNullOrEmpty(r.to))
                    {
                        break;
                    }
                }
            }
        }

        private bool Holds(AnimatorRule r)
        {
            if (string.IsNullOrEmpty(r.param))
            {
                return true;
            }
            float want = r.value == "true" ? 1f : r.value == "false" ? 0f : float.Parse(r.value, CultureInfo.InvariantCulture);
            return Math.Abs(Get(StringToHash(r.param)) - want) < 1e-4f;
        }

        private void Fire(AnimatorRule r)
        {
            if (_triggers.Remove(StringToHash(r.param)))
            {
                _values[StringToHash(r.param)] = 0f;
            }
            if (!string.IsNullOrEmpty(r.to))
            {
                Notify(false);
                state = r.to;
                _stateTime = 0f;
                _fired.Clear();
                Notify(true);
            }
            if (!string.IsNullOrEmpty(r.child))
            {
                Transform t = transform;
                foreach (string part in r.child.Split('/'))
                {
                    t = Enumerable.Range(0, t.childCount).Select(t.GetChild).First(c => c.name == part);
                }
                t.gameObject.SetActive(r.active);
            }
            if (!string.IsNullOrEmpty(r.call))
            {
                gameObject.SendMessage(r.call, r.arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        private void Notify(bool enter)
        {
            AnimatorStateInfo info = new AnimatorStateInfo(state);
            foreach (var p in _instances.ToArray())
            {
                if (p.Key == state)
                {
                    if (enter)
                    {
                        p.Value.OnStateEnter(this, info, 0);
                    }
                    else
                    {
                        p.Value.OnStateExit(this, info, 0);
                    }
                }
            }
        }

        private static StateMachineBehaviour Create(string type)
        {
            Type t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(x => typeof(StateMachineBehaviour).IsAssignableFrom(x) && (x.Name == type || x.FullName == type));
            return (StateMachineBehaviour)ScriptableObject.CreateInstance(t);
        }
    }

    [Serializable]
    public class AnimatorRule
    {
        public string from = "";
        public string param = "";
        public string value = "";
        public float after;
        public string to = "";
        public string call = "";
        public int arg;
        public string child = "";
        public bool active = true;
    }

    [Serializable]
    public class AnimatorStateBehaviour
    {
        public string state = "";
        public string type = "";
        public StateMachineBehaviour asset;
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name)
        {
            _name = name;
        }

        public bool IsName(string name)
        {
            return name == _name || name == "Base Layer." + _name;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
