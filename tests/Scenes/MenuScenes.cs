/*
 * Builds the single-player menu, map, tutorial, level detail and debug screens from code and
 * registers factories for them with Engine under their scene names. Most builders create an
 * inactive root, add the script, bind its fields to freshly named children and only then activate
 * it, so Awake and OnEnable see complete bindings. Map parks templates under an inactive object
 * and hands them to the scripts as prefabs. MapTile and Tap then let a test find a level's tile
 * and press it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The single-player menu scenes: the objects their scripts look up by name or bind by field.
/// </summary>
public static class MenuScenes
{
    /// <summary>Registers the single-player scenes (the board through BoardScenes.Register).</summary>
    public static void RegisterAll(Action<BoardScenes.Board> onBoard = null)
    {
        // Each lambda defers building until Engine calls it for that scene name.
        Engine.RegisterScene("Menu_Main_Layout", () => MainMenu());
        Engine.RegisterScene("Menu_MapScreen", () => Map());
        Engine.RegisterScene("Menu_Tutorial", () => Tutorial());
        Engine.RegisterScene("Debug_LevelSelect", () => DebugLevelSelect());
        // The difficulty screen needs only its script on a bare Canvas.
        Engine.RegisterScene("Debug_DifficultySelect", () => new GameObject("Canvas").AddComponent<Debug_DifficultySelectScript>());
        BoardScenes.Register(onBoard);
    }

    public static Menu_Main MainMenu()
    {
        // Passing typeof(RectTransform) gives the object a RectTransform in place of a plain
        // Transform, as UI layout expects.
        var go = new GameObject("MainMenu", typeof(RectTransform));
        go.SetActive(false);
        go.AddComponent<Animator>();
        Menu_Main menu = go.AddComponent<Menu_Main>();
        menu.dailyPanelHide = Ui("DailyPanelHide", go.transform, false);
        // The overlay button is bound through TestWorld.Set by the member name m_overlayButton
        // rather than by assignment.
        TestWorld.Set(menu, "m_overlayButton", Ui("OverlayButton", go.transform).AddComponent<FrameworkOverlay.OverlayButtonComponent>());
        go.SetActive(true);
        return menu;
    }

    public static Menu_MapScreenScript Map()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.AddComponent<Canvas>();
        // The canvas is active, so the map script is added awake; its templates and scroll view
        // are all built within this same call, before its Start.
        Menu_MapScreenScript map = canvas.AddComponent<Menu_MapScreenScript>();
        var templates = new GameObject("Templates");
        // Inactive parent: the level button, row and pack title under it serve as prefabs and do
        // not run while parked here.
        templates.SetActive(false);

        GameObject tile = Ui("LevelButton", templates.transform);
        tile.AddComponent<Animator>();
        MapScreen_LevelButtonScript button = tile.AddComponent<MapScreen_LevelButtonScript>();
        button.levelPackNumber = Label("LevelNumber", tile.transform);
        button.levelPackImage = Ui("LevelPackImage", tile.transform, false);
        button.levelPackText = Label("LevelPackText", tile.transform);
        button.lockedTimeIcon = Ui("LockedTimeIcon", tile.transform);
        button.lockedIcon = Ui("LockedIcon", tile.transform);
        Label("Text", Ui("InfoBackground", tile.transform).transform);

        GameObject row = Ui("LevelRow", templates.transform);
        row.AddComponent<levelIconRowScript>().buttonPrefab = tile;
        GameObject title = Ui("LevelPackTitle", templates.transform);
        title.AddComponent<levelPackTitleScript>().themeName = Label("ThemeName", title.transform);

        GameObject snap = Ui("Vertical Scroll Snap", canvas.transform);
        // Added first, so the snap component is already on the object when the scroll script is
        // added.
        snap.AddComponent<VerticalScrollSnap>();
        Menu_MapScreenScrollScript scroll = snap.AddComponent<Menu_MapScreenScrollScript>();
        scroll.levelButtonPrefab = row;
        scroll.levelPackPrefab = title;

        GameObject overlay = Ui("UI_Overlay", canvas.transform);
        overlay.AddComponent<Animator>();
        overlay.AddComponent<Menu_MapScreenUIOverlayScript>().scrollView = snap;
        return map;
    }

    /// <summary>The map tile of a level (found among all tiles, shown or not).</summary>
    public static MapScreen_LevelButtonScript MapTile(int level)
    {
        // GameObject.Find only sees active objects, so the map must be built and shown. Each
        // tile's level comes from its m_iLevelIndex: MapTile(3) returns the first tile whose index
        // is 3, or null if none has it.
        foreach (MapScreen_LevelButtonScript t in GameObject.Find("Vertical Scroll Snap").GetComponentsInChildren<MapScreen_LevelButtonScript>(true))
            if ((int)TestWorld.Get(t, "m_iLevelIndex") == level) return t;
        return null;
    }

    /// <summary>A tap on a map tile: pointer down and up at the same place.</summary>
    public static void Tap(GameObject go)
    {
        // Both events go to the same point (10, 10), so the press reads as a tap with no movement.
        Engine.FireEvent(go, UnityEngine.EventSystems.EventTriggerType.PointerDown, new Vector2(10, 10));
        Engine.FireEvent(go, UnityEngine.EventSystems.EventTriggerType.PointerUp, new Vector2(10, 10));
    }

    public static Menu_TutorialScript Tutorial()
    {
        var go = new GameObject("Canvas", typeof(RectTransform));
        go.SetActive(false);
        Menu_TutorialScript tutorial = go.AddComponent<Menu_TutorialScript>();
        // Exactly three pages, Page_0 to Page_2.
        tutorial.tutorialPages = new GameObject[3];
        for (int i = 0; i < 3; i++) tutorial.tutorialPages[i] = Ui("Page_" + i, go.transform);
        tutorial.button = Ui("Button", go.transform);
        tutorial.button.AddComponent<Animator>();
        go.SetActive(true);
        return tutorial;
    }

    public static Menu_LevelDetailScript LevelDetail()
    {
        var go = new GameObject("Canvas", typeof(RectTransform));
        go.SetActive(false);
        go.AddComponent<Animator>();
        Menu_LevelDetailScript detail = go.AddComponent<Menu_LevelDetailScript>();
        detail.levelNameText = Label("LevelName", go.transform);
        detail.levelNumberText = Label("LevelNumber", go.transform);
        detail.easyPanel = Ui("EasyPanel", go.transform);
        detail.medPanel = Ui("MediumPanel", go.transform);
        detail.hardPanel = Ui("HardPanel", go.transform);
        // The three labels share the name Score; each sits under its own panel, so a lookup from
        // that panel tells them apart.
        detail.easyScoreText = Label("Score", detail.easyPanel.transform);
        detail.medScoreText = Label("Score", detail.medPanel.transform);
        detail.hardScoreText = Label("Score", detail.hardPanel.transform);
        detail.leftButton = Ui("LeftButton", go.transform);
        detail.rightButton = Ui("RightButton", go.transform);
        detail.hintPopup = Ui("HintPopup", go.transform, false);
        go.SetActive(true);
        return detail;
    }

    public static Debug_LevelSelectScript DebugLevelSelect()
    {
        var go = new GameObject("Canvas", typeof(RectTransform));
        go.SetActive(false);
        Debug_LevelSelectScript select = go.AddComponent<Debug_LevelSelectScript>();
        select.levelName = Label("LevelName", go.transform);
        select.levelSelect = Ui("LevelSelect", go.transform).AddComponent<InputField>();
        go.SetActive(true);
        return select;
    }

    /// <summary>
    /// Forwards to BoardScenes.Ui, passing the active flag through.
    /// </summary>
    static GameObject Ui(string name, Transform parent, bool active = true) { return BoardScenes.Ui(name, parent, active); }

    static Text Label(string name, Transform parent) { return BoardScenes.Label(name, parent); }
}
