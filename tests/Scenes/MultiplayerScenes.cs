/*
 * Builds the multiplayer lobby from code and drives a match start through it. BootToMenu registers
 * the main menu, the join-room scene and the networked player prefab, and keeps the built menu and
 * lobby in the static Menu and Room. StartMatch then uses Room to press Start, waits for the outro
 * state and ends it by hand. So StartMatch needs the join-room scene to have been built first.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The multiplayer scenes' objects that the scripts look up or bind: the main menu's play buttons, the launcher and
/// waiting room (Multiplayer_JoinRandomRoom), and the board's networked player prefab.
/// </summary>
public static class MultiplayerScenes
{
    /// <summary>
    /// Serves as the registered prefab key, the spawned object's name and the Resources path that
    /// StartMatch loads.
    /// </summary>
    public const string PlayerPrefab = "PhotonPlayer";

    /// <summary>
    /// References to the lobby's parts, so a test can read the status and opponent display or press
    /// Start.
    /// </summary>
    public class Lobby
    {
        public PhotonLauncher Launcher;
        public Menu_JoinGame Menu;
        public WaitingRoomButton Opponent;
        public TextMeshProUGUI Status, OpponentName;
        public Image OpponentPicture;
        public GameObject PressStart;
    }

    public static Menu_Main Menu;
    public static Lobby Room;

    /// <summary>Registers the menu, the launcher and the board (with its player prefab), and starts the game up to
    /// the main menu.</summary>
    public static void BootToMenu()
    {
        Engine.RegisterScene("Menu_Main_Layout", () => Menu = MenuScenes.MainMenu());
        Engine.RegisterScene("Multiplayer_JoinRandomRoom", () => Room = JoinRandomRoom());
        Engine.RegisterPrefab(PlayerPrefab, () => new GameObject(PlayerPrefab).AddComponent<PhotonPlayerController>().gameObject);
        BoardScenes.BootToMenu();
        TestWorld.Frames(2);
    }

    public static Lobby JoinRandomRoom()
    {
        var l = new Lobby();
        var go = new GameObject("Menu_JoinGame");
        go.SetActive(false);
        go.AddComponent<Animator>();
        l.Menu = go.AddComponent<Menu_JoinGame>();
        // Must match the state name that StartMatch waits for.
        l.Menu.OutroAnimName = "JoinGame_Outro";
        l.Launcher = go.AddComponent<PhotonLauncher>();
        // The same text is both the launcher's ConnectionText and the Lobby's Status.
        l.Launcher.ConnectionText = l.Status = Child("ConnectionText", go.transform).AddComponent<TextMeshProUGUI>();

        GameObject button = Child("OpponentButton", go.transform);
        // One WaitingRoomButton is shared by the menu, the launcher and the Lobby, so what either
        // script sets on it is what the test reads through Opponent.
        l.Opponent = l.Menu.profileButton = l.Launcher.OpponentButton = button.AddComponent<WaitingRoomButton>();
        l.Opponent.m_profilePic = Animatable("ProfilePic", button.transform);
        l.Opponent.m_profileName = Animatable("ProfileName", button.transform);
        l.Opponent.m_stateOpponentReady = Animatable("OpponentReady", button.transform).gameObject;
        l.Opponent.m_stateWaitingOpponent = Animatable("WaitingOpponent", button.transform).gameObject;
        // PressStart is created inactive; its frontendButton calls the launcher's
        // OnStartGameClicked.
        l.PressStart = Child("PressStart", button.transform, false);
        l.PressStart.AddComponent<Animator>();
        l.PressStart.AddComponent<frontendButton>().buttonEvent.AddListener(l.Launcher.OnStartGameClicked);
        l.Opponent.m_statePressStart = l.PressStart;
        l.Opponent.m_playerNameText = l.OpponentName = Child("PlayerName", l.Opponent.m_profileName.transform).AddComponent<TextMeshProUGUI>();
        l.Opponent.m_playerProfileImage = l.OpponentPicture = Child("PlayerPicture", l.Opponent.m_profilePic.transform).AddComponent<Image>();
        go.SetActive(true);
        return l;
    }

    /// <summary>The player taps Start Match; the launcher's outro ends (its clip event) and the board loads.</summary>
    public static BoardScenes.Board StartMatch()
    {
        BoardScenes.Board board = null;
        // The callback runs when the board is built: it keeps the board for the return value and
        // gives the Photon manager the player prefab loaded from Resources. If the board is not
        // built by two frames after the outro ends, null is returned.
        BoardScenes.Register(b => { board = b; b.PhotonManager.playerPrefab = Resources.Load<GameObject>(PlayerPrefab); });
        Engine.FireEvent(Room.PressStart, EventTriggerType.PointerDown, Vector2.zero);
        Engine.FireEvent(Room.PressStart, EventTriggerType.PointerUp, Vector2.zero);
        Animator outro = Room.Menu.GetComponent<Animator>();
        // Waits up to 600 TestWorld.Until steps for the outro state and throws if it never plays.
        if (!TestWorld.Until(() => outro.GetCurrentAnimatorStateInfo(0).IsName("JoinGame_Outro"), 600)) throw new Exception("Start did not begin the game");
        // Called directly rather than waiting for the clip to reach its end.
        Room.Menu.Animation_AnimateOutroEnd();
        TestWorld.Frames(2);
        return board;
    }

    static GameObject Child(string name, Transform parent, bool active = true) { return BoardScenes.Ui(name, parent, active); }

    /// <summary>
    /// The Animator is added before the FrontendAnimatable, so it is already on the object when
    /// that script is added.
    /// </summary>
    static FrontendAnimatable Animatable(string name, Transform parent)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<Animator>();
        return go.AddComponent<FrontendAnimatable>();
    }
}
