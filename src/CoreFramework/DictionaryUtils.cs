/*
 * Extension methods for Dictionary. One method inserts or overwrites a single pair, and another
 * merges a whole dictionary in, with the incoming values winning. There are lookups that fall back
 * to a given value or to the type's default, and typed getters for string-keyed JSON-style data.
 * The merge goes through the single-pair method, and every typed getter reads the raw value with
 * JsonWrapper.GetValue before converting it.
 */
using System;
using System.Collections.Generic;
using CoreFramework.Json;

namespace CoreFramework
{

    // ---------------------------------------------------------------------------------------------

    public static class DictionaryUtils
    {
        /// <summary>
        /// Overwrites when the key exists and adds otherwise, so unlike Add it does not throw on a
        /// key that is already present.
        /// </summary>
        public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue val)
        {
            if (dict.ContainsKey(key))
            {
                dict[key] = val;
            }
            else
            {
                dict.Add(key, val);
            }
        }

        /// <summary>
        /// For a key present in both, newDict's value replaces the old one, e.g. {a:1, b:2} merged
        /// with {b:5, c:3} gives {a:1, b:5, c:3}.
        /// </summary>
        public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dict, Dictionary<TKey, TValue> newDict)
        {
            foreach (KeyValuePair<TKey, TValue> kvp in newDict)
            {
                dict.AddOrUpdate(kvp.Key, kvp.Value);
            }
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue defaultValue)
        {
            TValue value;
            return dict.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// A missing key yields default(TValue), such as 0 for int or null for a reference type, so
        /// a missing key looks the same as a stored default.
        /// </summary>
        public static TValue TryGetValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key)
        {
            TValue value;
            dict.TryGetValue(key, out value);

            return value;
        }

        /// <summary>
        /// JsonWrapper.AsInt does the conversion here; the float, bool, string and DateTime getters
        /// below follow the same pattern with their matching As method.
        /// </summary>
        public static int GetInt(this Dictionary<string, object> data, string key, bool assert = false)
        {
            return JsonWrapper.AsInt(JsonWrapper.GetValue(data, key));
        }

        public static float GetFloat(this Dictionary<string, object> data, string key, bool assert = false)
        {
            return JsonWrapper.AsFloat(JsonWrapper.GetValue(data, key));
        }

        public static bool GetBool(this Dictionary<string, object> data, string key, bool assert = false)
        {
            return JsonWrapper.AsBool(JsonWrapper.GetValue(data, key));
        }

        public static string GetString(this Dictionary<string, object> data, string key, bool assert = false)
        {
            return JsonWrapper.AsString(JsonWrapper.GetValue(data, key));
        }

        public static DateTime GetDateTime(this Dictionary<string, object> data, string key)
        {
            return JsonWrapper.AsDateTime(JsonWrapper.GetValue(data, key));
        }
    }
}
