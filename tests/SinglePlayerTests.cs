/*
 * Drives the single-player scenes through the test engine and checks what each screen shows and
 * what it saves. Most tests call Start, which resets the world, registers the menu scenes with a
 * callback that keeps each built gameboard in s_board, and boots to the main menu. Later steps
 * load scenes by name and advance frames so that scene scripts run between assertions. Level
 * writes the shared globals that the board reads, so it must come before BoardScenes.Play or
 * before a menu opens the board. Progress is seeded through saveDataManager and read back either
 * through it or straight from the stored PlayerPrefs arrays, and every test ends by asserting that
 * the engine logged no exceptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The single-player jobs: main menu, map, unlocking, playing, hints, tutorial, level detail, daily
/// challenge and debug level select, each from where the player starts.</summary>
public class SinglePlayerTests
{
    /// <summary>
    /// Set by the callback passed to MenuScenes.RegisterAll whenever a board scene is built, so
    /// tests that reach the board through a menu (tutorial, level detail, daily challenge, debug
    /// select) read it here; being static, it holds whichever board was built last.
    /// </summary>
    static BoardScenes.Board s_board;

    /// <summary>
    /// Order matters: the world is reset before the scenes are registered, and the menu is booted
    /// before the single frame is advanced.
    /// </summary>
    static void Start()
    {
        TestWorld.Fresh();
        MenuScenes.RegisterAll(b => s_board = b);
        BoardScenes.BootToMenu();
        TestWorld.Frames(1);
    }

    static void Level(int mapLevel, int difficulty)
    {
        // selectedLevel is the map position and selectedLevelIndex the puzzle that position maps
        // to through dataStore's order, so both are set together here; difficulty 0, 1 and 2 match
        // the Easy, Medium and Hard buttons checked in the level-detail test.
        globals.selectedLevel = mapLevel;
        globals.selectedLevelIndex = dataStore.Instance.GetPuzzleOrderFromIndex(mapLevel);
        globals.selectedDifficulty = difficulty;
    }

    /// <summary>
    /// Two frames by default so the new scene's scripts have run before any assertion; the
    /// level-detail test passes 1 so it can set the globals between the first and second frame.
    /// </summary>
    static void Load(string scene, int frames = 2) { SceneManager.LoadScene(scene); TestWorld.Frames(frames); }
    static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    /// <summary>
    /// Looks a service up by type on the CoreFramework GlobalDirector.
    /// </summary>
    static T Svc<T>() where T : CoreFramework.Service { return CoreFramework.GlobalDirector.Service<T>(); }
    static saveDataManager Save { get { return saveDataManager.Instance; } }
    /// <summary>
    /// Reads globals.selectedLevelIndex at the moment it is used, so it names the current puzzle
    /// only after Level or a menu has set the globals.
    /// </summary>
    static string Theme { get { return dataStore.Instance.GetLevelName(globals.selectedLevelIndex); } }

    static popupQuestionScript Popup(string name) { return Find<popupQuestionScript>(name); }

    static wordPanelScript Panel(BoardScenes.Board b, WordData w)
    {
        // Inactive panels are skipped; the result is null when no active panel shows the word, as
        // happens for a word that is not in the list.
        return Array.Find(b.WordList.m_pWordPanels, p => p.gameObject.activeSelf && p.GetWord() == w.wordName);
    }

    // A drag that meets a shorter word on the way is tried again from the other end.
    static void FindWord(BoardScenes.Board b, WordData w)
    {
        BoardScenes.DragWord(b, w);
        // A null panel means the word is unlisted, so there is no retry; the reversed drag (the
        // true argument) runs only when the first drag left a listed word unfound.
        if (Panel(b, w) != null && !Panel(b, w).IsFound()) BoardScenes.DragWord(b, w, true);
    }

    // Waits for the game-over screen, then closes each achievement ceremony as it comes; returns their titles.
    static List<string> CloseCeremonies(BoardScenes.Board b)
    {
        // 60 × 7 = 420 frames, seven seconds at 60 frames a second, before the first ceremony is
        // looked for.
        TestWorld.Frames(60 * 7);
        var shown = new List<string>();
        // The loop continues while any popupAchievementScript sits under the ceremonies object and
        // advances one frame after each close so that the next ceremony can appear; Assert.Single
        // fails if two are open at once, which is how the one-at-a-time rule gets checked.
        for (popupAchievementScript[] open; (open = b.Ceremonies.GetComponentsInChildren<popupAchievementScript>()).Length > 0; TestWorld.Frames(1))
        {
            // The title is read from the ceremony tile's large text, found by its child path.
            shown.Add(Assert.Single(open).transform.Find("TILE").Find("TEXTBOX").Find("LARGE_TEXT").GetComponent<Text>().text);
            open[0].ExitClicked();
        }
        return shown;
    }

    /// <summary>
    /// Writes levels 0 to states.Length - 1 in order, and later levels keep their saved state;
    /// States(2, 2, 2, 3, 0), for example, sets levels 0 through 4.
    /// </summary>
    static void States(params int[] states) { for (int i = 0; i < states.Length; i++) Save.SetLevelState(i, states[i]); }
    /// <summary>
    /// Reads storage directly instead of the in-memory map: the level's state sits at index level +
    /// 3 of the int array saved under spLevelData.DATA_KEY.
    /// </summary>
    static int SavedState(int level) { return PlayerPrefsX.GetIntArray(spLevelData.DATA_KEY)[level + 3]; }

    [Fact]
    public void MainMenuStartsItsServicesAndItsButtonsReachTheirScenes()
    {
        TestWorld.Fresh();
        // This test registers only the main menu's builder and does not call Start.
        Engine.RegisterScene("Menu_Main_Layout", () => MenuScenes.MainMenu());
        BoardScenes.BootToMenu();
        // A queued message that the menu must consume when it loads; the loop asserts that the
        // list is empty after every menu load.
        Svc<FrameworkOverlay.UserMessageService>().m_messages.Add("News");
        // Each entry pairs a menu action with the scene that its animation end should load; the
        // daily challenge goes straight to the gameboard.
        var buttons = new (Action<Menu_Main> click, string scene)[]
        {
            (m => m.StartSinglePlayer(), "Menu_MapScreen"), (m => m.DailyChallengeClicked(), "Gameboard_2d_Layout"),
            (m => m.StoreClicked(), "Menu_Store"), (m => m.OptionsClicked(), "Menu_Options"),
            (m => m.PlayRandomClicked(), "Multiplayer_JoinRandomRoom"),
        };
        foreach (var button in buttons)
        {
            // The menu is reloaded for every button so that each click starts from a fresh,
            // unlocked menu.
            Load("Menu_Main_Layout");
            Assert.True(Svc<FrameworkOverlay.AdService>().m_bannerShown);
            Assert.True(Svc<FrameworkOverlay.AttributionService>().m_listening);
            Assert.Empty(Svc<FrameworkOverlay.UserMessageService>().m_messages);
            Menu_Main menu = Find<Menu_Main>("MainMenu");
            button.click(menu);
            // The menu is locked while the button's animation plays; its end loads the scene.
            menu.OptionsClicked();
            TestWorld.Frames(2);
            // Two frames after the click the scene is unchanged, so the load waits for
            // AnimationEnded and not for the click.
            Assert.Equal("Menu_Main_Layout", Engine.ActiveScene);
            menu.AnimationEnded();
            TestWorld.Frames(1);
            Assert.Equal(button.scene, Engine.ActiveScene);
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MapFocusesTheLastOpenLevelAndItsTilesAnswerAsTheirStateSays()
    {
        Start();
        // Levels 0 to 4 get states 2, 2, 2, 3 and 0, and the assertion below expects the focus on
        // level 3, just before the state-0 level 4.
        States(2, 2, 2, 3, 0);
        Load("Menu_MapScreen");
        // m_iButtonInFocus is a private field read by name through TestWorld.Get, so renaming it
        // breaks this assertion.
        Assert.Equal(3, (int)TestWorld.Get(Find<Menu_MapScreenScrollScript>("Vertical Scroll Snap"), "m_iButtonInFocus"));
        // The true argument also counts inactive tiles, giving 177 in all.
        Assert.Equal(177, GameObject.Find("Vertical Scroll Snap").GetComponentsInChildren<MapScreen_LevelButtonScript>(true).Length);
        // The label is the index plus one, so tile 2 shows "3".
        Assert.Equal("3", MenuScenes.MapTile(2).levelPackNumber.text);

        // A locked tile tells how to open it; a pack tile (past 98) stays locked until its pack is bought.
        MenuScenes.Tap(MenuScenes.MapTile(4).gameObject);
        Assert.Equal("This level is locked. Complete a puzzle on the previous level to unlock.", StoreScenes.Popup("Popup_Notification"));
        Popup("Popup_Notification").onOKClick();
        // The selection page is changed before a tile in another part of the map is tapped; the
        // same page values, 28 for tile 99 and 62 for tiles 0 and 3, are reused below.
        Find<Menu_MapScreenScript>("Canvas").SelectionPageChangedEvent(28);
        TestWorld.Frames(1);
        MenuScenes.Tap(MenuScenes.MapTile(99).gameObject);
        Assert.Equal("This level is part of a puzzle pack which can be unlocked by purchasing from the store menu", StoreScenes.Popup("Popup_Notification"));
        Assert.Equal("LOCKED LEVEL PACK (PACK 0)", MenuScenes.MapTile(99).levelPackText.text);

        // An open tile selects its level (medium) and loads the board 2.5 s later.
        Find<Menu_MapScreenScript>("Canvas").SelectionPageChangedEvent(62);
        MenuScenes.Tap(MenuScenes.MapTile(3).gameObject);
        // 120 frames are two seconds at 60 frames a second, and the map is still active then;
        // Until allows 60 more frames, which cover the rest of the 2.5 s (150-frame) delay.
        TestWorld.Frames(60 * 2);
        Assert.Equal("Menu_MapScreen", Engine.ActiveScene);
        TestWorld.Until(() => Engine.ActiveScene != "Menu_MapScreen", 60);
        Assert.Equal("Gameboard_2d_Layout", Engine.ActiveScene);
        // A map tap selects difficulty 1 and takes the puzzle index from the same order that Level
        // uses.
        Assert.Equal((3, dataStore.Instance.GetPuzzleOrderFromIndex(3), 1), (globals.selectedLevel, globals.selectedLevelIndex, globals.selectedDifficulty));

        // Level 0 goes to the tutorial before it has been seen; a bought pack's tile opens its level.
        Save.purchases.PurchaseItem(0);
        foreach (int level in new[] { 0, 99 })
        {
            Load("Menu_MapScreen");
            Find<Menu_MapScreenScript>("Canvas").SelectionPageChangedEvent(level == 0 ? 62 : 28);
            MenuScenes.Tap(MenuScenes.MapTile(level).gameObject);
            TestWorld.Until(() => Engine.ActiveScene != "Menu_MapScreen", 200);
            Assert.Equal(level == 0 ? "Menu_Tutorial" : "Gameboard_2d_Layout", Engine.ActiveScene);
            Assert.Equal(level, globals.selectedLevel);
        }

        // With every level open the focus is on the last one.
        int[] states = Save.LevelMapData.LevelMap_LevelStates;
        Array.Fill(states, 2);
        // Set to -1 so that no level picked earlier in this test is selected when the map opens.
        globals.selectedLevel = -1;
        Load("Menu_MapScreen");
        // Focus lands on the last index, states.Length - 1.
        Assert.Equal(states.Length - 1, (int)TestWorld.Get(Find<Menu_MapScreenScrollScript>("Vertical Scroll Snap"), "m_iButtonInFocus"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UnlockingIsFreeFiveTimesThenCostsTenCredits()
    {
        Start();
        // Levels 0 to 3 get state 2 and levels 4 to 9 get state 1; once the map loads, levels 4 to
        // 8 read 2 and level 9 stays at 1, so five unlocks were free and the sixth meets the
        // limit.
        States(2, 2, 2, 2, 1, 1, 1, 1, 1, 1);
        // Spends all but 5 credits: credits - (credits - 5) leaves 5, short of the 10-credit
        // unlock.
        Save.PlayerData.UseCredits(Save.PlayerData.GetCredits() - 5);
        Load("Menu_MapScreen");
        for (int level = 4; level < 9; level++) Assert.Equal(2, SavedState(level));
        Assert.Equal(1, SavedState(9));
        Assert.Equal(0, Save.TimeData.LevelUnlocksLeft());
        // At the limit the tile's info text begins with a wait message instead of opening.
        Assert.StartsWith("WAIT ", MenuScenes.MapTile(9).transform.Find("InfoBackground").Find("Text").GetComponent<Text>().text);

        // At the wall the tile offers an unlock for 10 credits; with 5 the "buy more" question opens.
        MenuScenes.Tap(MenuScenes.MapTile(9).gameObject);
        Assert.Contains("UNLOCK PUZZLES NOW FOR 10 CREDITS?", StoreScenes.Popup("Popup_Purchase"));
        Assert.EndsWith("You have 5 Credits.", StoreScenes.Popup("Popup_Purchase"));
        Popup("Popup_Purchase").onYesClick();
        Assert.Equal("You don't have enough credits! Buy more?", StoreScenes.Popup("Popup_Question"));
        Popup("Popup_Question").onNoClick();
        TestWorld.Frames(1);
        // Answering no to the credits question leaves level 9's stored state at 1.
        Assert.Equal(1, SavedState(9));

        // 5 + 10 = 15 credits; the paid unlock takes 10, which leaves the 5 asserted below, and
        // afterwards LevelUnlocksLeft reads 4.
        Save.PlayerData.AddCredits(10);
        MenuScenes.Tap(MenuScenes.MapTile(9).gameObject);
        Popup("Popup_Purchase").onYesClick();
        TestWorld.Frames(1);
        Assert.Equal(2, SavedState(9));
        Assert.Equal(5, Save.PlayerData.GetCredits());
        Assert.Equal(4, Save.TimeData.LevelUnlocksLeft());
        Assert.Null(GameObject.Find("Popup_Question"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PlayingALevel()
    {
        Start();
        // Scores already on every difficulty, a lower one on this.
        for (int d = 0; d < 3; d++) Save.SetScore(5, d, 1);
        Level(5, 1);
        BoardScenes.Board b = BoardScenes.Play();
        PuzzleData puzzle = globals.currentPuzzleData;
        // Level(5, 1) selected medium, so Boards[1] is the active board.
        Assert.True(b.Boards[1].gameObject.activeSelf);
        Assert.Equal(Theme, b.Main.themeName.text);
        // Letter takes column then row, while the puzzle's lookup takes row then column; floats
        // let it take Vector2 components directly.
        string Letter(float c, float r) { return puzzle.GetLetterAtGridPos((int)r, (int)c); }
        for (int r = 0; r < 10; r++)
            for (int c = 0; c < 10; c++) Assert.Equal(Letter(c, r), BoardScenes.Tile(b, c, r).transform.Find("Text").GetComponent<Text>().text);

        // A listed word: its panel is marked and it scores (x5 in the opening bonus).
        List<WordData> listed = BoardScenes.Words(WORDTYPE.HIDDEN);
        FindWord(b, listed[0]);
        Assert.True(Panel(b, listed[0]).IsFound());
        Assert.Equal("+5000", b.Score.wordScoreText.text);

        // Two letters that spell nothing: no panel, no score, the bar shows the miss.
        var miss = new List<Vector2>();
        // Scans columns 0 to 8 (so c + 1 stays on the grid) and rows 0 to 9 for the first
        // horizontal pair that is a word in neither direction; both loop conditions stop at the
        // first hit, so miss holds exactly two cells.
        for (int c = 0; c < 9 && miss.Count == 0; c++)
            for (int r = 0; r < 10 && miss.Count == 0; r++)
                if (!b.WordList.WordExists(Letter(c, r) + Letter(c + 1, r)) && !b.WordList.WordExists(Letter(c + 1, r) + Letter(c, r)))
                    miss.AddRange(new[] { new Vector2(c, r), new Vector2(c + 1, r) });
        BoardScenes.Drag(b, miss);
        // The total is still the 5000 from the first word, so the miss scored nothing.
        Assert.Equal("5000", b.Score.scoreText.text);
        Assert.Equal(Letter(miss[0].x, miss[0].y) + Letter(miss[1].x, miss[1].y), b.FoundBar.wrongWordText.text);
        Assert.Single(Array.FindAll(b.WordList.m_pWordPanels, p => p.IsFound()));

        // A masked word (first letter shown) scores 2000 (x2 in the chain) and shows in full once found.
        WordData masked = BoardScenes.Words(WORDTYPE.SECRET)[0];
        // The panel shows the first letter followed by one '?' for each remaining letter, so a
        // word such as CAT would show "C??".
        Assert.Equal(masked.wordName[0] + new string('?', masked.wordName.Length - 1), Panel(b, masked).m_Text.text);
        FindWord(b, masked);
        Assert.Equal(masked.wordName, Panel(b, masked).m_Text.text);
        Assert.True(Panel(b, masked).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Word_Found_Box_Hidden"));
        Assert.Equal("+4000", b.Score.wordScoreText.text);
        // The unlisted secret word scores 5000 (x3) and plays the hidden-word panel.
        FindWord(b, BoardScenes.Words(WORDTYPE.ONE_WORD)[0]);
        Assert.Equal("+15000", b.Score.wordScoreText.text);
        Assert.True(b.Main.hiddenWordCampaignPanel.activeSelf);

        // Every listed word found: the better score is saved divided by 1000, the level is complete on all
        // three difficulties and the next level opens.
        foreach (WordData w in listed) FindWord(b, w);
        TestWorld.Frames(2);
        // The board total is parsed and divided by 1000 in integer arithmetic, so a total of 83500
        // would be saved as 83.
        int score = int.Parse(b.Score.scoreText.text);
        Assert.Equal(score / 1000, Save.GetScore(5, 1));
        // Level 5 now has state 3 and level 6 has moved to state 1.
        Assert.Equal(3, Save.LevelMapData.LevelMap_LevelStates[5]);
        Assert.Equal(1, Save.LevelMapData.LevelMap_LevelStates[6]);
        Assert.Equal(score.ToString(), b.Main.gameOverScoreText1.text);

        // The achievements unlocked are shown one at a time, then the new high score.
        List<string> shown = CloseCeremonies(b);
        Assert.True(b.Main.gameOver.activeSelf);
        Assert.Contains(achievementManager.Instance.GetAchievementName(achievementManager.ACH_SECRET_WORD), shown);
        Assert.Contains(achievementManager.Instance.GetAchievementName(achievementManager.ACH_LISTS_1), shown);
        Assert.Equal(score.ToString(), b.Main.newHighScoreText.text);
        b.Main.EndGameClicked();
        TestWorld.Until(() => Engine.ActiveScene == "Menu_MapScreen", 200);
        Assert.Equal("Menu_MapScreen", Engine.ActiveScene);

        // Quitting asks first; yes ends the game through the outro.
        b = BoardScenes.Play();
        b.Main.ExitClicked();
        Assert.Equal("Are you sure you want to quit?", StoreScenes.Popup("Popup_Question"));
        Popup("Popup_Question").onYesClick();
        TestWorld.Until(() => Engine.ActiveScene == "Menu_MapScreen", 200);
        Assert.Equal("Menu_MapScreen", Engine.ActiveScene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HintsShowOneAndSaveOneFewer()
    {
        Start();
        Level(2, 1);
        BoardScenes.Board b = BoardScenes.Play();
        int hints = Save.PlayerData.GetHints();
        b.Main.HintClicked();
        // Exactly one tile shows a hint; the word check compares its gridPosition[0] with the
        // tile's y and gridPosition[1] with its x, so the hinted tile must sit at a listed word's
        // position.
        tile2DScript tile = Assert.Single(Array.FindAll(b.Active.GetComponentsInChildren<tile2DScript>(), t => t.IsShowingHint()));
        Assert.Contains(BoardScenes.Words(WORDTYPE.HIDDEN), w => w.gridPosition[0] == tile.GetGridPosition().y && w.gridPosition[1] == tile.GetGridPosition().x);
        // Index 3 of the array saved under playerData.DATA_KEY holds the hint count, so the
        // decrease is checked in storage and not only on screen.
        Assert.Equal(hints - 1, PlayerPrefsX.GetIntArray(playerData.DATA_KEY)[3]);
        Assert.Equal((hints - 1).ToString(), b.Main.numHintsText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TutorialPagesThenLevelZero()
    {
        Start();
        Level(0, 1);
        Load("Menu_Tutorial");
        Menu_TutorialScript tutorial = Find<Menu_TutorialScript>("Canvas");
        Assert.Equal(0, Inventory.Instance.GetNumItems(InventoryItem.kiTutorialDisplayed));
        for (int page = 0; page < 3; page++)
        {
            // Only the page that matches the current click count is active.
            for (int i = 0; i < 3; i++) Assert.Equal(i == page, tutorial.tutorialPages[i].activeSelf);
            // Item 0 stays unrecorded on every page, including the last one before its click.
            Assert.False(Inventory.Instance.HasItem(0, false));
            tutorial.ClickedImage();
        }
        TestWorld.Frames(3);
        // After the third click and three frames the item is saved to PlayerPrefs and the board
        // for level 0 is loaded.
        Assert.Equal(1, PlayerPrefs.GetInt("SD_inventory_item_0"));
        Assert.Equal("Gameboard_2d_Layout", Engine.ActiveScene);
        Assert.Equal(Theme, s_board.Main.themeName.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelDetailShowsScoresStartsEachDifficultyAndBrowsesOpenLevels()
    {
        Start();
        States(2, 2, 2);
        // Level 2 gets scores of 7 on easy and 12 on hard, with none on medium.
        Save.SetScore(2, 0, 7);
        Save.SetScore(2, 2, 12);
        for (int d = 0; d < 3; d++)
        {
            Load("Menu_LevelDetail", 1);
            Level(2, 1);
            Menu_LevelDetailScript detail = MenuScenes.LevelDetail();
            TestWorld.Frames(1);
            Assert.Equal("Level 3", detail.levelNumberText.text);
            Assert.Equal(Theme, detail.levelNameText.text);
            // Saved scores are shown multiplied by 1000 (7 becomes "7000" and 12 becomes "12000"),
            // and with no medium score the medium panel is inactive.
            Assert.Equal(("7000", false, "12000"), (detail.easyScoreText.text, detail.medPanel.activeSelf, detail.hardScoreText.text));
            (d == 0 ? (Action)detail.Easy : d == 1 ? detail.Medium : detail.Hard)();
            TestWorld.Frames(2);
            Assert.Equal(d, globals.selectedDifficulty);
            // The board for the chosen difficulty is the active one.
            Assert.True(s_board.Boards[d].gameObject.activeSelf);
            Assert.Equal(detail.levelNameText.text, s_board.Main.themeName.text);
        }

        // Next and previous step over closed levels, wrapping at the ends; a bought pack's levels are open.
        Load("Menu_LevelDetail", 1);
        Menu_LevelDetailScript browse = MenuScenes.LevelDetail();
        TestWorld.Frames(1);
        // Only levels 0 to 2 are open and level 2 is selected, so Next wraps to "Level 1" and Prev
        // wraps back to "Level 3".
        browse.NextLevel();
        Assert.Equal("Level 1", browse.levelNumberText.text);
        browse.PrevLevel();
        Assert.Equal("Level 3", browse.levelNumberText.text);
        Assert.Equal(dataStore.Instance.GetPuzzleOrderFromIndex(2), globals.selectedLevelIndex);
        Save.purchases.PurchaseItem(0);
        // With pack 0 bought, ReloadLevel(123) shows map level 123, and Next steps to map level
        // 124, displayed as "Level 125".
        browse.ReloadLevel(123);
        browse.NextLevel();
        Assert.Equal("Level 125", browse.levelNumberText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DailyChallengeAwardsCreditsOncePerDay()
    {
        Start();
        int credits = Save.PlayerData.GetCredits();
        Menu_Main menu = Find<Menu_Main>("MainMenu");
        menu.DailyChallengeClicked();
        // The board loads when the animation ends, as the main-menu test shows.
        menu.AnimationEnded();
        TestWorld.Frames(3);
        BoardScenes.Board b = s_board;
        // The daily challenge always runs on difficulty 2.
        Assert.Equal(2, globals.selectedDifficulty);
        Assert.Equal(dataStore.Instance.GetPuzzleOrderFromIndex(Save.DailyChallengeLevel()), globals.selectedLevelIndex);
        Assert.True(b.Main.dailyPuzzlePanel.activeSelf);
        b.Main.IntroFinishedTrigger();

        // A secret word adds a credit to the 5 of the day; scoring is off.
        FindWord(b, BoardScenes.Words(WORDTYPE.ONE_WORD)[0]);
        Assert.True(b.Main.hiddenWordDailyRewardPanel.activeSelf);
        foreach (WordData w in BoardScenes.Words(WORDTYPE.HIDDEN)) FindWord(b, w);
        foreach (WordData w in BoardScenes.Words(WORDTYPE.SECRET)) FindWord(b, w);
        TestWorld.Frames(2);
        // With 50 credits at the start, this text would read "You had 50 Credits.\nYou now have 56
        // Credits."
        Assert.Equal("You had " + credits + " Credits.\nYou now have " + (credits + 6) + " Credits.", b.Main.dailyPuzzleText.text);
        Assert.Equal("+6", b.Main.dailyPuzzleIconText.text);
        // Index 2 of the stored player array holds the credit count.
        Assert.Equal(credits + 6, PlayerPrefsX.GetIntArray(playerData.DATA_KEY)[2]);
        Assert.False(b.Score.gameObject.activeSelf);

        CloseCeremonies(b);
        Assert.True(b.Main.gameOverDP.activeSelf);
        b.Main.EndGameClicked();
        // After the game-over screen the daily challenge returns to the main menu, not the map.
        TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout", 200);
        TestWorld.Frames(2);
        Assert.True(GameObject.Find("DailyPanelHide").activeSelf);
        Find<Menu_Main>("MainMenu").DailyChallengeClicked();
        Assert.Equal("You have played today’s challenge. Come back tomorrow for a new puzzle.", StoreScenes.Popup("Popup_Notification"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DebugLevelSelectOpensThePickedPuzzle()
    {
        Start();
        Load("Debug_LevelSelect");
        Debug_LevelSelectScript select = Find<Debug_LevelSelectScript>("Canvas");
        // Puzzle number "7" is stored as index 6, one lower, which is also used for the name
        // lookup.
        select.PuzzleNumberValueChanged("7");
        TestWorld.Frames(1);
        Assert.Equal(("7", dataStore.Instance.GetLevelName(6), 6), (select.levelSelect.text, select.levelName.text, PlayerPrefs.GetInt("debug_puzzleindex")));
        select.StartGame();
        TestWorld.Frames(1);
        // Hard selects difficulty 2, as the board check below confirms.
        Find<Debug_DifficultySelectScript>("Canvas").Hard();
        TestWorld.Frames(2);
        Assert.Equal(2, globals.selectedDifficulty);
        Assert.True(s_board.Boards[2].gameObject.activeSelf);
        Assert.Equal(dataStore.Instance.GetLevelName(6), s_board.Main.themeName.text);
        // Every word of the puzzle must have a long name under puzzle 6.
        Assert.All(globals.currentPuzzleData.GetWordData(), w => Assert.NotNull(dataStore.Instance.GetLongWordName(6, w.wordName)));
        Assert.Empty(Engine.Exceptions);
    }
}
