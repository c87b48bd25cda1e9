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
}
