// Stand-in for PlayFab: PlayFab.Json.JsonWrapper, backed by System.Text.Json (fields included).
using System;
using System.Text.Json;

namespace PlayFab.Json
{
    public static class JsonWrapper
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static string SerializeObject(object obj)
        {
            return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), Options);
        }

        public static T DeserializeObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }
}
