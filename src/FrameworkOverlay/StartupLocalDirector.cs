using System;
using System.Collections.Generic;
using CoreFramework;

namespace FrameworkOverlay
{
    /// <summary>
    /// The Startup scene's director: register local services (Awake), wait for the global
    /// director, StartInitialisedState, load the language (OnLanguageLoaded), connect,
    /// OnSuccessfullyConnected, then the CallWhenConnected callbacks once each. A reloaded
    /// Startup scene runs the chain again against the live global services.
    /// </summary>
    public class StartupLocalDirector : LocalDirector
    {
        protected ConnectionService m_connectionService;

        bool m_connected;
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

        protected override void StartInitialisedState()
        {
            GlobalDirector.Service<LocalisationService>().LoadLanguage(() =>
            {
                if (!IsDestroyed())
                {
                    OnLanguageLoaded();
                }
            });
        }

        protected virtual void OnLanguageLoaded()
        {
            if (m_connectionService == null)
            {
                m_connectionService = GlobalDirector.Service<ConnectionService>();
            }
            m_connectionService.Connect();
            m_connectionService.CallWhenConnected(() =>
            {
                if (!IsDestroyed())
                {
                    OnSuccessfullyConnected();
                }
            });
        }

        protected virtual void OnSuccessfullyConnected()
        {
            if (m_connected)
            {
                return;
            }
            m_connected = true;
            while (m_connectedCallbacks.Count > 0 && !IsDestroyed())
            {
                Action callback = m_connectedCallbacks[0];
                m_connectedCallbacks.RemoveAt(0);
                callback.SafeInvoke();
            }
        }
    }
}
