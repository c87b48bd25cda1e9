using System;
using System.Collections.Generic;
using CoreFramework;
using UnityEngine;

namespace FrameworkOverlay
{
    /// <summary>
    /// The server's messages to the player; none arrive unless stored in m_messages.
    /// </summary>
    public class UserMessageService : Service
    {
        public readonly List<string> m_messages = new List<string>();

        public bool HasNews()
        {
            return m_messages.Count > 0;
        }

        public void DisplayFirstMessage(Action onDone)
        {
            if (m_messages.Count > 0)
            {
                Debug.Log("Message: " + m_messages[0]);
                m_messages.RemoveAt(0);
            }
            GlobalDirector.CallAfterSeconds(0f, onDone);
        }
    }
}
