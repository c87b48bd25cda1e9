using System;
using System.Collections.Generic;
using CoreFramework;
using UnityEngine;

namespace FrameworkOverlay
{
    /// <summary>
    /// Connects to the backend through the login. Online: m_isOnline is true and the connected
    /// callbacks run once each. Unreachable: m_isOnline is false; the callbacks run if m_allowOffline,
    /// otherwise it tries again every k_retrySeconds; after an offline start, the next Connect tries again.
    /// </summary>
    public class ConnectionService : Service
    {
        const float k_retrySeconds = 5f;

        public bool m_isOnline;
        public bool m_allowOffline;

        bool m_connecting;
        bool m_connected;
        int m_attempt;
        readonly List<Action> m_connectedCallbacks = new List<Action>();

        public void CallWhenConnected(Action callback)
        {
            if (m_connected)
            {
                callback.SafeInvoke();
                return;
            }
            m_connectedCallbacks.Add(callback);
        }

        public void Connect()
        {
            if (m_connecting || (m_connected && m_isOnline))
            {
                return;
            }
            // Connected offline: a new start tries the backend again.
            m_connected = false;
            m_connecting = true;
            int attempt = ++m_attempt;
            GlobalDirector.Service<LoginService>().Login(success =>
            {
                if (attempt != m_attempt)
                {
                    return;
                }
                m_connecting = false;
                m_isOnline = success;
                if (success || m_allowOffline)
                {
                    OnConnected();
                    return;
                }
                Debug.Log("ConnectionService: backend unreachable, retrying");
                GlobalDirector.CallAfterSeconds(k_retrySeconds, () =>
                {
                    if (attempt == m_attempt)
                    {
                        Connect();
                    }
                });
            });
        }

        public void Restart()
        {
            m_attempt++;
            m_connected = false;
            m_connecting = false;
            m_isOnline = false;
            GlobalDirector.Service<LoginService>().Logout();
            Connect();
        }

        void OnConnected()
        {
            m_connected = true;
            while (m_connected && m_connectedCallbacks.Count > 0)
            {
                Action callback = m_connectedCallbacks[0];
                m_connectedCallbacks.RemoveAt(0);
                callback.SafeInvoke();
            }
        }
    }
}
