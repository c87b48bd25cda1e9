using System;
using CoreFramework;
using CoreFramework.Json;
using UnityEngine;

namespace FrameworkOverlay
{
    /// <summary>
    /// The game's framework settings, from Resources/GameSettings.json. m_gameID is also the
    /// backend's title ID.
    /// </summary>
    public class GameSettings
    {
        const string k_resourceName = "GameSettings";

        static GameSettings s_instance;

        public string m_gameID;
        public string m_version;

        public static GameSettings Instance()
        {
            // Cached even when the asset is missing; the fields then stay null and Resources is
            // not read again.
            if (s_instance == null)
            {
                s_instance = new GameSettings();
                TextAsset asset = Resources.Load<TextAsset>(k_resourceName);
                if (asset == null)
                {
                    Debug.LogError("GameSettings: no " + k_resourceName + " data");
                }
                else
                {
                    var data = JsonWrapper.DeserializeDictionary(asset.text);
                    s_instance.m_gameID = data.GetString("m_gameID");
                    s_instance.m_version = data.GetString("m_version");
                }
            }
            return s_instance;
        }

        public Version GetCurrentVersion()
        {
            Version version;
            // An unset or malformed version reads as 0.0. Version needs at least major.minor, so
            // "3" also gives 0.0.
            return Version.TryParse(m_version, out version) ? version : new Version(0, 0);
        }
    }
}
