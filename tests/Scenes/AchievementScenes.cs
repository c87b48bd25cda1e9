using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using WordBling;

/// <summary>
/// The scenes the achievement tests start from: the start (as the host builds it) up to the main menu.
/// </summary>
public static class AchievementScenes
{
    /// <summary>
    /// Runs the splash and the Startup scene until the main menu is loaded (its own objects are not built).
    /// </summary>
    public static void StartToMenu()
    {
        Engine.RegisterScene("Splash_Logo_Screen", BuildSplash);
        Engine.RegisterScene("Startup", BuildStartup);
        Engine.RegisterScene("Menu_Main_Layout", () => { });
        SceneManager.LoadScene("Splash_Logo_Screen");
        TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout", 60 * 120);
    }

    static void BuildSplash()
    {
        new GameObject("FrontendMusic").AddComponent<AudioSource>();
        var splash = new GameObject("Splash");
        splash.AddComponent<Animator>().Play("Splash");
        splash.AddComponent<Menu_SplashScreen>();
        new GameObject("Singletons").AddComponent<SingletonScript>();
        var player = new GameObject("MusicPlayer");
        player.AddComponent<AudioSource>();
        player.AddComponent<MusicPlayer>();
    }

    static void BuildStartup()
    {
        new GameObject("GlobalDirector").AddComponent<WordblingGlobalDirector>();
        var director = new GameObject("StartupLocalDirector").AddComponent<WordblingStartupLocalDirector>();
        var startup = new GameObject("Startup");
        startup.SetActive(false);
        var script = startup.AddComponent<startupScript>();
        script.playfabGameId = FrameworkOverlay.GameSettings.Instance().m_gameID;
        script.m_VersionNumber = FrameworkOverlay.GameSettings.Instance().GetCurrentVersion().ToString();
        TestWorld.Set(script, "m_startupLocalDirector", director);
        startup.AddComponent<startup_DebugScript>();
        startup.SetActive(true);
    }
}
