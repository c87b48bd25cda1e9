using System.Collections.Generic;

public enum WORDTYPE
{
    HIDDEN,
    SECRET,
    ONE_WORD
}

/// <summary>One placed word: gridPosition is {startRow, startCol, endRow, endCol}.</summary>
public class WordData
{
    public WORDTYPE type;
    public string wordName;
    public int[] gridPosition;
}

/// <summary>A square grid of letters (row 0 at the top) and the words placed in it.</summary>
public class PuzzleData
{
    private int m_GridSize;
    private char[,] m_Letters;
    private List<WordData> m_Words;

    public PuzzleData(char[,] letters, List<WordData> words)
    {
        m_GridSize = letters.GetLength(0);
        m_Letters = letters;
        m_Words = words;
    }

    public int GetGridSize()
    {
        return m_GridSize;
    }

    public string GetLetterAtGridPos(int row, int col)
    {
        return m_Letters[row, col].ToString();
    }

    public List<WordData> GetWordData()
    {
        return m_Words;
    }

    public WordData GetWord(string gridWord)
    {
        return m_Words.Find(w => w.wordName == gridWord);
    }
}
