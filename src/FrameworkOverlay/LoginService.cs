using System;
using System.Collections.Generic;
using CoreFramework;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace FrameworkOverlay
{
    /// <summary>
    /// Logs this device in to the backend with its custom ID, creating the account on first use.
    /// The SDK's session then belongs to this player.
    /// </summary>
    public class LoginService : Service
    {
        public string m_playFabID;

        bool m_connected;
        readonly List<Action> m_connectedCallbacks = new List<Action>();

        public bool IsConnected()
        {
            return m_connected;
        }

        public void CallWhenConnected(Action callback)
        {
            if (m_connected)
            {
                callback.SafeInvoke();
                return;
            }
            m_connectedCallbacks.Add(callback);
        }

        public void Logout()
        {
            // Only clears the flag; m_playFabID and the SDK are left as they are.
            m_connected = false;
        }

        public void Login(Action<bool> callback)
        {
            string titleID = GameSettings.Instance().m_gameID;
            // The SDK's title is set before the request, so the login goes to this game's title.
            PlayFabSettings.TitleId = titleID;
            LoginWithCustomIDRequest request = new LoginWithCustomIDRequest();
            // The device ID is the custom ID, so the same device always maps to the same account;
            // CreateAccount makes that account on first login.
            request.CustomId = SystemInfo.deviceUniqueIdentifier;
            request.TitleId = titleID;
            request.CreateAccount = true;
            PlayFabClientAPI.LoginWithCustomID(request, result =>
            {
                m_playFabID = result.PlayFabId;
                m_connected = true;
                // The login caller is told first, then the connection waiters in queue order.
                callback.SafeInvoke(true);
                // Stops if a callback calls Logout; the rest stay queued for the next successful
                // login.
                while (m_connected && m_connectedCallbacks.Count > 0)
                {
                    Action connected = m_connectedCallbacks[0];
                    m_connectedCallbacks.RemoveAt(0);
                    connected.SafeInvoke();
                }
            }, error =>
            {
                Debug.LogError("LoginService: login failed: " + error.ErrorMessage);
                m_connected = false;
                // On failure, connection waiters stay queued.
                callback.SafeInvoke(false);
            });
        }
    }
}
