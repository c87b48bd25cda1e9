/*
 * Exercises the achievement code end to end on the stub engine. Each test resets the world with
 * TestWorld.Fresh, seeds the fake PlayFab server, PlayerPrefs or the achievement manager, boots or
 * loads scenes and then drives time with Engine.Step, TestWorld.Frames and TestWorld.Until. A
 * LoadScene only takes effect at the end of a frame, so every scene change is followed by at least
 * one frame before Engine.ActiveScene is read. The four tests cover restoring and migrating saved
 * data on a new device, the list screen, the framework overlay with its detail pages, and the
 * popups a finished level raises. Each one asserts that Engine.Exceptions stayed empty.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Xunit;

public class AchievementTests
{
    [Fact]
    public void NewDeviceRestoresAchievementDataAndMigratesIt()
    {
        TestWorld.Fresh();
        // The account made on another device: SECRET WORD and 10,000 POINTS unlocked, 3 secret words found.
        var account = new PlayFabAccount { PlayFabId = "A1", Created = DateTime.UtcNow };
        // Ties the account to this device's unique id, which is how the boot on this device is
        // expected to find it and restore its data.
        account.Links["Custom"] = SystemInfo.deviceUniqueIdentifier;
        account.Data["AchievementData"] = new UserDataRecord { Value = "1,0,3,01000100000000" };
        PlayFabServer.State.Accounts["A1"] = account;
        PlayFabServer.Save();

        BoardScenes.BootToMenu();

        Assert.Equal("Menu_Main_Layout", Engine.ActiveScene);
        Assert.Empty(Engine.Exceptions);
        // Stored as version, dirty, masked, secret, then one flag per achievement.
        Assert.Equal(new[] { 1, 0, 0, 3, 0, 1, 0, 0, 0, 1 }, PlayerPrefsX.GetIntArray(achievementManager.DATA_KEY)[..10]);
        Assert.Equal(1, PlayerPrefs.GetInt("Migrated"));
        // Migration is checked by the old comma string turning up unchanged as the "Achievements"
        // field of the JSON in the account's publisher data under that key.
        Assert.Contains("\"Achievements\":\"1,0,3,01000100000000\"", PlayFabServer.State.Accounts["A1"].PublisherData["5E7A1"].Value);

        // A masked word found later is uploaded at the next save pass (at most five minutes on).
        achievementManager.Instance.FindWordType(1);
        // Steps one second at a time for at most 301 seconds, just past the five-minute save pass,
        // and stops early once the stored value no longer starts with "1,0,".
        for (int s = 0; s < 301 && account.Data["AchievementData"].Value.StartsWith("1,0,"); s++) Engine.Step(1f);
        TestWorld.Frames(2);
        // Against the restored value, the second field and the first flag have both turned from 0
        // to 1 after FindWordType(1).
        Assert.Equal("1,1,3,11000100000000", PlayFabServer.State.Accounts["A1"].Data["AchievementData"].Value);
        // Once the upload is through, the manager is expected to give null as its server value.
        Assert.Null(achievementManager.Instance.GetAchievmentsAsServerValue());
    }

    [Fact]
    public void ListScreenShowsUnlockedFirstThenLockedAndExitsToMenu()
    {
        TestWorld.Fresh();
        // Per the check on expected[0], this unlocks MASKED WORD (id 0); 12,000 points is past the
        // 10,000 POINTS mark, id 5 in the expected order.
        achievementManager.Instance.FindWordType(1);
        achievementManager.Instance.CheckScoreAchievement(12000);
        Engine.RegisterScene("Menu_Achievements", AchievementScenes.BuildAchievementList);
        // An empty menu scene is registered only so the exit press has a scene to load.
        Engine.RegisterScene("Menu_Main_Layout", () => { });
        SceneManager.LoadScene("Menu_Achievements");
        TestWorld.Frames(2);

        // Top to bottom: MASKED WORD and 10,000 POINTS unlocked, then the locked ones in their own order.
        var shown = new List<string>();
        var expected = new List<string>();
        // The scroll snap's pages are its children, enumerated in order, which is their
        // top-to-bottom order on screen.
        foreach (Transform tile in GameObject.Find("Vertical Scroll Snap").transform)
        {
            bool unlocked = tile.Find("UnlockedTile").gameObject.activeSelf;
            // Each tile must show exactly one of its two faces.
            Assert.NotEqual(unlocked, tile.Find("LockedTile").gameObject.activeSelf);
            Transform box = tile.Find(unlocked ? "UnlockedTile/TEXTBOX" : "LockedTile/TEXTBOX");
            shown.Add((unlocked ? "+" : "-") + box.Find("LARGE_TEXT").GetComponent<Text>().text + ": " + box.Find("SMALLER_TEXT").GetComponent<Text>().text);
        }
        // Unlocked ids 0 and 5 come first, then every other id ascending, so the screen is
        // expected to put unlocked ahead of locked and keep id order within each part.
        foreach (int id in new[] { 0, 5, 1, 2, 3, 4, 6, 7, 8, 9, 10, 11, 12, 13 })
            expected.Add((id == 0 || id == 5 ? "+" : "-") + achievementManager.Instance.GetAchievementName(id) + ": " + achievementManager.Instance.GetAchievementDesc(id));
        Assert.Equal("+MASKED WORD: Find a masked word.", expected[0]);
        Assert.Equal(expected, shown);

        // The pointer-down goes to the first handler found from ExitButton up through its parents;
        // the scene switch it asks for needs one frame.
        Engine.FireEvent(GameObject.Find("ExitButton"), EventTriggerType.PointerDown, Vector2.zero);
        TestWorld.Frames(1);
        Assert.Equal("Menu_Main_Layout", Engine.ActiveScene);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Reads the TextMeshPro text at a path under the Overlay object; Find returns inactive
    /// children too.
    /// </summary>
    static string Shown(string path) { return GameObject.Find("Overlay").transform.Find(path).GetComponent<TextMeshProUGUI>().text; }

    /// <summary>
    /// Invokes the button's onClick listeners directly, with no pointer event, and runs two frames
    /// before the next check.
    /// </summary>
    static void Press(string path) { GameObject.Find("Overlay").transform.Find(path).GetComponent<Button>().onClick.Invoke(); TestWorld.Frames(2); }

    [Fact]
    public void OverlayShowsEachGamesGroupItemsDetailAndGame()
    {
        TestWorld.Fresh();
        // A migrated account with the framework's state for this game and another one.
        var account = new PlayFabAccount { PlayFabId = "A1", Created = DateTime.UtcNow };
        account.Links["Custom"] = SystemInfo.deviceUniqueIdentifier;
        // The account is already marked as migrated, and its publisher data holds framework state
        // for two games, keyed by the ids that name the Group_ objects below.
        account.Data["Migrated"] = new UserDataRecord { Value = "1" };
        account.PublisherData["5E7A1"] = new UserDataRecord { Value = "{\"Achievements\":{\"1\":{\"Repetitions\":1,\"Value\":0,\"Unlocked\":true},\"2\":{\"Repetitions\":3,\"Value\":0,\"Unlocked\":false}}}" };
        account.PublisherData["3C9B2"] = new UserDataRecord { Value = "{\"Achievements\":{\"2\":{\"Repetitions\":5,\"Value\":0,\"Unlocked\":true}}}" };
        PlayFabServer.State.Accounts["A1"] = account;
        PlayFabServer.Save();
        BoardScenes.BootToMenu();

        var options = new GameObject("Options");
        options.SetActive(false);
        // The Options object stays inactive, so only OnAchievementPressed runs on the new script,
        // not its Awake or Start.
        options.AddComponent<Menu_OptionsScript>().OnAchievementPressed();
        TestWorld.Frames(2);

        // Totals of 4 and 2 exceed the two and one entries stored, so they are not counted from
        // the stored JSON.
        Assert.Equal("1/4", Shown("Achievements/Groups/Group_5E7A1/Header/Trophies"));
        Assert.Equal("1/2", Shown("Achievements/Groups/Group_3C9B2/Header/Trophies"));
        // Item names join the group id and the achievement key: "5E7A11" is key "1" of group
        // "5E7A1", stored as unlocked.
        Assert.Equal("100%", Shown("Achievements/Groups/Group_5E7A1/Achievements/Holder/5E7A11/Progress"));
        string item = "Achievements/Groups/Group_5E7A1/Achievements/Holder/5E7A12/";
        Assert.Equal(new[] { "List Master", "30%", "Reward: 50 credits" }, new[] { Shown(item + "Name"), Shown(item + "Progress"), Shown(item + "Reward") });

        Press(item.TrimEnd('/'));
        Assert.Equal(new[] { "List Master", "30%", "Word Search" }, new[] { Shown("AchievementDetail/AchievementItem/Name"), Shown("AchievementDetail/AchievementItem/Progress"), Shown("AchievementDetail/Game/Name") });
        // Back must return to the groups view, checked by a header still showing its count.
        Press("AchievementDetail/Back");
        Assert.Equal("1/2", Shown("Achievements/Groups/Group_3C9B2/Header/Trophies"));

        Press("Achievements/Groups/Group_3C9B2/Header/Game");
        Assert.Equal(new[] { "Crossword", "Fill the grid from the clues." }, new[] { Shown("GameDetail/Name"), Shown("GameDetail/Description") });
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelEarnsAchievementsAndShowsEachBeforeTheGameCanBeLeft()
    {
        TestWorld.Fresh();
        BoardScenes.BootToMenu();
        // The balance before play is kept so the reward can be checked as a difference.
        int credits = CoreFramework.GlobalDirector.Service<CoreFramework.BankService>().GetBalance(FrameworkOverlay.OverlayBankIdentifiers.k_currencyCredits);
        globals.selectedLevel = 0;
        globals.selectedLevelIndex = dataStore.Instance.GetPuzzleOrderFromIndex(0);
        globals.selectedDifficulty = 0;
        BoardScenes.Board b = BoardScenes.Play();
        // The secret word first (x5 early bonus: 25,000 at once), then the masked word, then the rest.
        List<WordData> words = new List<WordData>(globals.currentPuzzleData.GetWordData());
        // Comparing y to x sorts by descending integer value of the word type.
        words.Sort((x, y) => ((int)y.type).CompareTo((int)x.type));
        foreach (WordData word in words) BoardScenes.DragWord(b, word);

        Engine.RegisterScene("Menu_MapScreen", () => { });
        var shown = new List<string>();
        Func<popupAchievementScript[]> popups = () => b.Ceremonies.GetComponentsInChildren<popupAchievementScript>();
        // Each pass waits for either a popup or the board's canExitGameOver flag; the loop goes on
        // only while a popup is up, so it ends once the flag is set with no popup left.
        while (TestWorld.Until(() => popups().Length > 0 || (bool)TestWorld.Get(b.Main, "canExitGameOver"), 1200) && popups().Length > 0)
        {
            popupAchievementScript popup = Assert.Single(popups());
            shown.Add(popup.transform.Find("TILE/TEXTBOX/LARGE_TEXT").GetComponent<Text>().text);
            // Trying to leave while a popup shows must not work: gameOver stays active and the
            // scene does not change.
            b.Main.EndGameClicked();
            Assert.True(b.Main.gameOver.activeSelf);
            popup.ExitClicked();
            TestWorld.Frames(1);
        }
        // Nine popups in this order, each shown alone, which also fixes the order in which the
        // achievements are earned.
        Assert.Equal(new[] { "10,000 POINTS", "25,000 POINTS", "DOUBLE BONUS", "TRIPLE BONUS", "ON FIRE", "SECRET WORD", "QUICK EYE", "MASKED WORD", "50,000 POINTS" }, shown);

        // The framework's Score and TriggerBonus achievements of this game are unlocked, rewarded and saved.
        var unlocked = CoreFramework.GlobalDirector.Service<FrameworkOverlay.AchievementService>().GetAchievementModels().FindAll(m => m.m_unlocked).ConvertAll(m => m.m_achievementData.m_id);
        // Of the framework's achievements only these two ids end up unlocked; together they pay 40
        // credits, and the second is saved to the player's publisher data.
        Assert.Equal(new[] { "5E7A13", "5E7A14" }, unlocked);
        Assert.Equal(credits + 40, CoreFramework.GlobalDirector.Service<CoreFramework.BankService>().GetBalance(FrameworkOverlay.OverlayBankIdentifiers.k_currencyCredits));
        Assert.Contains("\"4\":{\"Repetitions\":1,\"Value\":5,\"Unlocked\":true}", PlayFabServer.Player.PublisherData["5E7A1"].Value);

        // With every popup closed and the flag set, EndGameClicked now leads to the map screen.
        b.Main.EndGameClicked();
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_MapScreen", 600));
        Assert.Empty(Engine.Exceptions);
    }
}
