// Stand-in for the Unity engine: Resources.Load from <output>/Resources (ScriptableObject from JSON, TextAsset, Sprite,
// GameObject from Engine.RegisterPrefab) and JsonUtility (public and [SerializeField] fields, via System.Text.Json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static GameObject s_PrefabHolder;

        internal static void Forget(string path) { if (path == null) { s_Cache.Clear(); s_PrefabHolder = null; } else s_Cache.Remove(path); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            Object o;
            string key = type.Name + ":" + path;
            if (s_Cache.TryGetValue(key, out o) && o) return o;
            o = Find(path, type);
            if (o != null) s_Cache[key] = o;
            return o;
        }

        static Object Find(string path, Type type)
        {
            Func<GameObject> build;
            if (type.IsAssignableFrom(typeof(GameObject)) && Engine.s_Prefabs.TryGetValue(path, out build))
            {
                // Prefab assets sit under an inactive holder: they get no messages, their clones do.
                if (!s_PrefabHolder) { s_PrefabHolder = new GameObject("[Resources]"); s_PrefabHolder.SetActive(false); Object.DontDestroyOnLoad(s_PrefabHolder); }
                GameObject go;
                Engine.s_Dormant++;
                try { go = build(); } finally { Engine.s_Dormant--; }
                // The prefab's root is parented to the holder, whereas a Unity prefab asset's root
                // transform has no parent.
                go.transform.SetParent(s_PrefabHolder.transform, false);
                return go;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".json"))
            {
                string json = File.ReadAllText(file + ".json");
                Type so = typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject) ? type : ScriptableType(json, path);
                if (so != null && type.IsAssignableFrom(so))
                {
                    ScriptableObject asset = ScriptableObject.CreateInstance(so);
                    asset.name = Path.GetFileName(path);
                    JsonUtility.FromJsonOverwrite(json, asset);
                    return asset;
                }
            }
            foreach (string ext in new[] { ".txt", ".json", ".bytes", ".csv", ".xml" })
                if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ext))
                    return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
            if (File.Exists(file + ".png") || File.Exists(file + ".jpg"))
            {
                // The image file is only checked for existence and never read, so every texture is
                // made 64 by 64, while Unity loads the file's own pixels and size.
                var tex = new Texture2D(64, 64) { name = Path.GetFileName(path) };
                if (type.IsAssignableFrom(typeof(Sprite))) return Sprite.Create(tex, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
                if (type.IsAssignableFrom(typeof(Texture2D))) return tex;
            }
            return null;
        }

        // The ScriptableObject type of a JSON asset: its "m_Script" entry (a class name), else a class named like the file
        // (or like the file name's part before '_', e.g. GameVariables_Default).
        static Type ScriptableType(string json, string path)
        {
            string name = Path.GetFileName(path);
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                JsonElement s;
                if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("m_Script", out s) && s.ValueKind == JsonValueKind.String) name = s.GetString();
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types) if ((t.Name == name || t.Name == name.Split('_')[0]) && typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract) return t;
            }
            return null;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } },
        };

        /// <summary>
        /// Engine object fields are left out here, while Unity's JsonUtility writes them as
        /// instance IDs. Other field types are not checked, so a Dictionary field is written and
        /// read here, though Unity skips it.
        /// </summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(MonoBehaviour); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && !typeof(Object).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        static void UnityFields(JsonTypeInfo ti)
        {
            if (ti.Kind != JsonTypeInfoKind.Object) return;
            ti.Properties.Clear();
            foreach (FieldInfo f in SerializedFields(ti.Type))
            {
                FieldInfo field = f;
                JsonPropertyInfo p = ti.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = o => field.GetValue(o);
                p.Set = (o, v) => field.SetValue(o, v);
                ti.Properties.Add(p);
            }
            if (ti.CreateObject == null && !ti.Type.IsAbstract && ti.Type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                Type t = ti.Type;
                ti.CreateObject = () => Activator.CreateInstance(t, true);
            }
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(s_Options) { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Any JSON value and target type is accepted here, while Unity's FromJson throws for a
            // top-level array or primitive and for MonoBehaviour or ScriptableObject types.
            return JsonSerializer.Deserialize(json, type, s_Options);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                foreach (FieldInfo f in SerializedFields(objectToOverwrite.GetType()))
                {
                    JsonElement e;
                    if (doc.RootElement.TryGetProperty(f.Name, out e)) f.SetValue(objectToOverwrite, e.Deserialize(f.FieldType, s_Options));
                }
            }
        }
    }
}
