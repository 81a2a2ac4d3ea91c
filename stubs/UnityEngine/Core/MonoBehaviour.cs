// Stand-in for the Unity engine: MonoBehaviour (script component: Invoke by name, coroutines).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time, -1f); }

        /// <summary>
        /// Any repeat rate is accepted here, and a negative one makes a one-shot timer, while
        /// Unity's InvokeRepeating throws when the rate is 0.00001 or less.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Scheduler.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { Scheduler.CancelInvoke(this, null); }

        public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }

        public bool IsInvoking(string methodName) { return Scheduler.IsInvoking(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine); }

        public void StopCoroutine(Coroutine routine) { Scheduler.Stop(this, routine); }

        public void StopCoroutine(IEnumerator routine) { Scheduler.Stop(this, routine); }

        public void StopAllCoroutines() { Scheduler.Stop(this, null); }
    }
}
