using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game board scene (Gameboard_2d_Layout): the objects its scripts look up by name or bind by field, and the
/// start of the game up to the main menu (as the host runs it) so the board finds its services.
/// </summary>
public static class BoardScenes
{
    /// <summary>What a test reaches into after Build: the scripts as the editor would have wired them.</summary>
    public class Board
    {
        public mainloop Main;
        public boardScript[] Boards = new boardScript[3];
        public wordListScript WordList;
        public wordFoundBarScript FoundBar;
        public scoringSystemScript Score;
        public ceremonyManager_Script Ceremonies;
        public KittyPanel Kitty;
        public MultiplayerScorePanel PlayerOne, PlayerTwo;
        public MultiplayerGame MpGame;
        public PhotonGameManager PhotonManager;
        public mpWinnerPanel Winner;
        public boardScript Active { get { return Boards[globals.selectedDifficulty]; } }
    }

    public static readonly int[] Sizes = { 8, 10, 12 };

    /// <summary>Splash and Startup as the host builds them; runs until the main menu (its scene left empty).</summary>
    public static void BootToMenu()
    {
        StartScenes.Register();
        Engine.RegisterScene("Menu_DailyReward", () => new GameObject("DailyReward").AddComponent<Menu_DailyRewardScript>());
        SceneManager.LoadScene("Splash_Logo_Screen");
        TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout" || Engine.ActiveScene == "Menu_DailyReward", 60 * 120);
        if (Engine.ActiveScene == "Menu_DailyReward")
        {
            // A new day: the reward is collected and the player goes on to the menu.
            TestWorld.Frames(1);
            GameObject.Find("DailyReward").GetComponent<Menu_DailyRewardScript>().ExitClicked();
            TestWorld.Frames(1);
        }
        if (Engine.ActiveScene != "Menu_Main_Layout")
            throw new Exception("the start did not reach the main menu; scene " + Engine.ActiveScene);
    }

    /// <summary>Registers Gameboard_2d_Layout; each load builds a new board and hands it to onBuilt.</summary>
    public static void Register(Action<Board> onBuilt = null)
    {
        Engine.RegisterScene("Gameboard_2d_Layout", () => { Board b = Build(); if (onBuilt != null) onBuilt(b); });
    }

    /// <summary>Loads the board scene for the selection already in globals and runs until play begins.</summary>
    public static Board Play()
    {
        Board board = null;
        Register(b => board = b);
        SceneManager.LoadScene("Gameboard_2d_Layout");
        TestWorld.Frames(3);
        board.Main.IntroFinishedTrigger();
        return board;
    }

    public static Board Build()
    {
        var b = new Board();
        var canvasGo = new GameObject("Canvas", typeof(RectTransform));
        canvasGo.AddComponent<Animator>();
        // Added first so its Start runs before wordListScript reads the puzzle it loads.
        mainloop main = canvasGo.AddComponent<mainloop>();
        b.Main = main;
        Transform canvas = canvasGo.transform;

        main.HintObject = Ui("HintButton", canvas);
        main.numHintsText = Label("NumHintsText", main.HintObject.transform);
        main.themePanel = Ui("ThemePanel", canvas);
        main.themeName = Label("ThemeName", main.themePanel.transform);
        main.gameOver = Ui("GameOver", canvas, false);
        main.gameOverScoreText1 = Label("ScoreText1", main.gameOver.transform);
        main.gameOverScoreText2 = Label("ScoreText2", main.gameOver.transform);
        main.gameOverDP = Ui("GameOverDP", canvas, false);
        main.dailyPuzzleText = Label("DailyPuzzleText", main.gameOverDP.transform);
        main.haveCreditsOnUsText = Label("HaveCreditsOnUsText", main.gameOverDP.transform);
        main.dailyPuzzleIconText = Label("DailyPuzzleIconText", main.gameOverDP.transform);
        main.dailyPuzzlePanel = Ui("DailyPuzzlePanel", canvas);
        main.newHighScore = Ui("NewHighScore", canvas, false);
        main.newHighScoreText = Label("NewHighScoreText", main.newHighScore.transform);
        main.hiddenWordDailyRewardPanel = Ui("HiddenWordDailyRewardPanel", canvas, false);
        main.hiddenWordCampaignPanel = Ui("HiddenWordCampaignPanel", canvas, false);

        // Single-player score.
        GameObject scoreGo = Ui("ScorePanel", canvas, false);
        scoreGo.AddComponent<Animator>();
        b.Score = scoreGo.AddComponent<scoringSystemScript>();
        b.Score.scoreText = Label("ScoreText", scoreGo.transform);
        b.Score.wordScoreText = Label("WordScoreText", scoreGo.transform);
        b.Score.bonusTimerBar = Ui("BonusTimerBar", scoreGo.transform);
        ((RectTransform)b.Score.bonusTimerBar.transform).sizeDelta = new Vector2(600, 40);
        b.Score.difficultyBonusTimes = new float[] { 5f, 6f, 7f };
        b.Score.onFireTimer = 4f;
        main.singleplayerScore = scoreGo;

        // Multiplayer panels (mainloop shows or hides them).
        b.PlayerOne = ScorePanel("PlayerOneScore", canvas);
        b.PlayerTwo = ScorePanel("PlayerTwoScore", canvas);
        main.playerOneScore = b.PlayerOne.gameObject;
        main.playerTwoScore = b.PlayerTwo.gameObject;
        GameObject kittyGo = Ui("KittyPanel", canvas, false);
        kittyGo.AddComponent<Animator>();
        b.Kitty = kittyGo.AddComponent<KittyPanel>();
        b.Kitty.valueText = Label("ValueText", kittyGo.transform);
        b.Kitty.fillBar = Ui("FillBar", kittyGo.transform);
        main.kittyPanel = kittyGo;

        // Word list and found bar.
        GameObject listGo = Ui("WordList", canvas);
        b.WordList = listGo.AddComponent<wordListScript>();
        b.WordList.m_pWordPanels = new wordPanelScript[13];
        for (int i = 0; i < b.WordList.m_pWordPanels.Length; i++)
        {
            GameObject panelGo = Ui("WordPanel_" + i, listGo.transform);
            panelGo.AddComponent<Animator>();
            wordPanelScript panel = panelGo.AddComponent<wordPanelScript>();
            panel.m_Text = Label("Text", panelGo.transform);
            panel.m_FoundImage = Ui("FoundImage", panelGo.transform);
            b.WordList.m_pWordPanels[i] = panel;
        }
        GameObject barGo = Ui("WordFoundBar", canvas, false);
        barGo.AddComponent<Animator>();
        b.FoundBar = barGo.AddComponent<wordFoundBarScript>();
        b.FoundBar.wordFoundText = Label("WordFoundText", barGo.transform);
        b.FoundBar.wrongWordText = Label("WrongWordText", barGo.transform);
        barGo.SetActive(true);

        // Prefab templates.
        var templates = new GameObject("Templates");
        templates.SetActive(false);
        GameObject selector = Ui("Selector", templates.transform);
        selector.AddComponent<Animator>();
        selector.AddComponent<selectorScript>();

        // Multiplayer system (inactive until mainloop turns it on for a match).
        GameObject mpGo = new GameObject("multiplayerSystem");
        mpGo.transform.SetParent(canvas, false);
        mpGo.SetActive(false);
        b.MpGame = mpGo.AddComponent<MultiplayerGame>();
        b.PhotonManager = mpGo.AddComponent<PhotonGameManager>();
        b.PhotonManager.mainGame = main;
        b.MpGame.kittyPanel = b.Kitty;
        b.MpGame.playerOneScore = b.PlayerOne;
        b.MpGame.playerTwoScore = b.PlayerTwo;
        b.MpGame.playerOneImage = Ui("PlayerOneImage", b.PlayerOne.transform).AddComponent<Image>();
        b.MpGame.playerTwoImage = Ui("PlayerTwoImage", b.PlayerTwo.transform).AddComponent<Image>();
        b.MpGame.wordList = b.WordList;
        main.multiplayerSystem = mpGo;

        // The three boards, tiles named as boardScript.SetupTiles finds them.
        string[] names = { "8x8", "10x10", "12x12" };
        for (int d = 0; d < 3; d++)
        {
            GameObject boardGo = Ui("GameBoard_" + names[d], canvas, false);
            boardScript board = boardGo.AddComponent<boardScript>();
            board.boardSize = Sizes[d];
            board.wordFoundBar = b.FoundBar;
            board.scoreSystem = b.Score;
            board.m_WordList = b.WordList;
            board.selectorPrefab = selector;
            board.mpGame = b.MpGame;
            for (int row = 0; row < Sizes[d]; row++)
                for (int col = 0; col < Sizes[d]; col++)
                {
                    GameObject tile = Ui("Tile_" + names[d] + "_" + row + (row >= 10 ? "_" : "") + col, boardGo.transform);
                    tile.AddComponent<Image>();
                    tile.AddComponent<Animator>();
                    tile.AddComponent<EventTrigger>();
                    tile.AddComponent<tile2DScript>();
                    Label("Text", tile.transform).gameObject.AddComponent<tileText2DScript>();
                }
            b.Boards[d] = board;
        }
        main.gameBoard_8x8 = b.Boards[0].gameObject;
        main.gameBoard_10x10 = b.Boards[1].gameObject;
        main.gameBoard_12x12 = b.Boards[2].gameObject;
        b.MpGame.boards = b.Boards;

        // Multiplayer result panel.
        GameObject winnerGo = Ui("MultiplayerGameOver", canvas, false);
        b.Winner = winnerGo.AddComponent<mpWinnerPanel>();
        b.Winner.playerImage = Ui("PlayerImage", winnerGo.transform).AddComponent<Image>();
        b.Winner.playerName = Label("PlayerName", winnerGo.transform);
        b.Winner.winningText = Label("WinningText", winnerGo.transform);
        b.Winner.background = Ui("Background", canvas, false);
        main.multiplayerGameOver = winnerGo;

        // Ceremonies: the achievement prefab has ROOT/TILE/TEXTBOX/{LARGE_TEXT,SMALLER_TEXT}.
        var ceremonyGo = new GameObject("CeremonyManager", typeof(RectTransform));
        b.Ceremonies = ceremonyGo.AddComponent<ceremonyManager_Script>();
        GameObject achievement = Ui("Ceremony_Achievement", templates.transform);
        GameObject root = Ui("ROOT", achievement.transform);
        root.AddComponent<popupAchievementScript>();
        GameObject textBox = Ui("TEXTBOX", Ui("TILE", root.transform).transform);
        Label("LARGE_TEXT", textBox.transform);
        Label("SMALLER_TEXT", textBox.transform);
        b.Ceremonies.Ceremony_Achievement = achievement;
        GameObject gameOverCeremony = Ui("Ceremony_GameOver", templates.transform);
        gameOverCeremony.AddComponent<Animator>();
        gameOverCeremony.AddComponent<animationAutoDestroy>();
        b.Ceremonies.Ceremony_GameOver = gameOverCeremony;
        b.Ceremonies.Popup_Tutorial = Ui("Popup_Tutorial", templates.transform);

        GameObject restart = Ui("RestartButton", canvas);
        restart.AddComponent<EventTrigger>();
        restart.AddComponent<restartButtonScript>();
        new GameObject("Game_AnimationController").AddComponent<Game_AnimationController>();
        new GameObject("MultiplayerGameManager").AddComponent<MultiplayerGameManager>();
        return b;
    }

    /// <summary>The grid position (x = col, y = row) of each letter of a placed word.</summary>
    public static List<Vector2> Cells(WordData word)
    {
        int[] gp = word.gridPosition;
        int n = word.wordName.Length, dRow = Math.Sign(gp[2] - gp[0]), dCol = Math.Sign(gp[3] - gp[1]);
        var cells = new List<Vector2>();
        for (int i = 0; i < n; i++) cells.Add(new Vector2(gp[1] + dCol * i, gp[0] + dRow * i));
        return cells;
    }

    public static GameObject Tile(Board b, float col, float row)
    {
        string size = Sizes[globals.selectedDifficulty] + "x" + Sizes[globals.selectedDifficulty];
        int r = (int)row;
        return b.Active.transform.Find("Tile_" + size + "_" + r + (r >= 10 ? "_" : "") + (int)col).gameObject;
    }

    /// <summary>A finger drag across the cells: down on the first tile, entering each next one, then up, a frame
    /// apart, with the mouse button held as mainloop reads it.</summary>
    public static void Drag(Board b, IList<Vector2> cells)
    {
        Input.SetMouse(true, new Vector3(0, 0, 0));
        Engine.FireEvent(Tile(b, cells[0].x, cells[0].y), EventTriggerType.PointerDown, Vector2.zero);
        TestWorld.Frames(1);
        for (int i = 1; i < cells.Count; i++)
        {
            Engine.FireEvent(Tile(b, cells[i].x, cells[i].y), EventTriggerType.PointerEnter, Vector2.zero);
            TestWorld.Frames(1);
        }
        Input.SetMouse(false, new Vector3(0, 0, 0));
        TestWorld.Frames(2);
    }

    /// <summary>Drags across a placed word (end to start when reverse); a drag that meets a shorter listed word on
    /// the way stops there, as on the device.</summary>
    public static void DragWord(Board b, WordData word, bool reverse = false)
    {
        List<Vector2> cells = Cells(word);
        if (reverse) cells.Reverse();
        Drag(b, cells);
    }

    /// <summary>The placed words of the loaded puzzle of one type.</summary>
    public static List<WordData> Words(WORDTYPE type)
    {
        return globals.currentPuzzleData.GetWordData().FindAll(w => w.type == type);
    }

    internal static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    internal static Text Label(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Text>();
    }

    static MultiplayerScorePanel ScorePanel(string name, Transform parent)
    {
        GameObject go = Ui(name, parent, false);
        MultiplayerScorePanel panel = go.AddComponent<MultiplayerScorePanel>();
        panel.scoreText = Label("ScoreText", go.transform);
        return panel;
    }
}
