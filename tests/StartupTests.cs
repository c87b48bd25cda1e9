/*
 * Runs the game's start-up from the splash scene against a simulated PlayFab server and checks the
 * loading steps, the PlayerPrefs markers and the server records they leave. Start registers the
 * start scenes, loads the splash and steps frames until the main menu or the daily reward scene is
 * active or a notification popup appears, recording the loading messages it sees. Where a test
 * changes server data, PlayFabServer.Save is called before TestWorld.Restart so that the next
 * start sees the change. The tests cover a first and a second start, the relink and migration done
 * by the directors, a lost connection at two points and a new day.
 */
using System.Collections.Generic;
using CoreFramework;
using FrameworkOverlay;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using WordBling;
using Xunit;

public class StartupTests
{
    /// <summary>Starts the game at its first scene and runs until a menu loads or a popup asks; returns the loading texts shown.</summary>
    static List<string> Start()
    {
        var texts = new List<string>();
        StartScenes.Register();
        SceneManager.LoadScene("Splash_Logo_Screen");
        TestWorld.Until(() =>
        {
            string text = LoadingText();
            // A message is added only when it differs from the last one recorded, so a text that
            // stays up for many frames counts once; the same text can still appear again if
            // another text came between.
            if (text != null && (texts.Count == 0 || texts[texts.Count - 1] != text)) texts.Add(text);
            // A notification popup also ends the wait, so failure paths return here and do not
            // hang.
            return Engine.ActiveScene == "Menu_Main_Layout" || Engine.ActiveScene == "Menu_DailyReward" || GameObject.Find("Popup_Notification") != null;
        });
        return texts;
    }

    internal static string LoadingText()
    {
        GameObject loading = GameObject.Find("Popup_Loading");
        // Null when no loading popup is open.
        return loading == null ? null : loading.transform.Find("MessageText").GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void FirstStartRunsTheLoginQueueAndASecondStartSkipsTheGameData()
    {
        TestWorld.Fresh();
        List<string> first = Start();
        // A first start shows these six messages in this order.
        Assert.Equal(new[] { "CONNECTING", "GETTING GAME DATA", "GETTING GAME STORE", "GETTING GAME DETAILS", "VALIDATING DATA", "GETTING MATCH DATA" }, first);
        Assert.Equal("Menu_Main_Layout", Engine.ActiveScene);
        Assert.Equal(1, PlayerPrefs.GetInt("savedata_synced_server"));
        // The server holds exactly one account, and the manager's PlayFabId is that account's id.
        Assert.Single(PlayFabServer.State.Accounts);
        Assert.Equal(PlayFabServer.Player.PlayFabId, playfabManager.Instance.PlayFabId);

        // The match data read at the start is kept for the game.
        PlayFabServer.State.SharedGroups[PlayFabServer.Player.PlayFabId + "_" + PlayFabSettings.TitleId + "_active_mp_games_v2"] =
            new Dictionary<string, PlayFab.ClientModels.SharedGroupDataRecord> { { "room", new PlayFab.ClientModels.SharedGroupDataRecord() } };
        // Saved before the restart so that the second start reads the changed server.
        PlayFabServer.Save();
        TestWorld.Restart();
        List<string> second = Start();
        Assert.DoesNotContain("GETTING GAME DATA", second);
        // The match data holds exactly the "room" key that was written to the server.
        Assert.Equal(new[] { "room" }, playfabManager.Instance.m_MultiplayerData.Keys);
        Assert.Equal("Menu_Main_Layout", Engine.ActiveScene);
        // Still one account, so the second start reused the first one instead of creating another.
        Assert.Single(PlayFabServer.State.Accounts);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StartupDirectorRelinksAndMigratesOnlyOnceForTheAccount()
    {
        TestWorld.Fresh();
        int connected = 0;
        // The directors are built directly instead of through scenes, and the callback counts
        // connections.
        new GameObject("GlobalDirector").AddComponent<WordblingGlobalDirector>();
        new GameObject("Director").AddComponent<WordblingStartupLocalDirector>().CallWhenConnected(() => connected++);
        Assert.True(TestWorld.Until(() => connected > 0));
        // The relink found no account for this device and is not tried again; the migration wrote the framework's data.
        Assert.True(PlayerPrefs.HasKey("Relinked_v02"));
        Assert.True(PlayerPrefs.HasKey("Migrated"));
        // The framework's data is stored on the server under the game's id.
        string gameID = GameSettings.Instance().m_gameID;
        Assert.True(PlayFabServer.Player.PublisherData.ContainsKey(gameID));

        // The first device's achievements change on the server; a second device (empty PlayerPrefs) finds the server's
        // migration marker and keeps them.
        PlayFabServer.Player.PublisherData[gameID].Value = "{}";
        PlayFabServer.Save();
        TestWorld.Restart();
        PlayerPrefs.DeleteAll();
        connected = 0;
        new GameObject("GlobalDirector").AddComponent<WordblingGlobalDirector>();
        new GameObject("Director").AddComponent<WordblingStartupLocalDirector>().CallWhenConnected(() => connected++);
        Assert.True(TestWorld.Until(() => connected > 0));
        // 30 more frames show that the connected callback ran only once.
        TestWorld.Frames(30);
        Assert.Equal(1, connected);
        // The server value is unchanged, so the second device did not migrate again.
        Assert.Equal("{}", PlayFabServer.Player.PublisherData[gameID].Value);
        Assert.True(PlayerPrefs.HasKey("Migrated"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALostConnectionShowsTheNoConnectionPopupAndRetryGoesOn()
    {
        TestWorld.Fresh();
        Start();
        TestWorld.Restart();
        // The sync and migration markers are removed so that this start must read the migration
        // marker and fetch the game data again.
        PlayerPrefs.DeleteKey("savedata_synced_server");
        PlayerPrefs.DeleteKey("Migrated");
        StartScenes.Register();
        SceneManager.LoadScene("Splash_Logo_Screen");
        // Connected; the backend goes away while the migration marker is read, before the game data is asked for.
        TestWorld.Until(() => GlobalDirector.Service<ConnectionService>() != null && GlobalDirector.Service<ConnectionService>().m_isOnline);
        PlayFabServer.Unreachable = true;
        Assert.True(TestWorld.Until(() => GameObject.Find("Popup_Notification") != null));
        Assert.Equal("GETTING GAME DATA", LoadingText());
        GameObject popup = GameObject.Find("Popup_Notification");
        Assert.Equal("YOU DO NOT APPEAR TO HAVE A WORKING INTERNET CONNECTION, THIS IS REQUIRED THE FIRST TIME YOU LOG IN.", popup.transform.Find("QuestionText").GetComponent<UnityEngine.UI.Text>().text);

        PlayFabServer.Unreachable = false;
        // OK retries with the server reachable again and continues to the main menu.
        popup.GetComponent<popupQuestionScript>().onOKClick();
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout"));
        Assert.Equal(1, PlayerPrefs.GetInt("savedata_synced_server"));

        // A player already logged in loses the connection at the match data and is offered offline play.
        TestWorld.Restart();
        StartScenes.Register();
        SceneManager.LoadScene("Splash_Logo_Screen");
        // The server drops once "VALIDATING DATA" shows, so the next step, the match data, is the
        // one that fails.
        TestWorld.Until(() => LoadingText() == "VALIDATING DATA");
        PlayFabServer.Unreachable = true;
        Assert.True(TestWorld.Until(() => GameObject.Find("Popup_Question") != null));
        Assert.Equal("GETTING MATCH DATA", LoadingText());
        var question = GameObject.Find("Popup_Question").GetComponent<popupQuestionScript>();
        Assert.Equal("YOU DO NOT APPEAR TO HAVE A WORKING INTERNET CONNECTION, DO YOU WISH TO CONTINUE IN OFFLINE MODE?", question.transform.Find("QuestionText").GetComponent<UnityEngine.UI.Text>().text);
        // An already logged-in player gets a yes/no choice instead of the first-login
        // notification.
        Assert.Equal(new[] { "YES", "NO" }, new[] { question.yesText.text, question.noText.text });
        question.onYesClick();
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ANewDayGoesToTheDailyRewardWhichAwardsItAndLeavesToTheMenu()
    {
        TestWorld.Fresh();
        Start();
        // The last check was two days ago.
        int[] time = PlayerPrefsX.GetIntArray(timeData.DATA_KEY);
        // Moves index 3 of the stored time array back by 2 × 86400 = 172800 seconds.
        time[3] -= 2 * 86400;
        PlayerPrefsX.SetIntArray(timeData.DATA_KEY, time);
        TestWorld.Restart();
        // Gives the daily reward scene a builder, so Start can stop on it.
        Engine.RegisterScene("Menu_DailyReward", () => new GameObject("DailyReward").AddComponent<Menu_DailyRewardScript>());
        Start();
        Assert.Equal("Menu_DailyReward", Engine.ActiveScene);
        TestWorld.Frames(2);
        int[] awarded = PlayerPrefsX.GetIntArray(timeData.DATA_KEY);
        // In storage the award shows as index 4 one higher than before and index 6 at 0.
        Assert.Equal(time[4] + 1, awarded[4]);
        Assert.Equal(0, awarded[6]);
        Assert.False(saveDataManager.Instance.IsNewDay());

        Object.FindObjectOfType<Menu_DailyRewardScript>().ExitClicked();
        TestWorld.Frames(1);
        Assert.Equal("Menu_Main_Layout", Engine.ActiveScene);
        // gameActive is a private field read by name.
        Assert.True((bool)TestWorld.Get(saveDataManager.Instance, "gameActive"));
    }
}
