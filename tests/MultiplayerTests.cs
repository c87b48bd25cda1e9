/*
 * Drives the multiplayer flow through the test world: it boots to the menu, enters the join scene
 * from the random-match or friends button, matches with a scripted remote peer or falls back to a
 * computer opponent, and plays a board until the winner panel and back to the main menu. Small
 * helpers read state off the built board and count the RPCs a peer has received. MatchWithPeer,
 * S.StartMatch and Handshake must run in that order: the peer joins the room first, then, once the
 * board is built, it instantiates its player and reports ClientLoaded. Each test starts from
 * TestWorld.Fresh, directly or through PlayRandom.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using S = MultiplayerScenes;

public class MultiplayerTests
{
    /// <summary>
    /// Returns the first active panel that is neither found nor secret, or null when none is left.
    /// The loops that finish a board call this until it returns null, so every drag must mark its
    /// panel found or the loop never ends.
    /// </summary>
    static wordPanelScript Unfound(BoardScenes.Board b) { return b.WordList.m_pWordPanels.FirstOrDefault(w => w.IsActive() && !w.IsFound() && !w.IsSecret()); }

    /// <summary>
    /// Rebuilds the WordData that DragWord traces from the panel's word and grid position. A null
    /// panel gives null.
    /// </summary>
    static WordData Word(wordPanelScript p) { return p == null ? null : new WordData { wordName = p.GetWord(), gridPosition = p.GetGridPosition() }; }

    /// <summary>
    /// Reads the kitty's private kittyValue field through TestWorld.Get. The cast assumes the field
    /// holds an int.
    /// </summary>
    static int Pot(BoardScenes.Board b) { return (int)TestWorld.Get(b.Kitty, "kittyValue"); }

    /// <summary>
    /// Gives "opponent" only when layer 0 of the Animator is in the Word_Found_Box_Opponent state.
    /// Any other state, including that of an unfound panel, reads as "mine".
    /// </summary>
    static string Anim(Component c) { return c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Word_Found_Box_Opponent") ? "opponent" : "mine"; }

    static string Letters(BoardScenes.Board b)
    {
        var s = new System.Text.StringBuilder();
        // Appends row by row, with the column as the inner loop, over a fixed 12 by 12 grid. It
        // therefore fits only the largest board and yields 144 characters in row-major order.
        for (int r = 0; r < 12; r++)
            for (int c = 0; c < 12; c++) s.Append(BoardScenes.Tile(b, c, r).transform.Find("Text").GetComponent<Text>().text);
        return s.ToString();
    }

    /// <summary>
    /// Counts the calls of one method name among everything the peer has received. Handshake waits
    /// on this count.
    /// </summary>
    static int Sent(PhotonRemotePeer peer, string method) { return peer.Received.Count(r => r.Method == method); }

    // Boots to the menu and presses the random match, which loads the join scene.
    static void PlayRandom()
    {
        TestWorld.Fresh();
        S.BootToMenu();
        S.Menu.PlayRandomClicked();
        // Ending the menu's outro animation is what switches to the join scene; the first test
        // checks the scene one frame later.
        S.Menu.AnimationEnded();
    }

    [Fact]
    public void ARandomOpponentWhoNeverComesIsTheComputer()
    {
        PlayRandom();
        TestWorld.Frames(1);
        Assert.Equal("Multiplayer_JoinRandomRoom", Engine.ActiveScene);
        // The launcher must be inside a two-player room within 10 frames, showing the waiting
        // status.
        Assert.True(TestWorld.Until(() => PhotonNetwork.inRoom, 10));
        Assert.Equal(2, PhotonNetwork.room.MaxPlayers);
        Assert.Equal("MATCHING YOU WITH A RANDOM OPPONENT. PLEASE WAIT...", S.Room.Status.text);

        // Nobody joins within JoinRandomWaitTime: the launcher leaves and sets up the computer opponent.
        Assert.True(TestWorld.Until(() => S.Room.PressStart.activeSelf, 60 * 20));
        // The fallback leaves Photon entirely, so the computer match runs offline.
        Assert.False(PhotonNetwork.connected);
        // The computer's name is aiNames at globals.currentAIPlayer, and the saved player index
        // moves one step on with wraparound. For example, with four names and a current index of
        // 3, the saved index becomes 0.
        string ai = MultiplayerGameManager.aiNames[globals.currentAIPlayer];
        Assert.Equal((globals.currentAIPlayer + 1) % MultiplayerGameManager.aiNames.Length, saveDataManager.Instance.SettingsData.GetMPPlayerIndex());
        TestWorld.Frames(2);
        Assert.Equal(ai, S.Room.OpponentName.text);

        // A fixed seed before the board loads keeps the puzzle and the opponent's timing the same
        // on every run.
        Random.InitState(7);
        BoardScenes.Board b = S.StartMatch();
        Assert.True(globals.multiplayerGame && globals.multiplayerAIMatch);
        Assert.True(b.Kitty.gameObject.activeSelf && b.PlayerTwo.gameObject.activeSelf);
        // 70 frames cover the intro; IntroFinishedTrigger then starts play directly.
        TestWorld.Frames(70);
        b.Main.IntroFinishedTrigger();

        // The pot grows; the player's word takes it; then a secret word (it used to throw with no networked player).
        TestWorld.Frames(150);
        // After 150 frames the pot must have grown past its start value. The player's first word
        // must move that whole amount into player one's score and reset the kitty to the start
        // value.
        int pot = Pot(b);
        Assert.True(pot > GameVariables.Instance().KittyStartValue);
        wordPanelScript mine = Unfound(b);
        BoardScenes.DragWord(b, Word(mine));
        Assert.Equal(pot, b.PlayerOne.GetScore());
        Assert.Equal(GameVariables.Instance().KittyStartValue, Pot(b));
        // Drags the puzzle's first ONE_WORD entry taken from the puzzle data, which runs the
        // secret-word path in a match that has no networked player.
        BoardScenes.DragWord(b, BoardScenes.Words(WORDTYPE.ONE_WORD).First());
        Assert.Empty(Engine.Exceptions);

        // The computer finds a word in its own time and takes the pot.
        Assert.True(TestWorld.Until(() => b.PlayerTwo.GetScore() > 0, 60 * 15));
        TestWorld.Frames(2);
        Assert.Equal("mine", Anim(mine));
        // Single requires exactly one other found panel, the computer's, and only that panel plays
        // the opponent animation.
        Assert.Equal("opponent", Anim(b.WordList.m_pWordPanels.Single(p => p.IsFound() && p != mine)));

        // Finishing every remaining word must bring up the winner panel within 300 frames. The
        // player must lead, and the panel must show the profile service's display name.
        for (wordPanelScript p = Unfound(b); p != null; p = Unfound(b)) BoardScenes.DragWord(b, Word(p));
        Assert.True(TestWorld.Until(() => b.Winner.gameObject.activeSelf, 60 * 5));
        Assert.True(b.PlayerOne.GetScore() > b.PlayerTwo.GetScore());
        Assert.Equal(CoreFramework.GlobalDirector.Service<FrameworkOverlay.ProfileService>().GetDisplayName(), b.Winner.playerName.text);

        // A draw's text does not stay on the panel for a later result.
        string won = b.Winner.winningText.text;
        b.Winner.SetWinner(2);
        Assert.Equal("DRAW", b.Winner.winningText.text);
        b.Winner.SetWinner(0);
        Assert.Equal(won, b.Winner.winningText.text);

        b.Winner.ExitClick();
        // Exiting from the winner panel must reach the main menu within 600 frames.
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout", 600));
        Assert.Empty(Engine.Exceptions);
    }

    static void MatchWithPeer(PhotonRemotePeer peer, string name)
    {
        // Registers a backend account under the peer's nickname so the launcher can look up the
        // opponent's display name.
        PlayFab.PlayFabServer.State.Accounts[peer.Player.NickName] = new PlayFab.PlayFabAccount { PlayFabId = peer.Player.NickName, DisplayName = name };
        Assert.True(TestWorld.Until(() => PhotonNetwork.inRoom, 10));
        // The peer joins by the local room's name. The start button must appear within 60 frames,
        // and two frames later the status and the opponent's name must be filled in.
        Assert.True(peer.Join(PhotonNetwork.room.Name));
        Assert.True(TestWorld.Until(() => S.Room.PressStart.activeSelf, 60));
        TestWorld.Frames(2);
        Assert.Equal("OPPONENT READY, CLICK START MATCH.", S.Room.Status.text);
        Assert.Equal(name, S.Room.OpponentName.text);
    }

    /// <summary>The peer's player arrives and it reports loaded; the master then starts the game for both.</summary>
    static int Handshake(PhotonRemotePeer peer, BoardScenes.Board b)
    {
        // The returned id is the target of the peer's later RPCs, such as opponentWord.
        int avatar = peer.Instantiate(S.PlayerPrefab);
        TestWorld.Frames(5);
        // Until the peer reports loaded, the board's intro animator is held at speed 0 and no
        // StartGame has gone out.
        Assert.Equal(0f, b.Main.GetComponent<Animator>().speed);
        Assert.Equal(0, Sent(peer, "StartGame"));
        // ClientLoaded releases the master: within 10 frames exactly one StartGame must reach the
        // peer, and two frames later the intro runs at speed 1.
        peer.SendRpc(2, "ClientLoaded");
        Assert.True(TestWorld.Until(() => Sent(peer, "StartGame") == 1, 10));
        TestWorld.Frames(2);
        Assert.Equal(1f, b.Main.GetComponent<Animator>().speed);
        b.Main.IntroFinishedTrigger();
        return avatar;
    }

    [Fact]
    public void ARandomOpponentWhoComesPlaysOverTheNetwork()
    {
        PlayRandom();
        var peer = new PhotonRemotePeer("PEER-1");
        MatchWithPeer(peer, "Rival");

        // Start sends BeginGame with the seed to both; the seed picks the puzzle and its letters.
        BoardScenes.Board b = S.StartMatch();
        // The first argument of BeginGame is the seed, and the local globals must hold the same
        // value.
        int seed = (int)peer.Received.Single(r => r.Method == "BeginGame").Args[0];
        Assert.Equal(seed, globals.multiplayerSeed);
        Random.InitState(seed);
        // Replays the game's draws in the same order: first the level in the range 0 to 259, then
        // the value in the range 0 to 5 passed to puzzleFile. Any change to the order of draws in
        // the game breaks this check.
        int level = Random.Range(0, 260);
        var second = (PuzzleData)new puzzleFile(level, 2, Random.Range(0, 6)).Load();
        Assert.Equal(level, globals.selectedLevelIndex);
        // Index i maps to grid position (i / 12, i % 12). For example, i = 14 reads (1, 2), which
        // matches the tile at row 1, column 2 in the row-major order that Letters uses.
        Assert.Equal(string.Concat(Enumerable.Range(0, 144).Select(i => second.GetLetterAtGridPos(i / 12, i % 12))), Letters(b));

        int avatar = Handshake(peer, b);
        TestWorld.Frames(150);

        // The peer's word is the opponent's and sets its score; the pot goes back to the start.
        wordPanelScript theirs = b.WordList.m_pWordPanels[1];
        // The received score replaces player two's score outright (1500, not added to anything),
        // and the word at panel 1 is marked found with the opponent animation.
        peer.SendRpc(avatar, "opponentWord", JsonUtility.ToJson(new PlayerWordObject { wordIndex = 1, score = 1500 }));
        TestWorld.Frames(2);
        Assert.True(theirs.IsFound());
        Assert.Equal("opponent", Anim(theirs));
        Assert.Equal(1500, b.PlayerTwo.GetScore());
        Assert.Equal(GameVariables.Instance().KittyStartValue, Pot(b));

        // This player's word goes to the peer with the total score.
        wordPanelScript mine = Unfound(b);
        BoardScenes.DragWord(b, Word(mine));
        // The drag must send exactly one opponentWord. It carries the panel's index and player
        // one's total score, not only the word's points.
        var word = JsonUtility.FromJson<PlayerWordObject>((string)peer.Received.Single(r => r.Method == "opponentWord").Args[0]);
        Assert.Equal(mine.GetIndex(), word.wordIndex);
        Assert.Equal(b.PlayerOne.GetScore(), word.score);
        Assert.Equal("mine", Anim(mine));

        // The peer leaves mid-game: "Opponent disconnected", whose OK leaves the game.
        peer.Leave();
        // The peer's departure must raise the notification within 10 frames. Its OK returns to the
        // menu disconnected from Photon.
        Assert.True(TestWorld.Until(() => GameObject.Find("Popup_Notification") != null, 10));
        Assert.Equal("Opponent disconnected", GameObject.Find("Popup_Notification").transform.Find("QuestionText").GetComponent<Text>().text);
        GameObject.Find("Popup_Notification").GetComponent<popupQuestionScript>().onOKClick();
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout", 600));
        Assert.False(PhotonNetwork.connected);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BackAfterMatchingReturnsToTheMenu()
    {
        PlayRandom();
        MatchWithPeer(new PhotonRemotePeer("PEER-2"), "Rival");

        // Leaving the room on back must not break the launcher's check for a departed opponent.
        S.Room.Launcher.BackClicked();
        // Five frames let the back press take effect; ending the outro animation then completes
        // the switch to the menu.
        TestWorld.Frames(5);
        S.Room.Menu.Animation_AnimateOutroEnd();
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout", 10));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// The friend must already be on the backend friend list, since the overlay builds a
    /// Friend_&lt;id&gt; button for each friend and this waits up to 120 frames for it.
    /// </summary>
    static void PickFriend(string id)
    {
        S.Menu.PlayFriendsClicked();
        Assert.True(TestWorld.Until(() => GameObject.Find("Friend_" + id) != null, 120));
        GameObject.Find("Friend_" + id).GetComponent<Button>().onClick.Invoke();
        // After the pick the overlay director is gone; ending the menu animation then loads the
        // join scene, and the launcher must be in a room within 10 frames.
        Assert.Null(FrameworkOverlay.OverlayLocalDirector.Instance());
        S.Menu.AnimationEnded();
        TestWorld.Frames(1);
        Assert.Equal("Multiplayer_JoinRandomRoom", Engine.ActiveScene);
        Assert.True(TestWorld.Until(() => PhotonNetwork.inRoom, 10));
    }

    [Fact]
    public void AFriendChallengeMeetsInTheirNamedRoom()
    {
        TestWorld.Fresh();
        S.BootToMenu();
        // The player's own backend id forms both room names: "<me>vs<friend>" when this side
        // creates the room, and "<friend>vs<me>" when it joins.
        string me = CoreFramework.GlobalDirector.Service<FrameworkOverlay.LoginService>().m_playFabID;
        var friend = new PhotonRemotePeer("FRIEND-1");
        PlayFab.PlayFabServer.State.Accounts[friend.Player.NickName] = new PlayFab.PlayFabAccount { PlayFabId = "FRIEND-1", DisplayName = "Pal" };
        PlayFab.PlayFabServer.Player.Friends.Add("FRIEND-1");

        // The overlay lists the friends from the backend; picking one sets the challenge and leaves for the launcher.
        PickFriend("FRIEND-1");
        Assert.Equal("FRIEND-1", CoreFramework.GlobalDirector.Service<FrameworkOverlay.MultiplayerService>().GetFriendChallengeID());
        Sprite picture = CoreFramework.GlobalDirector.Service<FrameworkOverlay.FriendsService>().GetFriendProfile("FRIEND-1").m_profilePicture;
        Assert.NotNull(picture);
        // With no room from the friend in the lobby, the launcher creates its own named room and
        // waits, showing the friend's name and the same picture object the friends service holds.
        Assert.Equal(me + "vsFRIEND-1", PhotonNetwork.room.Name);
        Assert.Equal("WAITING FOR FRIEND TO JOIN.", S.Room.Status.text);
        Assert.Equal("Pal", S.Room.OpponentName.text);
        Assert.Same(picture, S.Room.OpponentPicture.sprite);

        Assert.True(friend.Join(me + "vsFRIEND-1"));
        Assert.True(TestWorld.Until(() => S.Room.PressStart.activeSelf, 60));
        BoardScenes.Board b = S.StartMatch();
        // Only the master sends BeginGame, and the friend must receive it once.
        Assert.Single(friend.Received, r => r.Method == "BeginGame");
        int avatar = Handshake(friend, b);
        Assert.Same(picture, b.MpGame.playerTwoImage.sprite);

        // The friend finds a word with a winning score, the player the rest: the winner panel shows the friend.
        friend.SendRpc(avatar, "opponentWord", JsonUtility.ToJson(new PlayerWordObject { wordIndex = 0, score = 99000 }));
        TestWorld.Frames(2);
        for (wordPanelScript p = Unfound(b); p != null; p = Unfound(b)) BoardScenes.DragWord(b, Word(p));
        Assert.True(TestWorld.Until(() => b.Winner.gameObject.activeSelf, 60 * 5));
        Assert.Equal("Pal", b.Winner.playerName.text);
        Assert.Same(picture, b.Winner.playerImage.sprite);
        b.Winner.ExitClick();
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout", 600));

        // When the friend's room "<friend>vs<me>" is in the lobby list, the launcher joins it.
        friend.Leave();
        // The friend now owns a room named the other way round. Two frames let the lobby list
        // update, so the second pick joins that room instead of creating one.
        Assert.True(friend.CreateRoom("FRIEND-1vs" + me));
        TestWorld.Frames(2);
        PickFriend("FRIEND-1");
        Assert.Equal("FRIEND-1vs" + me, PhotonNetwork.room.Name);
        Assert.Equal("WAITING FOR OPPONENT TO START MATCH.", S.Room.Status.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StartButtonFiresJustAfterItsClickAnimationEnds()
    {
        TestWorld.Fresh();
        // The start button is built alone, with a 2-second Click clip.
        Animator.SetClipLength("Click", 2f);
        var go = new GameObject("PressStart");
        go.AddComponent<Animator>();
        frontendButton start = go.AddComponent<frontendButton>();
        start.ClickAnimation = "Click";
        int fired = 0;
        start.buttonEvent.AddListener(() => fired++);
        TestWorld.Frames(1);
        start.PointerDown();
        TestWorld.Frames(1);
        start.PointerUp();
        // No event may fire in the first 110 frames after the press, and exactly one must fire by
        // frame 140. The callback therefore waits for the click animation to end and runs once.
        TestWorld.Frames(108);
        Assert.Equal(0, fired);
        TestWorld.Frames(30);
        Assert.Equal(1, fired);
    }
}
