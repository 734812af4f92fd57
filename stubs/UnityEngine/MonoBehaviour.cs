// Stand-in for the engine's UnityEngine.MonoBehaviour: a script component run by the frame loop (FrameLoop), with coroutines and Invoke.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // the frame loop's bookkeeping for this behaviour
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnableNotified;

        internal override void ResetForCopy(GameObject go)
        {
            base.ResetForCopy(go);
            m_Awoken = false;
            m_Started = false;
            m_EnableNotified = false;
        }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (gameObject != null && !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return FrameLoop.StartCoroutine(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FrameLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            IEnumerator routine = result as IEnumerator;
            if (routine == null) return null;
            // An inactive object gives null here with no error logged, unlike Unity, which logs
            // the same inactive-object error as the IEnumerator overload.
            if (gameObject != null && !gameObject.activeInHierarchy) return null;
            return FrameLoop.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { FrameLoop.StopCoroutines(this, c => c.m_Routine == routine); }
        public void StopCoroutine(Coroutine routine) { FrameLoop.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { FrameLoop.StopCoroutines(this, c => c.m_MethodName == methodName); }
        public void StopAllCoroutines() { FrameLoop.StopCoroutines(this, c => true); }

        // ---- Invoke: a named method of this behaviour after a time on the loop's clock ----
        public void Invoke(string methodName, float time) { FrameLoop.AddInvoke(this, methodName, time, -1f); }

        public static void print(object message) { Debug.Log(message); }
    }
}
