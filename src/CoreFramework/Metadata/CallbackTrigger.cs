/*
 * Holds callbacks until a single Trigger releases them in the order they were added; once
 * triggered, any callback added later runs at once.
 */
using System;
using System.Collections.Generic;

namespace CoreFramework
{
    /// <summary>
    /// One-shot latch: callbacks wait until Trigger, and run at once after it.
    /// </summary>
    public sealed class CallbackTrigger
    {
        private bool m_triggered;
        private readonly List<Action> m_callbacks = new List<Action>();

        public void CallWhenTriggered(Action callback)
        {
            if (m_triggered)
            {
                callback.SafeInvoke();
                return;
            }
            m_callbacks.Add(callback);
        }

        public void Trigger()
        {
            m_triggered = true;
            // Callbacks added while the list is draining run in the same loop. A second Trigger
            // finds the list empty.
            while (m_callbacks.Count > 0)
            {
                Action callback = m_callbacks[0];
                m_callbacks.RemoveAt(0);
                callback.SafeInvoke();
            }
        }
    }
}
