using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using S = MultiplayerScenes;

public class MultiplayerTests
{
    static IEnumerable<WordData> Words(WORDTYPE type) { return globals.currentPuzzleData.GetWordData().Where(w => w.type == type); }

    static wordPanelScript Unfound(BoardScenes.Board b) { return b.WordList.m_pWordPanels.FirstOrDefault(w => w.IsActive() && !w.IsFound()); }

    static WordData Word(wordPanelScript p) { return p == null ? null : new WordData { wordName = p.GetWord(), gridPosition = p.GetGridPosition() }; }

    static int Pot(BoardScenes.Board b) { return (int)TestWorld.Get(b.Kitty, "kittyValue"); }

    static string Anim(Component c) { return c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Word_Found_Box_Opponent") ? "opponent" : "mine"; }

    [Fact]
    public void ARandomOpponentWhoNeverComesIsTheComputer()
    {
        TestWorld.Fresh();
        S.BootToMenu();
        S.Menu.PlayRandomClicked();
        S.Menu.AnimationEnded();
        TestWorld.Frames(1);
        Assert.Equal("Multiplayer_JoinRandomRoom", Engine.ActiveScene);
        Assert.True(TestWorld.Until(() => PhotonNetwork.inRoom, 10));
        Assert.Equal(2, PhotonNetwork.room.MaxPlayers);
        Assert.Equal("MATCHING YOU WITH A RANDOM OPPONENT. PLEASE WAIT...", S.Room.Status.text);

        // Nobody joins within JoinRandomWaitTime: the launcher leaves and sets up the computer opponent.
        Assert.True(TestWorld.Until(() => S.Room.PressStart.activeSelf, 60 * 20));
        Assert.False(PhotonNetwork.connected);
        string ai = MultiplayerGameManager.aiNames[globals.currentAIPlayer];
        TestWorld.Frames(2);
        Assert.Equal(ai, S.Room.OpponentName.text);

        Random.InitState(7);
        BoardScenes.Board b = S.StartMatch();
        Assert.True(globals.multiplayerGame && globals.multiplayerAIMatch);
        Assert.True(b.Kitty.gameObject.activeSelf && b.PlayerTwo.gameObject.activeSelf);
        TestWorld.Frames(70);
        b.Main.IntroFinishedTrigger();

        // The pot grows; the player's word takes it; then a secret word (it used to throw with no networked player).
        TestWorld.Frames(150);
        int pot = Pot(b);
        Assert.True(pot > GameVariables.Instance().KittyStartValue);
        wordPanelScript mine = Unfound(b);
        BoardScenes.DragWord(b, Word(mine));
        Assert.Equal(pot, b.PlayerOne.GetScore());
        Assert.Equal(GameVariables.Instance().KittyStartValue, Pot(b));
        BoardScenes.DragWord(b, Words(WORDTYPE.ONE_WORD).First());
        Assert.Empty(Engine.Exceptions);

        // The computer finds a word in its own time and takes the pot.
        Assert.True(TestWorld.Until(() => b.PlayerTwo.GetScore() > 0, 60 * 15));
        TestWorld.Frames(2);
        Assert.Equal("mine", Anim(mine));
        Assert.Equal("opponent", Anim(b.WordList.m_pWordPanels.Single(p => p.IsFound() && p != mine)));

        for (wordPanelScript p = Unfound(b); p != null; p = Unfound(b)) BoardScenes.DragWord(b, Word(p));
        Assert.True(TestWorld.Until(() => b.Winner.gameObject.activeSelf, 60 * 5));
        Assert.Equal(b.PlayerOne.GetScore() > b.PlayerTwo.GetScore() ? CoreFramework.GlobalDirector.Service<FrameworkOverlay.ProfileService>().GetDisplayName() : ai, b.Winner.playerName.text);

        b.Winner.ExitClick();
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout", 600));
        Assert.Empty(Engine.Exceptions);
    }
}
