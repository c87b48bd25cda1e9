// Stand-in for the Unity engine: MonoBehaviour and coroutines (WaitForSeconds in game time, nested IEnumerators, CustomYieldInstruction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return Begin((IEnumerator)m.Invoke(this, null), methodName);
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
            return null;
        }

        Coroutine Begin(IEnumerator routine, string name)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, name);
            Engine.s_Coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in Engine.s_Coroutines) if (co.m_Owner == this && co.m_Name == methodName) co.m_Done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.s_Coroutines) if (co.m_Owner == this) co.m_Done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// Unity's CustomYieldInstruction implements IEnumerator, but this one only declares
    /// keepWaiting, so it cannot be iterated or passed where an IEnumerator is expected.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly string m_Name;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal object m_Wait;
        internal double m_WaitUntil;
        internal int m_Frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            m_Owner = owner; m_Name = name;
            m_Stack.Push(routine);
        }

        internal bool Ready
        {
            get
            {
                if (m_Frame == Time.frameCount) return false;
                if (m_Wait is WaitForSeconds) return Engine.s_Time >= m_WaitUntil - 1e-6;
                if (m_Wait is CustomYieldInstruction c) return !c.keepWaiting;
                if (m_Wait is Coroutine co) return co.m_Done;
                return true;
            }
        }

        // Runs the routine until its next yield.
        internal void Advance()
        {
            m_Frame = Time.frameCount;
            while (m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.ReportException(e); m_Done = true; return; }
                if (m_Done) return;
                if (!more) { m_Stack.Pop(); continue; }
                object y = top.Current;
                m_Wait = y;
                if (y is WaitForSeconds w) { m_WaitUntil = Engine.s_Time + w.m_Seconds; return; }
                if (y is CustomYieldInstruction || y is Coroutine) return;
                if (y is IEnumerator e2) { m_Stack.Push(e2); continue; }
                return;
            }
            m_Done = true;
        }
    }
}
