using System;
using System.Collections.Generic;
using CoreFramework.Json;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace CoreFramework
{
    /// <summary>
    /// The logged-in player's data on the backend. Player user data is PlayFab user data, cached
    /// until SetUserCacheDirty; global data (shared by the studio's games) is publisher data keyed
    /// by game ID, holding a JSON object. Callbacks always come.
    /// </summary>
    public class ServerDataService : Service
    {
        /// <summary>
        /// Null means not fetched yet, or marked dirty. Callers always receive copies, so changing
        /// them leaves the cache intact.
        /// </summary>
        Dictionary<string, string> m_userCache;

        public void SetUserCacheDirty()
        {
            m_userCache = null;
        }

        public void RetrievePlayerUserData(Action<Dictionary<string, string>> callback)
        {
            if (m_userCache != null)
            {
                callback.SafeInvoke(new Dictionary<string, string>(m_userCache));
                return;
            }
            PlayFabClientAPI.GetUserData(new GetUserDataRequest(), result =>
            {
                m_userCache = new Dictionary<string, string>();
                if (result.Data != null)
                {
                    foreach (KeyValuePair<string, UserDataRecord> entry in result.Data)
                    {
                        // A record with no value keeps its key, mapped to null.
                        m_userCache[entry.Key] = entry.Value != null ? entry.Value.Value : null;
                    }
                }
                callback.SafeInvoke(new Dictionary<string, string>(m_userCache));
            }, error =>
            {
                Debug.LogError("ServerDataService: user data error: " + error.ErrorMessage);
                // A failure answers an empty dictionary, the same as a player with no data.
                // Nothing is cached, so the next call asks the backend again.
                callback.SafeInvoke(new Dictionary<string, string>());
            });
        }

        public void RetrieveGlobalData(string gameID, Action<Dictionary<string, object>> callback)
        {
            GetUserDataRequest request = new GetUserDataRequest();
            // Only this game's key is requested.
            request.Keys = new List<string> { gameID };
            PlayFabClientAPI.GetUserPublisherData(request, result =>
            {
                UserDataRecord record;
                Dictionary<string, object> data = null;
                if (result.Data != null && result.Data.TryGetValue(gameID, out record) && record != null)
                {
                    // A value that is not a JSON object gives null here and an empty dictionary
                    // below. Malformed JSON throws JsonException inside this callback.
                    data = JsonWrapper.DeserializeDictionary(record.Value);
                }
                // Missing data answers an empty dictionary but a failure answers null, which is
                // how UpdateGlobalData tells the two apart.
                callback.SafeInvoke(data ?? new Dictionary<string, object>());
            }, error =>
            {
                Debug.LogError("ServerDataService: global data error: " + error.ErrorMessage);
                callback.SafeInvoke(null);
            });
        }

        /// <summary>
        /// Merges data into the game's global data entry.
        /// </summary>
        public void UpdateGlobalData(string gameID, Dictionary<string, object> data, Action<bool> callback)
        {
            RetrieveGlobalData(gameID, current =>
            {
                // A failed read aborts the write, so the stored entry is never replaced by data
                // alone.
                if (current == null)
                {
                    callback.SafeInvoke(false);
                    return;
                }
                current.AddOrUpdate(data);
                UpdateUserDataRequest request = new UpdateUserDataRequest();
                // The whole entry is rewritten, from the copy read above with data merged in.
                request.Data = new Dictionary<string, string> { { gameID, JsonWrapper.Serialize(current) } };
                PlayFabClientAPI.UpdateUserPublisherData(request, result =>
                {
                    callback.SafeInvoke(true);
                }, error =>
                {
                    Debug.LogError("ServerDataService: global data write error: " + error.ErrorMessage);
                    callback.SafeInvoke(false);
                });
            });
        }
    }
}
