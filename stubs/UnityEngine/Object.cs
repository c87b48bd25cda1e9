// Stand-in for the Unity engine: UnityEngine.Object (fake null, deferred Destroy, DontDestroyOnLoad, Instantiate as a deep clone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && m_Destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.QueueDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // Unity logs a warning and ignores a GameObject that is not a root, but this stub
            // marks the root of its hierarchy instead.
            go.transform.root.gameObject.m_DontDestroy = true;
        }

        // Components on live objects that are active in the hierarchy.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are matched, so asking for GameObject gives an empty array, whereas
            // Unity returns the active GameObjects.
            var found = new List<T>();
            foreach (GameObject go in Engine.s_Objects.ToArray())
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (Component c in go.m_Components) if (c is T t && !c.m_Destroyed) found.Add(t);
            return found.ToArray();
        }
        public static T FindObjectOfType<T>() where T : Object { T[] all = FindObjectsOfType<T>(); return all.Length > 0 ? all[0] : null; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (original is GameObject go) return (T)(Object)Cloner.Clone(go, parent, worldPositionStays, null);
            if (original is Component c)
            {
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                Cloner.Clone(c.gameObject, parent, worldPositionStays, map);
                return (T)map[c];
            }
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                Cloner.CopyFields(so, copy, typeof(ScriptableObject), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                copy.name = so.name + "(Clone)";
                return (T)(Object)copy;
            }
            // Unity can also clone other assets such as materials and textures, but here anything
            // that is not a GameObject, Component or ScriptableObject throws.
            throw new ArgumentException("Instantiate: unsupported object " + original);
        }
    }

    // Deep copy of a GameObject tree. Fields of types Unity would serialize (primitives, strings, enums, structs, engine
    // objects, arrays/Lists of those, [Serializable] classes, UnityEvents) are copied, public or private; references to
    // objects inside the copied tree are remapped to the copies. [NonSerialized] fields and other types (dictionaries,
    // delegates, plain classes) keep the value the clone's own constructor gave them, as in Unity.
    static class Cloner
    {
        internal static GameObject Clone(GameObject original, Transform parent, bool worldStays, Dictionary<object, object> map)
        {
            if (map == null) map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy;
            Engine.s_Dormant++;
            try
            {
                copy = CreateTree(original, map, pairs);
                copy.name = original.name + "(Clone)";
                foreach (var p in pairs) CopyComponent(p.Key, p.Value, map);
                if (parent != null) copy.transform.SetParent(parent, worldStays);
            }
            finally { Engine.s_Dormant--; }
            copy.AwakeTree();
            return copy;
        }

        static GameObject CreateTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, go.transform));
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                Component cc = go.CreateComponent(c.GetType());
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in src.transform.m_Children)
            {
                GameObject cgo = CreateTree(child.gameObject, map, pairs);
                cgo.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Transform st)
            {
                var dt = (Transform)dst;
                dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
                // Of a RectTransform, only sizeDelta and pivot are copied beyond the local
                // position, rotation and scale, while Unity's clone also keeps the anchors.
                if (st is RectTransform sr && dt is RectTransform dr) { dr.sizeDelta = sr.sizeDelta; dr.pivot = sr.pivot; }
                return;
            }
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
            CopyFields(src, dst, typeof(MonoBehaviour), map);
        }

        static readonly HashSet<Type> s_Stop = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(object) };

        internal static void CopyFields(object src, object dst, Type stopAt, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && !s_Stop.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || !Copyable(f.FieldType)) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
            }
        }

        // As Unity's serializer does, a new script's null serialized fields of serializable class types
        // (UnityEvents, [Serializable] classes, Lists, arrays, strings) start as empty values.
        internal static void InitSerialized(object o)
        {
            for (Type t = o.GetType(); t != null && !s_Stop.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (f.GetValue(o) != null || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray && Copyable(ft)) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (!ft.IsArray && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && Copyable(ft) && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(o, Activator.CreateInstance(ft));
                }
        }

        static bool Copyable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine.Events" || (t.BaseType != null && t.BaseType.Namespace == "UnityEngine.Events");
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            // A null value stays null, and an object reached through two fields gets one shared
            // copy. Unity's serializer stores plain [Serializable] class values without
            // [SerializeReference] inline, so its clones never share them and a null one comes
            // back as a new instance.
            if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
            object m;
            if (map.TryGetValue(v, out m)) return m;
            if (v is Object) return v;
            Type t = v.GetType();
            if (t.IsArray)
            {
                var a = (Array)v;
                var c = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = c;
                for (int i = 0; i < a.Length; i++) c.SetValue(CloneValue(a.GetValue(i), map), i);
                return c;
            }
            if (v is IList list && t.IsGenericType)
            {
                var c = (IList)Activator.CreateInstance(t);
                map[v] = c;
                foreach (object e in list) c.Add(CloneValue(e, map));
                return c;
            }
            object copy = Activator.CreateInstance(t, true);
            map[v] = copy;
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && Copyable(f.FieldType)) f.SetValue(copy, CloneValue(f.GetValue(v), map));
            return copy;
        }
    }
}
