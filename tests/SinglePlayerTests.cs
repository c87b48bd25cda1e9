using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class SinglePlayerTests
{
    static void Level(int mapLevel, int difficulty)
    {
        globals.selectedLevel = mapLevel;
        globals.selectedLevelIndex = dataStore.Instance.GetPuzzleOrderFromIndex(mapLevel);
        globals.selectedDifficulty = difficulty;
    }

    static string Letters(BoardScenes.Board b)
    {
        int n = BoardScenes.Sizes[globals.selectedDifficulty];
        var s = new System.Text.StringBuilder();
        for (int r = 0; r < n; r++)
            for (int c = 0; c < n; c++)
                s.Append(BoardScenes.Tile(b, c, r).transform.Find("Text").GetComponent<Text>().text);
        return s.ToString();
    }

    static string Expected()
    {
        PuzzleData p = globals.currentPuzzleData;
        var s = new System.Text.StringBuilder();
        for (int r = 0; r < p.GetGridSize(); r++)
            for (int c = 0; c < p.GetGridSize(); c++) s.Append(p.GetLetterAtGridPos(r, c));
        return s.ToString();
    }

    [Fact]
    public void ALevelLoadsItsPuzzleIntoTheTiles()
    {
        TestWorld.Fresh();
        BoardScenes.BootToMenu();
        for (int d = 0; d < 3; d++)
        {
            Level(4, d);
            BoardScenes.Board b = BoardScenes.Play();
            Assert.Equal("Gameboard_2d_Layout", Engine.ActiveScene);
            Assert.True(b.Active.gameObject.activeSelf);
            Assert.Equal(BoardScenes.Sizes[d], globals.currentPuzzleData.GetGridSize());
            Assert.Equal(Expected(), Letters(b));
            Assert.Equal(dataStore.Instance.GetLevelName(globals.selectedLevelIndex), b.Main.themeName.text);
            Assert.True(b.WordList.m_pWordPanels[0].gameObject.activeSelf);
        }
        Assert.Empty(Engine.Exceptions);
    }

    static wordPanelScript Panel(BoardScenes.Board b, WordData w)
    {
        return Array.Find(b.WordList.m_pWordPanels, p => p.gameObject.activeSelf && p.GetWord() == w.wordName);
    }

    static void Find(BoardScenes.Board b, WordData w)
    {
        BoardScenes.DragWord(b, w);
        wordPanelScript p = Panel(b, w);
        if (p != null && !p.IsFound()) BoardScenes.DragWord(b, w, true);
    }

    static popupQuestionScript Popup(string name)
    {
        GameObject go = GameObject.Find(name);
        return go == null ? null : go.GetComponent<popupQuestionScript>();
    }

    static string PopupText(string name)
    {
        return GameObject.Find(name).transform.Find("QuestionText").GetComponent<Text>().text;
    }

    [Fact]
    public void PlayingALevel()
    {
        TestWorld.Fresh();
        BoardScenes.BootToMenu();
        Level(5, 1);
        BoardScenes.Board b = BoardScenes.Play();
        List<WordData> listed = BoardScenes.Words(WORDTYPE.HIDDEN);

        // A listed word: its panel is marked and it scores (x5 in the opening bonus).
        Find(b, listed[0]);
        Assert.True(Panel(b, listed[0]).IsFound());
        Assert.Equal("+5000", b.Score.wordScoreText.text);

        // Two letters that spell nothing: no panel, no score, the bar shows the miss.
        int n = BoardScenes.Sizes[1];
        string Letter(int c, int r) { return globals.currentPuzzleData.GetLetterAtGridPos(r, c); }
        var miss = new List<Vector2>();
        for (int c = 0; c + 1 < n && miss.Count == 0; c++)
            for (int r = 0; r < n && miss.Count == 0; r++)
                if (!b.WordList.WordExists(Letter(c, r) + Letter(c + 1, r)) && !b.WordList.WordExists(Letter(c + 1, r) + Letter(c, r)))
                    miss.AddRange(new[] { new Vector2(c, r), new Vector2(c + 1, r) });
        BoardScenes.Drag(b, miss);
        Assert.Equal("5000", b.Score.scoreText.text);
        Assert.Equal(Letter((int)miss[0].x, (int)miss[0].y) + Letter((int)miss[1].x, (int)miss[1].y), b.FoundBar.wrongWordText.text);
        Assert.Single(Array.FindAll(b.WordList.m_pWordPanels, p => p.IsFound()));

        // The puzzle's secret word has a panel of its own and scores as a secret word (5000, x2 in the chain).
        WordData secret = BoardScenes.Words(WORDTYPE.SECRET)[0];
        Assert.True(Panel(b, secret).IsSecret());
        Find(b, secret);
        Assert.True(Panel(b, secret).IsFound());
        Assert.Equal("+10000", b.Score.wordScoreText.text);
        // The unlisted word plays the hidden-word panel.
        Find(b, BoardScenes.Words(WORDTYPE.ONE_WORD)[0]);
        Assert.True(b.Main.hiddenWordCampaignPanel.activeSelf);

        // Every listed word found: the score is saved divided by 1000 and the next level opens.
        foreach (WordData w in listed) Find(b, w);
        TestWorld.Frames(2);
        int score = int.Parse(b.Score.scoreText.text);
        Assert.Equal(score / 1000, saveDataManager.Instance.GetScore(5, 1));
        Assert.Equal(1, saveDataManager.Instance.LevelMapData.LevelMap_LevelStates[6]);
        Assert.Equal(score.ToString(), b.Main.gameOverScoreText1.text);

        // The achievements unlocked are shown one at a time, each after the last is closed.
        TestWorld.Frames(60 * 7);
        Assert.True(b.Main.gameOver.activeSelf);
        var shown = new List<string>();
        Func<List<Transform>> roots = () =>
        {
            var l = new List<Transform>();
            for (int i = 0; i < b.Ceremonies.transform.childCount; i++)
                if (b.Ceremonies.transform.GetChild(i).Find("ROOT") != null) l.Add(b.Ceremonies.transform.GetChild(i).Find("ROOT"));
            return l;
        };
        while (roots().Count > 0)
        {
            Transform root = Assert.Single(roots());
            shown.Add(root.Find("TILE").Find("TEXTBOX").Find("LARGE_TEXT").GetComponent<Text>().text);
            root.GetComponent<popupAchievementScript>().ExitClicked();
            TestWorld.Frames(1);
        }
        Assert.Contains(achievementManager.Instance.GetAchievementName(achievementManager.ACH_SECRET_WORD), shown);
        Assert.True(shown.Count > 1);

        b.Main.EndGameClicked();
        TestWorld.Until(() => Engine.ActiveScene == "Menu_MapScreen", 200);
        Assert.Equal("Menu_MapScreen", Engine.ActiveScene);

        // Quitting asks first; yes ends the game through the outro.
        b = BoardScenes.Play();
        b.Main.ExitClicked();
        Assert.Equal("Are you sure you want to quit?", PopupText("Popup_Question"));
        Popup("Popup_Question").onYesClick();
        TestWorld.Until(() => Engine.ActiveScene == "Menu_MapScreen", 200);
        Assert.Equal("Menu_MapScreen", Engine.ActiveScene);
        Assert.Empty(Engine.Exceptions);
    }

    static T Svc<T>() where T : CoreFramework.Service { return CoreFramework.GlobalDirector.Service<T>(); }

    [Fact]
    public void MainMenuStartsItsServicesAndItsButtonsReachTheirScenes()
    {
        TestWorld.Fresh();
        Engine.RegisterScene("Menu_Main_Layout", () => MenuScenes.MainMenu());
        BoardScenes.BootToMenu();
        Svc<FrameworkOverlay.UserMessageService>().m_messages.Add("News");
        var buttons = new (Action<Menu_Main> click, string scene)[]
        {
            (m => m.StartSinglePlayer(), "Menu_MapScreen"),
            (m => m.DailyChallengeClicked(), "Gameboard_2d_Layout"),
            (m => m.StoreClicked(), "Menu_Store"),
            (m => m.OptionsClicked(), "Menu_Options"),
            (m => m.PlayRandomClicked(), "Multiplayer_JoinRandomRoom"),
        };
        foreach (var button in buttons)
        {
            SceneManager.LoadScene("Menu_Main_Layout");
            TestWorld.Frames(2);
            Assert.True(Svc<FrameworkOverlay.AdService>().m_bannerShown);
            Assert.True(Svc<FrameworkOverlay.AttributionService>().m_listening);
            Assert.Empty(Svc<FrameworkOverlay.UserMessageService>().m_messages);
            Menu_Main menu = GameObject.Find("MainMenu").GetComponent<Menu_Main>();
            button.click(menu);
            // The menu is locked while the button's animation plays; its end loads the scene.
            menu.OptionsClicked();
            TestWorld.Frames(2);
            Assert.Equal("Menu_Main_Layout", Engine.ActiveScene);
            menu.AnimationEnded();
            TestWorld.Frames(1);
            Assert.Equal(button.scene, Engine.ActiveScene);
        }
        Assert.Empty(Engine.Exceptions);
    }

    static void States(params int[] states)
    {
        for (int i = 0; i < states.Length; i++) saveDataManager.Instance.SetLevelState(i, states[i]);
    }

    static int SavedState(int level)
    {
        return PlayerPrefsX.GetIntArray(spLevelData.DATA_KEY)[level + 3];
    }

    [Fact]
    public void MapFocusesTheLastOpenLevelAndItsTilesAnswerAsTheirStateSays()
    {
        TestWorld.Fresh();
        MenuScenes.RegisterAll();
        BoardScenes.BootToMenu();
        States(2, 2, 2, 3, 0);
        SceneManager.LoadScene("Menu_MapScreen");
        TestWorld.Frames(2);
        var scroll = GameObject.Find("Vertical Scroll Snap").GetComponent<Menu_MapScreenScrollScript>();
        Assert.Equal(3, (int)TestWorld.Get(scroll, "m_iButtonInFocus"));
        Assert.Equal(177, GameObject.Find("Vertical Scroll Snap").GetComponentsInChildren<MapScreen_LevelButtonScript>(true).Length);
        Assert.Equal("3", MenuScenes.MapTile(2).levelPackNumber.text);

        // A locked tile tells how to open it; a pack tile (past 98) stays locked until its pack is bought.
        MenuScenes.Tap(MenuScenes.MapTile(4).gameObject);
        Assert.Equal("This level is locked. Complete a puzzle on the previous level to unlock.", PopupText("Popup_Notification"));
        Popup("Popup_Notification").onOKClick();
        GameObject.Find("Canvas").GetComponent<Menu_MapScreenScript>().SelectionPageChangedEvent(28);
        TestWorld.Frames(1);
        MenuScenes.Tap(MenuScenes.MapTile(99).gameObject);
        Assert.Equal("This level is part of a puzzle pack which can be unlocked by purchasing from the store menu", PopupText("Popup_Notification"));
        Assert.Equal("LOCKED LEVEL PACK (PACK 0)", MenuScenes.MapTile(99).levelPackText.text);

        // An open tile selects its level (medium) and loads the board 2.5 s later.
        GameObject.Find("Canvas").GetComponent<Menu_MapScreenScript>().SelectionPageChangedEvent(62);
        MenuScenes.Tap(MenuScenes.MapTile(3).gameObject);
        TestWorld.Frames(60 * 2);
        Assert.Equal("Menu_MapScreen", Engine.ActiveScene);
        TestWorld.Until(() => Engine.ActiveScene != "Menu_MapScreen", 60);
        Assert.Equal("Gameboard_2d_Layout", Engine.ActiveScene);
        Assert.Equal(3, globals.selectedLevel);
        Assert.Equal(dataStore.Instance.GetPuzzleOrderFromIndex(3), globals.selectedLevelIndex);
        Assert.Equal(1, globals.selectedDifficulty);

        // Level 0 goes to the tutorial before it has been seen; a bought pack's tile opens its level.
        saveDataManager.Instance.purchases.PurchaseItem(0);
        foreach (int level in new[] { 0, 99 })
        {
            SceneManager.LoadScene("Menu_MapScreen");
            TestWorld.Frames(2);
            GameObject.Find("Canvas").GetComponent<Menu_MapScreenScript>().SelectionPageChangedEvent(level == 0 ? 62 : 28);
            MenuScenes.Tap(MenuScenes.MapTile(level).gameObject);
            TestWorld.Until(() => Engine.ActiveScene != "Menu_MapScreen", 200);
            Assert.Equal(level == 0 ? "Menu_Tutorial" : "Gameboard_2d_Layout", Engine.ActiveScene);
            Assert.Equal(level, globals.selectedLevel);
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UnlockingIsFreeFiveTimesThenCostsTenCredits()
    {
        TestWorld.Fresh();
        MenuScenes.RegisterAll();
        BoardScenes.BootToMenu();
        States(2, 2, 2, 2, 1, 1, 1, 1, 1, 1);
        saveDataManager.Instance.PlayerData.UseCredits(45);
        SceneManager.LoadScene("Menu_MapScreen");
        TestWorld.Frames(2);
        for (int level = 4; level < 9; level++) Assert.Equal(2, SavedState(level));
        Assert.Equal(1, SavedState(9));
        Assert.Equal(0, saveDataManager.Instance.TimeData.LevelUnlocksLeft());
        Assert.StartsWith("WAIT ", MenuScenes.MapTile(9).transform.Find("InfoBackground").Find("Text").GetComponent<Text>().text);

        // At the wall the tile offers an unlock for 10 credits; with 5 the "buy more" question opens.
        MenuScenes.Tap(MenuScenes.MapTile(9).gameObject);
        Assert.Contains("UNLOCK PUZZLES NOW FOR 10 CREDITS?", PopupText("Popup_Purchase"));
        Assert.EndsWith("You have 5 Credits.", PopupText("Popup_Purchase"));
        Popup("Popup_Purchase").onYesClick();
        Assert.Equal("You don't have enough credits! Buy more?", PopupText("Popup_Question"));
        Popup("Popup_Question").onNoClick();
        TestWorld.Frames(1);
        Assert.Equal(1, SavedState(9));

        saveDataManager.Instance.PlayerData.AddCredits(10);
        MenuScenes.Tap(MenuScenes.MapTile(9).gameObject);
        Popup("Popup_Purchase").onYesClick();
        TestWorld.Frames(1);
        Assert.Equal(2, SavedState(9));
        Assert.Equal(5, saveDataManager.Instance.PlayerData.GetCredits());
        Assert.Equal(4, saveDataManager.Instance.TimeData.LevelUnlocksLeft());
        Assert.Null(GameObject.Find("Popup_Question"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HintsShowOneAndSaveOneFewerOrAskToBuyMore()
    {
        TestWorld.Fresh();
        BoardScenes.BootToMenu();
        Level(2, 1);
        BoardScenes.Board b = BoardScenes.Play();
        int hints = saveDataManager.Instance.PlayerData.GetHints();
        b.Main.HintClicked();
        tile2DScript[] shown = Array.FindAll(b.Active.GetComponentsInChildren<tile2DScript>(), t => t.IsShowingHint());
        tile2DScript tile = Assert.Single(shown);
        Assert.Contains(BoardScenes.Words(WORDTYPE.HIDDEN), w => w.gridPosition[0] == tile.GetGridPosition().y && w.gridPosition[1] == tile.GetGridPosition().x);
        Assert.Equal(hints - 1, PlayerPrefsX.GetIntArray(playerData.DATA_KEY)[3]);
        Assert.Equal((hints - 1).ToString(), b.Main.numHintsText.text);

        saveDataManager.Instance.PlayerData.AddHints(-(hints - 1));
        b.Main.HintClicked();
        Assert.Equal("You’re out of hints! Do you want to buy more now?", PopupText("Popup_Question"));
        Assert.Equal(0, saveDataManager.Instance.PlayerData.GetHints());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TutorialPagesThenLevelZero()
    {
        TestWorld.Fresh();
        MenuScenes.RegisterAll();
        BoardScenes.BootToMenu();
        Level(0, 1);
        SceneManager.LoadScene("Menu_Tutorial");
        TestWorld.Frames(2);
        Menu_TutorialScript tutorial = GameObject.Find("Canvas").GetComponent<Menu_TutorialScript>();
        for (int page = 0; page < 3; page++)
        {
            for (int i = 0; i < 3; i++) Assert.Equal(i == page, tutorial.tutorialPages[i].activeSelf);
            Assert.False(Inventory.Instance.HasItem(0, false));
            tutorial.ClickedImage();
        }
        TestWorld.Frames(3);
        Assert.Equal(1, PlayerPrefs.GetInt("SD_inventory_item_0"));
        Assert.Equal("Gameboard_2d_Layout", Engine.ActiveScene);
        Assert.Equal(dataStore.Instance.GetLevelName(dataStore.Instance.GetPuzzleOrderFromIndex(0)), GameObject.Find("ThemeName").GetComponent<Text>().text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelDetailShowsScoresStartsEachDifficultyAndBrowsesOpenLevels()
    {
        TestWorld.Fresh();
        MenuScenes.RegisterAll();
        BoardScenes.BootToMenu();
        States(2, 2, 2);
        saveDataManager.Instance.SetScore(2, 0, 7);
        saveDataManager.Instance.SetScore(2, 2, 12);
        string[] board = { "GameBoard_8x8", "GameBoard_10x10", "GameBoard_12x12" };
        for (int d = 0; d < 3; d++)
        {
            SceneManager.LoadScene("Menu_LevelDetail");
            TestWorld.Frames(1);
            Level(2, 1);
            Menu_LevelDetailScript detail = MenuScenes.LevelDetail();
            TestWorld.Frames(1);
            Assert.Equal("Level 3", detail.levelNumberText.text);
            Assert.Equal(dataStore.Instance.GetLevelName(globals.selectedLevelIndex), detail.levelNameText.text);
            Assert.Equal("7000", detail.easyScoreText.text);
            Assert.False(detail.medPanel.activeSelf);
            Assert.Equal("12000", detail.hardScoreText.text);
            (d == 0 ? (Action)detail.Easy : d == 1 ? detail.Medium : detail.Hard)();
            TestWorld.Frames(2);
            Assert.Equal(d, globals.selectedDifficulty);
            Assert.True(GameObject.Find(board[d]).activeSelf);
            Assert.Equal(detail.levelNameText.text, GameObject.Find("ThemeName").GetComponent<Text>().text);
        }

        // Next and previous step over closed levels, wrapping at the ends; a bought pack's levels are open.
        SceneManager.LoadScene("Menu_LevelDetail");
        TestWorld.Frames(1);
        Menu_LevelDetailScript browse = MenuScenes.LevelDetail();
        TestWorld.Frames(1);
        browse.NextLevel();
        Assert.Equal("Level 1", browse.levelNumberText.text);
        browse.PrevLevel();
        Assert.Equal("Level 3", browse.levelNumberText.text);
        Assert.Equal(dataStore.Instance.GetPuzzleOrderFromIndex(2), globals.selectedLevelIndex);
        saveDataManager.Instance.purchases.PurchaseItem(0);
        browse.ReloadLevel(123);
        browse.NextLevel();
        Assert.Equal("Level 125", browse.levelNumberText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DailyChallengeAwardsCreditsOncePerDay()
    {
        TestWorld.Fresh();
        MenuScenes.RegisterAll();
        BoardScenes.BootToMenu();
        TestWorld.Frames(1);
        int credits = saveDataManager.Instance.PlayerData.GetCredits();
        Menu_Main menu = GameObject.Find("MainMenu").GetComponent<Menu_Main>();
        menu.DailyChallengeClicked();
        menu.AnimationEnded();
        TestWorld.Frames(3);
        Assert.Equal("Gameboard_2d_Layout", Engine.ActiveScene);
        Assert.Equal(2, globals.selectedDifficulty);
        Assert.Equal(dataStore.Instance.GetPuzzleOrderFromIndex(saveDataManager.Instance.DailyChallengeLevel()), globals.selectedLevelIndex);
        var b = new BoardScenes.Board { Main = GameObject.Find("Canvas").GetComponent<mainloop>(), WordList = GameObject.Find("WordList").GetComponent<wordListScript>() };
        b.Boards[2] = GameObject.Find("GameBoard_12x12").GetComponent<boardScript>();
        Assert.True(b.Main.dailyPuzzlePanel.activeSelf);
        b.Main.IntroFinishedTrigger();

        Find(b, BoardScenes.Words(WORDTYPE.ONE_WORD)[0]);
        Assert.True(b.Main.hiddenWordDailyRewardPanel.activeSelf);
        foreach (WordData w in BoardScenes.Words(WORDTYPE.HIDDEN)) Find(b, w);
        TestWorld.Frames(2);
        Assert.Equal("You had " + credits + " Credits.\nYou now have " + (credits + 6) + " Credits.", b.Main.dailyPuzzleText.text);
        Assert.Equal("+6", b.Main.dailyPuzzleIconText.text);
        Assert.Equal(credits + 6, PlayerPrefsX.GetIntArray(playerData.DATA_KEY)[2]);
        Assert.Null(GameObject.Find("ScorePanel"));

        TestWorld.Frames(60 * 7);
        Assert.True(b.Main.gameOverDP.activeSelf);
        foreach (popupAchievementScript popup in GameObject.Find("CeremonyManager").GetComponentsInChildren<popupAchievementScript>()) popup.ExitClicked();
        TestWorld.Frames(1);
        while (GameObject.Find("CeremonyManager").GetComponentsInChildren<popupAchievementScript>().Length > 0)
        {
            GameObject.Find("CeremonyManager").GetComponentsInChildren<popupAchievementScript>()[0].ExitClicked();
            TestWorld.Frames(1);
        }
        b.Main.EndGameClicked();
        TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout", 200);
        TestWorld.Frames(2);
        Assert.True(GameObject.Find("DailyPanelHide").activeSelf);
        GameObject.Find("MainMenu").GetComponent<Menu_Main>().DailyChallengeClicked();
        Assert.Equal("You have played today’s challenge. Come back tomorrow for a new puzzle.", PopupText("Popup_Notification"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DebugLevelSelectOpensThePickedPuzzle()
    {
        TestWorld.Fresh();
        MenuScenes.RegisterAll();
        BoardScenes.BootToMenu();
        SceneManager.LoadScene("Debug_LevelSelect");
        TestWorld.Frames(2);
        Debug_LevelSelectScript select = GameObject.Find("Canvas").GetComponent<Debug_LevelSelectScript>();
        select.PuzzleNumberValueChanged("7");
        TestWorld.Frames(1);
        Assert.Equal("7", select.levelSelect.text);
        Assert.Equal(dataStore.Instance.GetLevelName(6), select.levelName.text);
        Assert.Equal(6, PlayerPrefs.GetInt("debug_puzzleindex"));
        select.StartGame();
        TestWorld.Frames(1);
        Assert.Equal("Debug_DifficultySelect", Engine.ActiveScene);
        GameObject.Find("Canvas").GetComponent<Debug_DifficultySelectScript>().Hard();
        TestWorld.Frames(2);
        Assert.Equal(2, globals.selectedDifficulty);
        Assert.True(GameObject.Find("GameBoard_12x12").activeSelf);
        Assert.Equal(dataStore.Instance.GetLevelName(6), GameObject.Find("ThemeName").GetComponent<Text>().text);
        Assert.All(globals.currentPuzzleData.GetWordData(), w => Assert.NotNull(dataStore.Instance.GetLongWordName(6, w.wordName)));
        Assert.Empty(Engine.Exceptions);
    }
}
