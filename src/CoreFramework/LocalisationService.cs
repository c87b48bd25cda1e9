/*
 * Loads text tables from a JSON asset in Resources the first time a language is loaded. It answers
 * lookups by table and key and falls back to the key itself. LoadLanguage must run before GetText,
 * which reads the loaded tables.
 */
using System;
using System.Collections.Generic;
using CoreFramework.Json;
using UnityEngine;

namespace CoreFramework
{
    /// <summary>
    /// Text tables from Resources/Localisation.json: { table: { key: text } }. A missing key
    /// answers the key itself, never null.
    /// </summary>
    public class LocalisationService : Service
    {
        public const string k_frameworkTable = "Framework";
        const string k_resourceName = "Localisation";

        Dictionary<string, object> m_tables;

        public void LoadLanguage(Action callback)
        {
            if (m_tables == null)
            {
                TextAsset asset = Resources.Load<TextAsset>(k_resourceName);
                // A missing asset, or data whose root isn't a JSON object, logs an error and
                // leaves an empty set of tables, so later lookups still fall back to the key.
                m_tables = asset != null ? JsonWrapper.DeserializeDictionary(asset.text) : null;
                if (m_tables == null)
                {
                    Debug.LogError("LocalisationService: no " + k_resourceName + " data");
                    m_tables = new Dictionary<string, object>();
                }
            }
            // The callback always goes through CallAfterSeconds, so it arrives a frame later
            // whenever a director exists, even when the tables were already loaded.
            GlobalDirector.CallAfterSeconds(0f, callback);
        }

        public string GetText(string table, string key)
        {
            Dictionary<string, object> entries = JsonWrapper.AsDictionary(JsonWrapper.GetValue(m_tables, table));
            string text = entries.GetString(key);
            // A null text, for whatever reason, falls back to the key itself.
            return text ?? key;
        }

        public string GetFrameworkText(string key)
        {
            return GetText(k_frameworkTable, key);
        }
    }
}
