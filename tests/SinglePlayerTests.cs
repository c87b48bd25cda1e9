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
}
