/*
 * Exercises the profile, display-name, username, options and account-clash screens against the
 * fake PlayFab backend, the Facebook test account and PlayerPrefs. Open registers a scene builder,
 * loads the scene, runs two frames and returns the named component. Save fills a form and reads
 * the message shown in the same frame, while Answered runs two frames to read the reply after the
 * backend answers. Tests check both the server side (PlayFabServer.Player, State.Accounts,
 * SharedGroups) and the local keys, and several wait for the game to restart through Startup back
 * to the main menu.
 */
using System;
using System.Collections.Generic;
using Facebook;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ProfileTests
{
    /// <summary>
    /// The builder is registered again on every call, so reopening a screen builds a new copy. The
    /// component is then looked up by the same name as the scene.
    /// </summary>
    static T Open<T>(string scene, Action build) where T : Component
    {
        Engine.RegisterScene(scene, build);
        SceneManager.LoadScene(scene);
        TestWorld.Frames(2);
        return ProfileScenes.Find<T>(scene);
    }

    // Fills the form's inputs in the order given and presses Save; returns the message shown at once.
    static string Save(string[] inputs, params string[] values)
    {
        // Pairs inputs and values by index. Fewer values than inputs throws; extra values are
        // ignored.
        for (int i = 0; i < inputs.Length; i++) ProfileScenes.Find<InputField>(inputs[i]).text = values[i];
        // The message is read in the same frame as the click. It therefore holds either a local
        // validation error or "Saving..." while the backend call is still out.
        ProfileScenes.Find<Button>("SaveButton").onClick.Invoke();
        return Message();
    }

    static string Message() { return ProfileScenes.Find<Text>("ResultMessage").text; }

    /// <summary>
    /// Two frames give the backend call time to finish and the screen time to replace "Saving...".
    /// </summary>
    static string Answered() { TestWorld.Frames(2); return Message(); }

    /// <summary>
    /// Creates a backend account linked to the given Facebook id and returns it, so a test can add
    /// data to it.
    /// </summary>
    static PlayFabAccount Account(string id, string facebookId)
    {
        var account = new PlayFabAccount { PlayFabId = id, Created = DateTime.UtcNow, FacebookName = id };
        account.Links["Facebook"] = facebookId;
        PlayFabServer.State.Accounts[id] = account;
        return account;
    }

    /// <summary>
    /// The second wait runs only after Startup has been reached, so both steps of a restart must
    /// happen in order within Until's default limit.
    /// </summary>
    static bool Restarted()
    {
        return TestWorld.Until(() => Engine.ActiveScene == "Startup") && TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout");
    }

    [Fact]
    public void ProfileShowsNameAndPictureStoresThemAndLeaves()
    {
        TestWorld.Fresh();
        PlayerPrefs.SetString("Playfab_DisplayName", "Ann");
        // The stored picture number is shown as is: 2 gives Picture_02.
        PlayerPrefs.SetInt("Player_ProfilePic", 2);
        ProfileScenes.LogIn();
        var profile = Open<Menu_ProfileScript>("Menu_ProfileSetup", ProfileScenes.Profile);
        Assert.Equal("Ann", profile.DisplayNameInput.text);
        Assert.Equal("Picture_02", profile.playerProfilePic.sprite.texture.name);

        // SetProfilePic takes a zero-based index and stores it one higher. For example, 4 is saved
        // as 5 and shows Picture_05.
        profile.SetProfilePic(4);
        Assert.Equal(5, PlayerPrefs.GetInt("Player_ProfilePic"));
        Assert.Equal("Picture_05", profile.playerProfilePic.sprite.texture.name);

        // An empty name raises a notification popup and saves nothing; Exit then returns to the
        // main menu on the next frame.
        profile.DisplayNameInput.text = "";
        profile.SaveDisplayName();
        Assert.Equal("You must enter a name", StoreScenes.Popup("Popup_Notification"));
        profile.ExitClicked();
        TestWorld.Frames(1);
        Assert.Equal("Menu_Main_Layout", Engine.ActiveScene);

        profile = Open<Menu_ProfileScript>("Menu_ProfileSetup", ProfileScenes.Profile);
        profile.DisplayNameInput.text = "Bob";
        // A valid name is saved to the backend and to PlayerPrefs, and the screen moves on to the
        // online multiplayer menu.
        profile.SaveDisplayName();
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_MultiplayerOnline"));
        Assert.Equal("Bob", PlayFabServer.Player.DisplayName);
        Assert.Equal("Bob", PlayerPrefs.GetString("Playfab_DisplayName"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DisplayNameScreenChecksTheNameThenSavesIt()
    {
        TestWorld.Fresh();
        PlayerPrefs.SetString("Playfab_DisplayName", "Ann");
        ProfileScenes.LogIn();
        // Another account already holds "Taken", so that name passes the local checks and fails
        // only on the server.
        PlayFabServer.State.Accounts["OTHER"] = new PlayFabAccount { PlayFabId = "OTHER", DisplayName = "Taken" };
        string[] form = { "DisplayNameInput" };
        ProfileScenes.Form<Menu_DisplayNameScript>(form);
        TestWorld.Frames(1);
        Assert.Equal("Ann", ProfileScenes.Find<InputField>("DisplayNameInput").text);

        // Rules are checked one at a time: a two-letter name fails the three-character minimum,
        // and the current name is refused before any call to the server.
        Assert.Equal("Display Name must be at least 3 characters long.", Save(form, "ab"));
        Assert.Equal("This is already your display name.", Save(form, "Ann"));
        Assert.Equal("Saving...", Save(form, "Taken"));
        // The server's refusal of a name that is already taken comes back as the generic error
        // text.
        Assert.Equal("An error has occurred, please try again later.", Answered());
        Assert.Equal("Saving...", Save(form, "Bob"));
        Assert.Equal("Display name saved.", Answered());
        Assert.Equal("Bob", PlayFabServer.Player.DisplayName);
        Assert.Equal("Bob", PlayerPrefs.GetString("Playfab_DisplayName"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UsernameScreenChecksEachFieldThenAddsTheLogin()
    {
        TestWorld.Fresh();
        ProfileScenes.LogIn();
        PlayFabServer.State.Accounts["OTHER"] = new PlayFabAccount { PlayFabId = "OTHER", Username = "taken" };
        string[] form = { "UsernameInput", "PasswordInput", "PasswordInput2", "EmailInput" };
        ProfileScenes.Form<Menu_UsernamePasswordScript>(form);
        TestWorld.Frames(1);

        Assert.Equal("Username must be at least 3 characters long.", Save(form, "an", "secret1", "secret1", "ann@mail.example"));
        Assert.Equal("Password must be at least 6 characters long.", Save(form, "ann", "short", "short", "ann@mail.example"));
        Assert.Equal("Passwords don't match!", Save(form, "ann", "secret1", "secret2", "ann@mail.example"));
        Assert.Equal("You must enter a valid e-mail address.", Save(form, "ann", "secret1", "secret1", "a@b.c"));
        Assert.Equal("Saving...", Save(form, "taken", "secret1", "secret1", "ann@mail.example"));
        Assert.Equal("Username not available", Answered());
        Assert.Equal("Saving...", Save(form, "ann", "secret1", "secret1", "ann@mail.example"));
        Assert.Equal("Username and password saved.", Answered());
        // Success stores the username, password and e-mail on the backend player.
        Assert.Equal(new[] { "ann", "secret1", "ann@mail.example" }, new[] { PlayFabServer.Player.Username, PlayFabServer.Player.Password, PlayFabServer.Player.Email });
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FacebookLinkIsCancelledUnlessAnAccountIsGivenThenLinksAndUnlinks()
    {
        TestWorld.Fresh();
        ProfileScenes.LogIn();
        int built = 0;
        // The builder counts builds, and each LoginFacebook that ends returns to a newly built
        // options scene. With no test account set, the login is cancelled and nothing is linked.
        Open<Menu_OptionsScript>("Menu_Options", () => { built++; ProfileScenes.Options(); }).LoginFacebook();
        Assert.True(TestWorld.Until(() => built == 2));
        Assert.False(PlayFabServer.Player.Links.ContainsKey("Facebook"));
        Assert.False(playfabManager.Instance.IsFacebookLogin());

        // An account already linked to another Facebook id is refused and the options come back.
        PlayFabServer.Player.Links["Facebook"] = "fb0";
        // The player is already linked to "fb0", so signing in as "fb1" must leave that link
        // unchanged.
        FB.SetTestAccount("fb1", "token1", "Ann Lee");
        ProfileScenes.Find<Menu_OptionsScript>("Menu_Options").LoginFacebook();
        Assert.True(TestWorld.Until(() => built == 3));
        Assert.Equal("fb0", PlayFabServer.Player.Links["Facebook"]);
        PlayFabServer.Player.Links.Remove("Facebook");

        Account("FRIEND", "fb2");
        PlayFabServer.Player.Friends.Add("FRIEND");
        // Once the link is cleared, the login succeeds: it links "fb1", stores the id, sets login
        // type 2 and counts one friend.
        ProfileScenes.Find<Menu_OptionsScript>("Menu_Options").LoginFacebook();
        Assert.True(TestWorld.Until(() => built == 4));
        Assert.Equal("fb1", PlayFabServer.Player.Links["Facebook"]);
        Assert.Equal("fb1", PlayerPrefs.GetString("FacebookID"));
        Assert.Equal(2, PlayerPrefs.GetInt("playfab_login_type"));
        Assert.Equal(1, PlayerPrefs.GetInt("socialData_NumFriends"));
        // The profile shows the Facebook name, and again after a restart.
        Assert.Equal("Ann Lee", Open<Menu_ProfileScript>("Menu_ProfileSetup", ProfileScenes.Profile).BlockedText.text);
        // Restarting keeps the Facebook name, so it must come from stored data and not from the
        // earlier session.
        TestWorld.Restart();
        ProfileScenes.LogIn();
        Assert.Equal("Ann Lee", Open<Menu_ProfileScript>("Menu_ProfileSetup", ProfileScenes.Profile).BlockedText.text);
        Open<Menu_OptionsScript>("Menu_Options", ProfileScenes.Options);

        // Builds the shared-group key for active multiplayer games from the player id, the title
        // id and a fixed suffix. An empty group is added so DeleteMPGames has something to remove.
        string group = PlayFabServer.Player.PlayFabId + "_" + PlayFabSettings.TitleId + "_active_mp_games_v2";
        PlayFabServer.State.SharedGroups[group] = new Dictionary<string, SharedGroupDataRecord>();
        TestWorld.Frames(2);
        // DeleteMPGames unlinks Facebook, removes the group, clears the Facebook id and friend
        // count, sets login type 1 and restarts through Startup, whose name is compared ignoring
        // case.
        ProfileScenes.Find<Menu_OptionsScript>("Menu_Options").DeleteMPGames();
        Assert.True(TestWorld.Until(() => Engine.ActiveScene.Equals("Startup", StringComparison.OrdinalIgnoreCase)));
        Assert.False(PlayFabServer.Player.Links.ContainsKey("Facebook"));
        Assert.False(PlayFabServer.State.SharedGroups.ContainsKey(group));
        Assert.False(PlayerPrefs.HasKey("FacebookID"));
        Assert.False(PlayerPrefs.HasKey("socialData_NumFriends"));
        Assert.Equal(1, PlayerPrefs.GetInt("playfab_login_type"));
        Assert.Empty(Engine.Exceptions);
    }

    [Theory, InlineData(true), InlineData(false)]
    public void FacebookIdOfAnotherAccountShowsItsLevelThenKeepsOrDeletes(bool keep)
    {
        TestWorld.Fresh();
        ProfileScenes.LogIn();
        string me = PlayFabServer.Player.PlayFabId;
        // A second account already owns "fb1" and has public level data, so the login offers a
        // choice instead of linking straight away.
        PlayFabAccount other = Account("OTHER", "fb1");
        other.Data["LevelMapData"] = new UserDataRecord { Value = "1,2330", Permission = UserDataPermission.Public };
        FB.SetTestAccount("fb1", "token1", "Ann Lee");
        Open<Menu_OptionsScript>("Menu_Options", ProfileScenes.Options).LoginFacebook();
        Assert.True(TestWorld.Until(() => GameObject.Find("Popup_FacebookAccount") != null));
        var select = ProfileScenes.Find<Popup_FacebookAccountSelect>("Popup_FacebookAccount");
        // The popup's text names the levels of both accounts.
        Assert.Contains("(on level 1)", select.deleteText.text);
        Assert.Contains("(level 3)", select.deleteText.text);

        if (keep)
        {
            // Keep moves the Facebook link from the other account to this one and returns to the
            // main menu.
            select.Keep();
            Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout"));
            Assert.Equal("fb1", PlayFabServer.State.Accounts[me].Links["Facebook"]);
            Assert.False(other.Links.ContainsKey("Facebook"));
        }
        else
        {
            // Delete stores the Facebook id and token, sets relink_account and clears local level
            // data. After the restart reaches the main menu, relink_account is removed again.
            select.Delete();
            Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Startup"));
            Assert.Equal(new[] { "fb1", "token1" }, new[] { PlayerPrefs.GetString("FacebookID"), PlayerPrefs.GetString("FacebookToken") });
            Assert.Equal(1, PlayerPrefs.GetInt("relink_account"));
            Assert.False(PlayerPrefs.HasKey("SD_LevelData"));
            Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout"));
            Assert.False(PlayerPrefs.HasKey("relink_account"));
        }
        // Both choices end as a Facebook login (type 2).
        Assert.Equal(2, PlayerPrefs.GetInt("playfab_login_type"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OptionsSwitchAudioOpenSupportAndTermsAndResetAfterTwoYes()
    {
        TestWorld.Fresh();
        ProfileScenes.LogIn();
        var options = Open<Menu_OptionsScript>("Menu_Options", ProfileScenes.Options);
        // The label names the action the button would take, so "AUDIO OFF" is shown while audio is
        // on.
        GameObject button = GameObject.Find("MenuButton_00");
        Text label = button.transform.Find("Text").GetComponent<Text>();
        Assert.Equal("AUDIO OFF", label.text);
        // Turning audio off pauses the AudioListener, clears audioEnabled and writes 0 at index 1
        // of the saved settings array.
        Engine.FireEvent(button, EventTriggerType.PointerDown, Vector2.zero);
        Assert.True(TestWorld.Until(() => label.text == "AUDIO ON"));
        Assert.True(AudioListener.pause);
        Assert.False(AudioManager.Instance.audioEnabled);
        Assert.Equal(0, PlayerPrefsX.GetIntArray("SD_SettingsData")[1]);
        Engine.FireEvent(button, EventTriggerType.PointerDown, Vector2.zero);
        Assert.True(TestWorld.Until(() => label.text == "AUDIO OFF"));
        Assert.True(AudioManager.Instance.audioEnabled);

        // OpenedUrls keeps call order: index 0 is the support mail link, whose encoded subject
        // carries the player's backend id, and index 1 is the terms page.
        options.Support();
        options.TOS();
        Assert.StartsWith("mailto:gamesupport@publisher.example?subject=", Engine.OpenedUrls[0]);
        Assert.Contains("UserID%3A%20" + PlayFabServer.Player.PlayFabId, Engine.OpenedUrls[0]);
        Assert.Equal("https://www.publisher.example/gamespublishingEULA", Engine.OpenedUrls[1]);

        // The current level is saved at index 2 of the level data array, so the reset can be
        // checked there.
        saveDataManager.Instance.LevelMapData.currentLevel = 4;
        saveDataManager.Instance.LevelMapData.Save();
        options.ResetGame();
        Assert.Equal("Are you sure you want to delete your save data?", StoreScenes.Popup("Popup_Question"));
        ProfileScenes.Answer("Popup_Question", true);
        // After the first yes a second question follows, and the saved level is still 4.
        Assert.Equal("Are you really sure you want to delete your save data?", StoreScenes.Popup("Popup_Question"));
        Assert.Equal(4, PlayerPrefsX.GetIntArray("SD_LevelData")[2]);
        ProfileScenes.Answer("Popup_Question", true);
        // The second yes wipes the data, so level index 2 reads 0, and restarts from the splash
        // screen.
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Splash_Logo_Screen"));
        Assert.Equal(0, PlayerPrefsX.GetIntArray("SD_LevelData")[2]);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClashPopupsWipeOrRelinkAndRestart()
    {
        TestWorld.Fresh();
        ProfileScenes.LogIn();
        string me = PlayFabServer.Player.PlayFabId;

        // Continue on the device clash sets relink_account and starts relinking through Startup.
        popupManager.Instance.PopupDeviceClash().GetComponent<popup_DeviceClashScript>().Continue();
        Assert.Equal(1, PlayerPrefs.GetInt("relink_account"));
        // The relink fails for lack of connection; the player is asked, and a retry relinks.
        Assert.True(TestWorld.Until(() => StartupTests.LoadingText() == "RELINKING ACCOUNT"));
        // The backend is unreachable while relinking, so the question popup appears. It is made
        // reachable again before the answer so the next attempt can succeed.
        PlayFabServer.Unreachable = true;
        Assert.True(TestWorld.Until(() => GameObject.Find("Popup_Question") != null));
        PlayFabServer.Unreachable = false;
        ProfileScenes.Answer("Popup_Question", false);
        // The relink ends in a full restart, after which the flag is cleared.
        Assert.True(Restarted());
        Assert.False(PlayerPrefs.HasKey("relink_account"));

        PlayerPrefs.SetString("FacebookID", "fb1");
        // Delete clears the stored Facebook id, resets the login type to 1 and restarts.
        popupManager.Instance.PopupDeviceClash().GetComponent<popup_DeviceClashScript>().Delete();
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Startup"));
        Assert.False(PlayerPrefs.HasKey("FacebookID"));
        Assert.Equal(1, PlayerPrefs.GetInt("playfab_login_type"));
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout"));

        // Keep on the account clash sets relink_account and removes the login type before
        // restarting.
        TestWorld.Make<Popup_AccountClashScript>("Popup_AccountClash").Keep();
        Assert.Equal(1, PlayerPrefs.GetInt("relink_account"));
        Assert.False(PlayerPrefs.HasKey("playfab_login_type"));
        Assert.True(Restarted());
        Assert.False(PlayerPrefs.HasKey("relink_account"));

        PlayerPrefs.SetString("FacebookID", "fb1");
        PlayerPrefs.SetInt("playfab_login_type", 2);
        // Logout clears the Facebook id, sets login type 1 and keeps the same backend player.
        TestWorld.Make<Popup_AccountClashScript>("Popup_AccountClash").Logout();
        Assert.True(Restarted());
        Assert.False(PlayerPrefs.HasKey("FacebookID"));
        Assert.Equal(1, PlayerPrefs.GetInt("playfab_login_type"));
        Assert.Equal(me, PlayFabServer.Player.PlayFabId);
        Assert.Empty(Engine.Exceptions);
    }
}
