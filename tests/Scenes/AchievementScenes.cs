using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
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

    /// <summary>
    /// Menu_Achievements: the screen's script, the "Vertical Scroll Snap" with its tile prefab and the "ExitButton".
    /// </summary>
    public static void BuildAchievementList()
    {
        var templates = new GameObject("Templates");
        templates.SetActive(false);
        var tile = new GameObject("AchievementTile");
        tile.transform.SetParent(templates.transform, false);
        tile.AddComponent<Menu_AchievementsButtonScript>();
        foreach (string state in new[] { "LockedTile", "UnlockedTile" })
        {
            Transform box = Child(Child(tile.transform, state), "TEXTBOX");
            Child(box, "LARGE_TEXT").gameObject.AddComponent<Text>();
            Child(box, "SMALLER_TEXT").gameObject.AddComponent<Text>();
        }

        var snap = new GameObject("Vertical Scroll Snap", typeof(RectTransform));
        snap.AddComponent<VerticalScrollSnap>();
        snap.AddComponent<Menu_AchievmentsScrollScript>().achievementPrefab = tile;
        var exit = new GameObject("ExitButton");
        exit.AddComponent<EventTrigger>();
        exit.AddComponent<MainMenu_ButtonScript>();
        new GameObject("Menu_Achievements").AddComponent<Menu_Achievements>();
    }

    static Transform Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.transform;
    }
}
