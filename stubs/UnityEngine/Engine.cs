// Stand-in for the Unity engine: the driver (not Unity API). The host and the tests advance frames with it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        public static float FrameTime = 1f / 60f;
        public static event Action<float> Ticked;
        public static readonly List<string> OpenedUrls = new List<string>();
        // Exceptions thrown by scripts (logged and swallowed, as Unity does); tests may assert this stays empty.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Animator> s_Animators = new List<Animator>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static List<Action> s_Posted = new List<Action>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, Func<GameObject>> s_Prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        internal static double s_Time;
        internal static int s_Dormant;
        static string s_PendingScene;
        static string s_ActiveScene = "";
        static string s_DataFolder;

        public static string ActiveScene { get { return s_ActiveScene; } }

        public static string DataFolder
        {
            get
            {
                if (s_DataFolder == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    s_DataFolder = string.IsNullOrEmpty(env) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".wordgame") : env;
                }
                return s_DataFolder;
            }
            set { s_DataFolder = value; PlayerPrefs.Unload(); }
        }

        public static void Post(Action a) { lock (s_Posted) s_Posted.Add(a); }
        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { s_Prefabs[path] = build; Resources.Forget(path); }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
        public static bool RunUntil(Func<bool> cond, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames; i++) { if (cond()) return true; Step(); }
            return cond();
        }

        public static void Step() { Step(FrameTime); }

        // One frame: posted actions, Start, Update, coroutines, animators, Ticked, deferred destroys, pending scene load.
        // OnGUI is never called: there is no immediate-mode GUI here (AchievementGroup's OnGUI dirty flag stays unset,
        // so it resizes only on its first Update).
        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.deltaTime = dt;
            s_Time += dt;
            Time.time = (float)s_Time;

            List<Action> posted;
            lock (s_Posted) { posted = s_Posted; s_Posted = new List<Action>(); }
            foreach (Action a in posted) Guard(a);

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Awoken && !mb.m_Started && mb.isActiveAndEnabled) { mb.m_Started = true; Send(mb, "Start"); }
            // Only Start and Update are sent each frame. Unity also sends FixedUpdate and
            // LateUpdate, which scripts never receive here.
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && mb.isActiveAndEnabled) Send(mb, "Update");

            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Done && !co.m_Owner.m_Destroyed && co.Ready) co.Advance();
            s_Coroutines.RemoveAll(c => c.m_Done || c.m_Owner.m_Destroyed);

            s_Animators.RemoveAll(a => a.m_Destroyed);
            foreach (Animator an in s_Animators.ToArray()) if (an.isActiveAndEnabled) an.Tick(dt);

            if (Ticked != null) Guard(() => Ticked(dt));

            FlushDestroys();
            if (s_PendingScene != null) LoadPending();
        }

        internal static void QueueDestroy(Object obj) { if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj); }

        static void FlushDestroys()
        {
            while (s_DestroyQueue.Count > 0)
            {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            // Destroying a Transform falls through every branch and silently does nothing. Unity
            // refuses it with a logged error.
            if (o is GameObject go)
            {
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else if (!(o is Transform)) o.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.m_Awoken) Send(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        internal static void RequestScene(string name) { s_PendingScene = name; }

        static void LoadPending()
        {
            string name = s_PendingScene;
            s_PendingScene = null;
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
            FlushDestroys();
            Action build;
            s_ActiveScene = name;
            foreach (string key in s_Scenes.Keys) if (string.Equals(key, name, StringComparison.OrdinalIgnoreCase)) s_ActiveScene = key;
            // An unregistered name still unloads the current scene, makes that name the
            // ActiveScene and leaves the scene empty. Unity instead logs an error for a scene that
            // is not in the build and keeps the current scene loaded.
            if (s_Scenes.TryGetValue(name, out build)) Guard(build);
            else Debug.Log("[Engine] scene '" + name + "' has no registered builder; it is empty");
        }

        // Unity lifecycle messages by reflection: public or private, inherited, virtual dispatch.
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m;
            var key = (mb.GetType(), message);
            if (!s_Methods.TryGetValue(key, out m))
            {
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_Methods[key] = m;
            }
            if (m == null) return;
            try
            {
                // The method is called like any other and its return value is dropped. So a Start
                // written as an IEnumerator returns an iterator that is discarded, and its body
                // never runs. Unity would run such a Start as a coroutine.
                m.Invoke(mb, null);
            }
            catch (TargetInvocationException e) { ReportException(e.InnerException); }
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { ReportException(e); }
        }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Console.Out.WriteLine("Exception: " + e);
        }

        // For tests: destroys every object (DontDestroyOnLoad ones too) and clears all engine state.
        public static void Reset()
        {
            s_PendingScene = null;
            foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
            s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Animators.Clear(); s_DestroyQueue.Clear();
            lock (s_Posted) s_Posted.Clear();
            s_Scenes.Clear(); s_Prefabs.Clear();
            OpenedUrls.Clear(); Exceptions.Clear();
            s_Time = 0; Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            s_ActiveScene = "";
            Resources.Forget(null);
            Input.Clear();
            Animator.s_ClipLengths.Clear();
            Random.InitState(Environment.TickCount);
            Application.targetFrameRate = -1;
            PlayerPrefs.Unload();
        }
    }
}
