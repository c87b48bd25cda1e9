/*
 * Drives the older menu screens and multiplayer popups on the stub engine. Each test starts from
 * TestWorld.Fresh, builds a screen through a LegacyScenes builder, an Engine.RegisterScene entry
 * or TestWorld.Make, then calls the scripts' handlers or fires pointer events, runs frames and
 * checks what the components hold and which scene is active. Scene changes are read only after a
 * frame, because LoadScene applies at the end of one. Popups are found by object name, and a
 * popup's closing is checked by comparing its kept reference with null after it has been
 * destroyed. Each test asserts that Engine.Exceptions stayed empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LegacyScreenTests
{

    [Fact]
    public void FriendsListShowsTheFriendsAndAChallengeGoesOnToTheSearch()
    {
        TestWorld.Fresh();
        Engine.RegisterScene("Menu_MultiplayerFriends", LegacyScenes.Friends);
        SceneManager.LoadScene("Menu_MultiplayerFriends");
        // Two frames: one for the load to apply at the frame's end and one more before the panel
        // is read.
        TestWorld.Frames(2);
        Transform panel = GameObject.Find("Canvas").transform.Find("FriendsPanel");
        Assert.False(panel.Find("FriendsPlaying").gameObject.activeSelf);
        // With no friends stored, the panel shows the no-friend button instead of the playing
        // header.
        Assert.True(panel.Find("NoFriendButton").gameObject.activeSelf);

        // Friends as the social login stores them; the screen opened again lays them out three to a row.
        string[] names = { "Ann", "Bob", "Cat", "Dan" };
        // Adds four friends with distinct ids; only the first gets a picture, which the challenge
        // popup must carry over unchanged.
        for (int i = 0; i < names.Length; i++) socialManager.Instance.AddFriendFromFacebook(names[i], "fb" + i, "pf" + i);
        Sprite annPic = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
        socialManager.Instance.friendsList.GetFriend(0).SetProfilePic(annPic);
        // The screen is loaded again so it is rebuilt from the friends list now filled.
        SceneManager.LoadScene("Menu_MultiplayerFriends");
        TestWorld.Frames(2);
        panel = GameObject.Find("Canvas").transform.Find("FriendsPanel");
        Assert.True(panel.Find("FriendsPlaying").gameObject.activeSelf);
        Assert.False(panel.Find("NoFriendButton").gameObject.activeSelf);
        // The panel keeps its two fixed children, and each friend's row follows them in list
        // order, from child 2 on.
        Assert.Equal(2 + names.Length, panel.childCount);
        for (int i = 0; i < names.Length; i++)
            Assert.Equal(names[i], panel.GetChild(2 + i).Find("FriendName/Text").GetComponent<Text>().text);
        // Three to a row, 350 apart across and 400 down: friend 1 is column 1 of row 0, at x 350;
        // friend 3 is column 0 of row 1, at y -400.
        Assert.Equal(new Vector3(350, 0, 0), panel.GetChild(3).localPosition);
        Assert.Equal(new Vector3(0, -400, 0), panel.GetChild(5).localPosition);

        panel.GetChild(2).GetComponent<Menu_MultiplayerFriendsButton>().ChallengePlayer();
        GameObject challenge = GameObject.Find("Popup_ChallengeFriend");
        Assert.Equal("Ann", challenge.transform.Find("NameText").GetComponent<Text>().text);
        Assert.Same(annPic, challenge.transform.Find("ProfilePic").GetComponent<Image>().sprite);
        // OK on the challenge must go on to the search popup.
        challenge.GetComponent<popupChallengeFriend>().OKClicked();
        Assert.NotNull(GameObject.Find("Popup_ListStart"));

        // Exit from the friends screen leads to Menu_MultiplayerOnline.
        GameObject.Find("Canvas").GetComponent<Menu_MultiplayerFriendsScript>().ExitClicked();
        TestWorld.Frames(1);
        Assert.Equal("Menu_MultiplayerOnline", Engine.ActiveScene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ActiveGameOpensTheSearchWhoseJoinResultsShowAfterTheDelay()
    {
        TestWorld.Fresh();
        // Make builds a bare object with the row script, enough for ContinueGame to open the
        // search popup.
        var row = TestWorld.Make<mpActiveGameButton>("ActiveGameButton");
        row.ContinueGame();
        GameObject search = GameObject.Find("Popup_ListStart");
        var s = search.GetComponent<popupSearchingGame>();
        TestWorld.Frames(1);
        // One frame in, the popup shows the searching box and hides the no-opponent one.
        Assert.True(s.searchingOpponentBox.activeSelf);
        Assert.False(s.noOpponentBox.activeSelf);
        // An error that comes before the five seconds is held until they have run out.
        s.JoinCallback(2);
        // After 240 frames the popup is still up, though the error came at once, and it must close
        // within 70 more; it is then replaced by a notification reading "Error joining room".
        TestWorld.Frames(240);
        Assert.True(search != null);
        Assert.True(TestWorld.Until(() => search == null, 70));
        Assert.Equal("Error joining room", StoreScenes.Popup("Popup_Notification"));
        // The notification is removed so the next checks find only the ones they raise.
        Object.Destroy(GameObject.Find("Popup_Notification"));

        // No opponent: the boxes swap and Quit closes the popup.
        row.ContinueGame();
        search = GameObject.Find("Popup_ListStart");
        s = search.GetComponent<popupSearchingGame>();
        // Here the wait has already run out before the callback, so the boxes swap within the call
        // itself, with no frame run in between.
        TestWorld.Frames(310);
        s.JoinCallback(0);
        Assert.False(s.searchingOpponentBox.activeSelf);
        Assert.True(s.noOpponentBox.activeSelf);
        s.QuitBUtton();
        TestWorld.Frames(1);
        Assert.True(search == null);

        // A match: the match-found popup, which OK closes.
        row.ContinueGame();
        search = GameObject.Find("Popup_ListStart");
        TestWorld.Frames(310);
        // A match closes the search popup and opens the match-found popup.
        search.GetComponent<popupSearchingGame>().JoinCallback(1);
        TestWorld.Frames(1);
        Assert.True(search == null);
        GameObject found = GameObject.Find("Popup_MatchFound");
        found.GetComponent<popupMatchFound>().OKClicked();
        TestWorld.Frames(1);
        Assert.True(found == null);

        // No connection is told at once.
        row.ContinueGame();
        search = GameObject.Find("Popup_ListStart");
        TestWorld.Frames(1);
        // Code 3 needs just one frame to close the search and raise the no-connection notice,
        // without the wait that code 2 gets.
        search.GetComponent<popupSearchingGame>().JoinCallback(3);
        TestWorld.Frames(1);
        Assert.True(search == null);
        Assert.StartsWith("YOU DO NOT APPEAR TO HAVE A WORKING INTERNET CONNECTION", StoreScenes.Popup("Popup_Notification"));

        // Deleting the row leaves for Menu_Multiplayer.
        row.Delete();
        TestWorld.Frames(1);
        Assert.Equal("Menu_Multiplayer", Engine.ActiveScene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WinAndMatchResultPopupsShowTheOpponentAndOkGoesToTheMainMenu()
    {
        TestWorld.Fresh();
        Sprite pic = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
        popup_WinGame win = LegacyScenes.WinGame();
        win.Setup(pic, "Bob");
        Assert.Equal("Bob", win.nameText.text);
        Assert.Same(pic, win.profilePic.sprite);
        // OK plays the outro and leaves when it ends; a second OK does not start it again.
        Animator.SetClipLength("MP_New_Winner_Outro", 2f);
        win.OKClicked();
        TestWorld.Frames(60);
        // A second OK 60 frames in must not start the outro again: the popup is still up 110
        // frames after the first OK and must close within 20 more, which a restart at frame 60
        // would push further out.
        win.OKClicked();
        TestWorld.Frames(50);
        Assert.True(win != null);
        Assert.True(TestWorld.Until(() => win == null, 20));
        TestWorld.Frames(1);
        Assert.Equal("Menu_Main_Layout", Engine.ActiveScene);

        // The result popup is tested with the gameboard as the active scene, and its OK must still
        // lead to the main menu.
        SceneManager.LoadScene("Gameboard_2d_Layout");
        TestWorld.Frames(1);
        popupMPMatchResult result = LegacyScenes.MatchResult();
        result.profilePic.sprite = pic;
        // Setup is given no picture; the sprite set just before must stay, so a null picture keeps
        // the one already shown.
        result.Setup(null, "Ann");
        result.SetLoseText("YOU LOST");
        Assert.Equal("Ann", result.nameText.text);
        Assert.Same(pic, result.profilePic.sprite);
        Assert.Equal("YOU LOST", result.lostText.text);
        result.OKClicked();
        TestWorld.Frames(1);
        Assert.Equal("Menu_Main_Layout", Engine.ActiveScene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ColourSwatchesTintThePlayerAndTheExitLeadsToRandomGames()
    {
        TestWorld.Fresh();
        Engine.RegisterScene("Menu_MultiplayerSetup", LegacyScenes.ColourPicker);
        Engine.RegisterScene("Menu_Multiplayer", () => TestWorld.Make<Menu_MultiplayerTypeScript>("Canvas"));
        SceneManager.LoadScene("Menu_MultiplayerSetup");
        TestWorld.Frames(2);
        Text label = GameObject.Find("Canvas").transform.Find("PlayerNameText").GetComponent<Text>();
        Assert.Equal("Player 1", label.text);
        // The label starts as Player 1 in the first team colour.
        Assert.Equal(colourScheme.mp_team_colours[0], label.color);

        // Pressing swatch 3 tints the label and that swatch with team colour 3, while swatch 0 is
        // faded to an alpha of 0.1.
        Engine.FireEvent(GameObject.Find("PlayerColourButton_03"), EventTriggerType.PointerDown, Vector2.zero);
        Assert.Equal(colourScheme.mp_team_colours[3], label.color);
        Assert.Equal(colourScheme.mp_team_colours[3], GameObject.Find("PlayerColourButton_03").GetComponent<Image>().color);
        Assert.Equal(0.1f, GameObject.Find("PlayerColourButton_00").GetComponent<Image>().color.a);

        // The exit goes to Menu_Multiplayer, registered to build the type script on Canvas, whose
        // random choice then leads to Menu_JoinRandomGame.
        Engine.FireEvent(GameObject.Find("ExitButton"), EventTriggerType.PointerDown, Vector2.zero);
        TestWorld.Frames(1);
        Assert.Equal("Menu_Multiplayer", Engine.ActiveScene);
        GameObject.Find("Canvas").GetComponent<Menu_MultiplayerTypeScript>().SelectRandom();
        TestWorld.Frames(1);
        Assert.Equal("Menu_JoinRandomGame", Engine.ActiveScene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SettingsHubLeadsToDisplayNameAndThroughLoginSettingsToUsername()
    {
        TestWorld.Fresh();
        Engine.RegisterScene("Menu_Settings", () => TestWorld.Make<Menu_SettingsScript>("Canvas"));
        // The username button is created ahead of the login script, so the button is there when
        // that script starts; its press reaching Menu_UsernamePassword shows the script wired the
        // listener itself.
        Engine.RegisterScene("Menu_LoginSettings", () =>
        {
            new GameObject("UsernameButton").AddComponent<Button>();
            TestWorld.Make<Menu_LoginSettingsScript>("Canvas");
        });
        SceneManager.LoadScene("Menu_Settings");
        TestWorld.Frames(1);
        GameObject.Find("Canvas").GetComponent<Menu_SettingsScript>().SelectDisplayName();
        TestWorld.Frames(1);
        // Menu_DisplayName has no registered builder; only the active scene name is checked.
        Assert.Equal("Menu_DisplayName", Engine.ActiveScene);

        SceneManager.LoadScene("Menu_Settings");
        TestWorld.Frames(1);
        GameObject.Find("Canvas").GetComponent<Menu_SettingsScript>().SetLoginSettings();
        TestWorld.Frames(2);
        Assert.Equal("Menu_LoginSettings", Engine.ActiveScene);
        GameObject.Find("UsernameButton").GetComponent<Button>().onClick.Invoke();
        TestWorld.Frames(1);
        Assert.Equal("Menu_UsernamePassword", Engine.ActiveScene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ProfileTokensShowAWinAnimatedAndALossAtOnce()
    {
        TestWorld.Fresh();
        var go = new GameObject("PlayerProfile");
        // The profile is built inactive so its counters are in place before its scripts wake.
        go.SetActive(false);
        var profile = go.AddComponent<Menu_PlayerProfile>();
        profile.counters = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject counter = new GameObject("Counter_" + i);
            counter.transform.SetParent(go.transform, false);
            counter.AddComponent<Animator>();
            new GameObject("Loss").transform.SetParent(counter.transform, false);
            // Each counter and its Loss child start inactive, so each AddToken call has to switch
            // on what it shows.
            counter.transform.Find("Loss").gameObject.SetActive(false);
            counter.SetActive(false);
            profile.counters[i] = counter;
        }
        go.SetActive(true);
        TestWorld.Frames(1);

        profile.AddToken();
        // AddToken() and AddToken(true, false) fill the first two counters in order: the first
        // shows a win with the appear animation, the second its Loss mark with no animation, and
        // the third stays hidden.
        profile.AddToken(true, false);
        TestWorld.Frames(1);
        Assert.True(profile.counters[0].activeSelf);
        Assert.False(profile.counters[0].transform.Find("Loss").gameObject.activeSelf);
        Assert.True(profile.counters[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CounterAnimation_Idle_Appear"));
        Assert.True(profile.counters[1].activeSelf);
        Assert.True(profile.counters[1].transform.Find("Loss").gameObject.activeSelf);
        Assert.False(profile.counters[1].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CounterAnimation_Idle_Appear"));
        Assert.False(profile.counters[2].activeSelf);
        // Only the first token counts as a round won.
        Assert.Equal(1, profile.GetRoundsWon());
        Assert.Empty(Engine.Exceptions);
    }
}
