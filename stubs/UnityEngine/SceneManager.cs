// Stand-in for the Unity engine: SceneManager. LoadScene takes effect at the end of the frame (see Engine.Step).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; private set; }
    }

    public class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene(Engine.ActiveScene); }
    }
}
