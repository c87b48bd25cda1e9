// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent and UnityAction; listeners added at run time).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Run-time listeners are not serialized in Unity, so Instantiate does not copy them ([NonSerialized]).
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();

        internal Delegate[] Calls() { return m_Calls == null ? new Delegate[0] : m_Calls.ToArray(); }
        internal void Add(Delegate call) { if (m_Calls == null) m_Calls = new List<Delegate>(); m_Calls.Add(call); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        /// <summary>
        /// Only listeners added with AddListener run here, while Unity's Invoke also calls the
        /// persistent listeners set in the Inspector, which this stub lacks.
        /// </summary>
        public void Invoke() { foreach (Delegate d in Calls()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Calls()) ((UnityAction<T0>)d)(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in Calls()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }
}
