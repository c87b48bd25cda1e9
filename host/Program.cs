using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using WordBling;

/// <summary>
/// The start. It does the engine's part: builds the first scene, Splash_Logo_Screen, and the Startup scene from the
/// game's classes (only the objects and fields their scripts look up or bind), then runs frames until the game reaches
/// the main menu or the daily reward, or a popup waits for an answer. It prints what the player would see: the
/// loading texts, the popups with their buttons, and each scene change. The menus' scenes are not written.
/// </summary>
public static class Program
{
    const int k_maxFrames = 60 * 300;

    public static int Main(string[] args)
    {
        TextWriter screen = Console.Out;
        // The game's own log stays out of what the player sees; only the popups' lines and the scripts' exceptions pass.
        Console.SetOut(new PopupLines(screen));

        StartScenes.Register();
        SceneManager.LoadScene("Splash_Logo_Screen");

        string scene = null;
        string stop = "stopped after " + k_maxFrames + " frames";
        for (int frame = 0; frame < k_maxFrames; frame++)
        {
            Engine.Step();
            if (Engine.ActiveScene != scene)
            {
                scene = Engine.ActiveScene;
                screen.WriteLine("[Scene] " + scene);
            }
            if (scene == "Menu_Main_Layout" || scene == "Menu_DailyReward")
            {
                stop = "reached " + scene;
                break;
            }
            if (GameObject.Find("Popup_Question") != null || GameObject.Find("Popup_Notification") != null)
            {
                stop = "a popup waits for an answer";
                break;
            }
        }
        // Unity writes PlayerPrefs when the application quits.
        PlayerPrefs.Save();
        screen.WriteLine("[Host] " + stop + "; PlayerPrefs and the backend's file are in " + Engine.DataFolder);
        return 0;
    }

    sealed class PopupLines : TextWriter
    {
        readonly TextWriter m_screen;
        public PopupLines(TextWriter screen) { m_screen = screen; }
        public override System.Text.Encoding Encoding { get { return m_screen.Encoding; } }
        public override void Write(char value) { }
        public override void WriteLine(string value)
        {
            if (value != null && (value.StartsWith("[Popup]") || value.StartsWith("Exception: "))) m_screen.WriteLine(value);
        }
    }
}

/// <summary>The first scenes, built from the game's classes as the engine would load them.</summary>
public static class StartScenes
{
    public static void Register()
    {
        Engine.RegisterScene("Splash_Logo_Screen", BuildSplash);
        Engine.RegisterScene("Startup", BuildStartup);
    }

    public static void BuildSplash()
    {
        var splash = new GameObject("Splash");
        splash.AddComponent<Animator>().Play("Splash");
        splash.AddComponent<Menu_SplashScreen>();
        new GameObject("Singletons").AddComponent<SingletonScript>();
        // The player is the FrontendMusic object itself: its source plays and fades, and outlives the splash.
        var player = new GameObject("FrontendMusic");
        player.AddComponent<AudioSource>();
        player.AddComponent<MusicPlayer>();
    }

    public static void BuildStartup()
    {
        new GameObject("GlobalDirector").AddComponent<WordblingGlobalDirector>();
        var director = new GameObject("StartupLocalDirector").AddComponent<WordblingStartupLocalDirector>();

        var startup = new GameObject("Startup");
        startup.SetActive(false);
        var script = startup.AddComponent<startupScript>();
        script.playfabGameId = FrameworkOverlay.GameSettings.Instance().m_gameID;
        script.m_VersionNumber = FrameworkOverlay.GameSettings.Instance().GetCurrentVersion().ToString();
        typeof(startupScript).GetField("m_startupLocalDirector", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(script, director);
        startup.AddComponent<startup_DebugScript>();
        startup.SetActive(true);
    }
}
