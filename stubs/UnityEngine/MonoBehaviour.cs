// Stand-in for part of Unity (UnityEngine): MonoBehaviour (coroutines, Invoke), Coroutine and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Script base. The engine loop calls Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy by name
    /// (any visibility, most-derived declaration).
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnableCalled;
        internal bool m_Registered;

        public static void print(object message) { Debug.Log(message); }

        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }

        /// <summary>Starts the coroutine method of that name (0 or 1 parameter); StopCoroutine(name) stops it.</summary>
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = EngineLoop.GetRoutineByName(this, methodName, value);
            if (routine == null) return null;
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.m_MethodName == methodName); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }

        #endregion

        #region Invoke

        /// <summary>Calls the parameterless method of that name after `time` seconds (scaled time).</summary>
        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvokes(this, methodName); }

        #endregion
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine (yield it to wait for it).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_WaitKind;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal List<Coroutine> m_Waiters;

        internal Coroutine() { }
    }

    /// <summary>Waits the given scaled seconds; an instance may be yielded again and again.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
