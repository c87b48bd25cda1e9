// Stand-in for the Unity engine: Debug, Time, Application, Screen, SystemInfo, Input, attributes, assets, audio and small components.
// It lays out no text: TextGenerator.lineCount is always 1, so helper.VerifyTextFits never shrinks a font here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class Debug
    {
        /// <summary>
        /// Fixed at false; Unity gives true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { Console.Out.WriteLine("Error: " + message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }

    public class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public class Application
    {
        /// <summary>
        /// Both the platform and the version are fixed values, while Unity reports the running
        /// platform and the version set in the player settings.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); Debug.Log("[Engine] OpenURL " + url); }
    }

    public sealed class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, AutoRotation = 5 }

    public sealed class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 whatever the orientation; Unity reports the current screen size,
        /// which swaps when the device turns.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public sealed class SystemInfo
    {
        static string s_Id;
        public static string deviceModel { get { return "Desktop"; } }

        // Stable on a machine: a hash of /etc/machine-id, else a value stored once in Engine.DataFolder.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id != null) return s_Id;
                string seed = null;
                try { if (File.Exists("/etc/machine-id")) seed = File.ReadAllText("/etc/machine-id").Trim(); } catch (IOException) { }
                if (string.IsNullOrEmpty(seed))
                {
                    string file = Path.Combine(Engine.DataFolder, "device-id");
                    if (File.Exists(file)) seed = File.ReadAllText(file).Trim();
                    else { seed = Guid.NewGuid().ToString("N"); Directory.CreateDirectory(Engine.DataFolder); File.WriteAllText(file, seed); }
                }
                s_Id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
                return s_Id;
            }
        }
    }

    // The number keys the scripts read (Alpha1 + i); Unity's values.
    public enum KeyCode { Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

    // Polled input: the mouse, set by a test with SetMouse; there is no keyboard.
    public class Input
    {
        static bool s_Mouse;

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }

        public static void SetMouse(bool pressed, Vector3 position)
        {
            mousePosition = position;
            s_Mouse = pressed;
        }

        internal static void Clear() { s_Mouse = false; mousePosition = new Vector3(0, 0, 0); multiTouchEnabled = true; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This only constructs the object, whereas Unity also sends Awake and OnEnable to a newly
        /// created ScriptableObject.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
    }

    public class Texture : Object
    {
        public virtual int width { get; internal set; }
        public virtual int height { get; internal set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        public Material(Material source) { if (source != null) { name = source.name; foreach (var kv in source.m_Floats) m_Floats[kv.Key] = kv.Value; } }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
    }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }
    public class MeshRenderer : Renderer { }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public sealed class TextGenerator
    {
        public int lineCount { get { return 1; } }
    }

    public sealed class Canvas : Behaviour
    {
        /// <summary>
        /// Empty here, since there is no layout to rebuild.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public sealed class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Here isPlaying stays true until Stop is called; in Unity it turns false by itself when a
        /// non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    // JNI is never reached off Android.
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { throw new PlatformNotSupportedException("AndroidJavaObject: not on Android"); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // There is no network: a request ends at once with an error.
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url) { this.url = url; }
        public string url { get; private set; }
        public string error { get { return "no network"; } }
        public Texture2D texture { get { return new Texture2D(8, 8); } }
        public override bool keepWaiting { get { return false; } }
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }
}

namespace UnityEngine.Networking { internal class NetworkingNamespace { } }
