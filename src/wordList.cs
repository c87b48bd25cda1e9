using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps three parallel lists indexed together: m_Words holds the word with spaces removed for the
/// grid, m_FullWords the display form, m_WordEntertaining the flag. Every AddWord appends to all
/// three, so one index always refers to the same word in each.
/// </summary>
public class wordList
{
    private int m_PuzzleID;
    private string m_PuzzleTitle;
    private List<string> m_Words;
    private List<bool> m_WordEntertaining;
    private List<string> m_FullWords;
    private int m_NumEntertaining;

    /// <summary>
    /// Initializes a new instance of the <see cref="wordList"/> class.
    /// </summary>
    /// <param name="puzzleID">Puzzle identifier.</param>
    /// <param name="puzzleTitle">Puzzle title.</param>
    public wordList(int puzzleID, string puzzleTitle)
    {
        m_PuzzleID = puzzleID;
        m_PuzzleTitle = puzzleTitle;
        m_Words = new List<string>();
        m_FullWords = new List<string>();
        m_WordEntertaining = new List<bool>();
        m_NumEntertaining = 0;
    }

    /// <summary>
    /// Adds the word.
    /// </summary>
    /// <param name="word">Word.</param>
    /// <param name="entertaining">If set to <c>true</c> entertaining.</param>
    public void AddWord(string word, bool entertaining)
    {

        string entry = word;

        //if we have some odd formated words correct them for consistency 
        if (System.Text.RegularExpressions.Regex.IsMatch(word, @"\bDONT\b"))
        {
            entry = System.Text.RegularExpressions.Regex.Replace(entry, @"\bDONT\b", "DON'T");
        }

        // The \b word boundary keeps "IM" inside a longer word such as "TIME" as it is, in the
        // test and in the replacement.
        if (System.Text.RegularExpressions.Regex.IsMatch(word, @"\bIM\b"))
        {
            entry = System.Text.RegularExpressions.Regex.Replace(entry, @"\bIM\b", "I'M");
        }

        // Only the display form gets the apostrophes; the grid form below keeps the raw spelling,
        // so GetLongWordName("DONT") returns "DON'T".
        m_FullWords.Add(entry);

        m_WordEntertaining.Add(entertaining);
        if (entertaining == true)
        {
            m_NumEntertaining++;
        }
        // Spaces are stripped so a phrase fits the grid as one run of letters, e.g. "ICE CREAM" is
        // stored as "ICECREAM" (8 letters).
        word = word.Replace(" ", System.String.Empty);
        m_Words.Add(word);
    }
    /// <summary>
    /// Gets the identifier.
    /// </summary>
    /// <returns>The identifier.</returns>
    public int GetPuzzleID()
    {
        return m_PuzzleID;
    }

    /// <summary>
    /// Gets the title.
    /// </summary>
    /// <returns>The title.</returns>
    public string GetPuzzleTitle()
    {
        return m_PuzzleTitle;
    }

    /// <summary>
    /// Looks up by the space-stripped form and returns the first match; null when no word matches.
    /// </summary>
    public string GetLongWordName(string wordName)
    {
        for (int i = 0; i < m_Words.Count; i++)
        {
            if(m_Words[i] == wordName)
            {
                return m_FullWords[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Gets the length.
    /// </summary>
    /// <returns>The length.</returns>
    public int GetLength()
    {
        return m_Words.Count;
    }

    /// <summary>
    /// Gets the word.
    /// </summary>
    /// <returns>The word.</returns>
    /// <param name="wordIdx">Word index.</param>
    public string GetWord(int wordIdx)
    {
        return m_Words[wordIdx];
    }

    public string GetFullWord(int wordIdx)
    {
        return m_FullWords[wordIdx];
    }
    /// <summary>
    /// Gets the number of entertaining word in the puzzle that are <= gridsize.
    /// </summary>
    /// <returns>The number entertaining words.</returns>
    /// <param name="gridSize">Grid size.</param>
    public int GetNumEntertainingWords(int gridSize)
    {
        int count = 0;
        for(int i = 0; i < m_WordEntertaining.Count; i++)
        {
            // Length is measured without spaces, so "ICE CREAM" (8) counts for a grid size of 8 or
            // more.
            if(m_WordEntertaining[i] == true && m_Words[i].Length<=gridSize)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Determines whether the specified wordIndex is entertaining. and <= gridsize
    /// </summary>
    /// <returns><c>true</c> if this instance is word entertaining the specified wordIndex gidsize; otherwise, <c>false</c>.</returns>
    /// <param name="wordIndex">If set to <c>true</c> word index.</param>
    /// <param name="gridSize">Grid size.</param>
    public bool IsWordEntertaining(int wordIndex, int gridSize)
    {
        if (m_WordEntertaining[wordIndex] == true && m_Words[wordIndex].Length <= gridSize)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Determines whether the full word is a single word
    /// </summary>
    /// <returns><c>true</c> if the full word at the specified wordIndex contains no space; otherwise, <c>false</c>.</returns>
    /// <param name="wordIndex">Word index.</param>
    public bool IsWordOneWord(int wordIndex)
    {
        if (m_FullWords[wordIndex].Contains(" "))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Gets the next entertaining word.
    /// </summary>
    /// <returns>The next entertaining word.</returns>
    /// <param name="nextWord">Next word.</param>
	public int GetNextEntertainingWord(int nextWord, int gridSize)
    {
        // index counts only words that pass the entertaining and grid-size filter, so nextWord is
        // a position among the qualifying words, e.g. nextWord 1 returns the list index of the
        // second qualifying word.
        int index = 0;

        for (int i = 0; i < m_Words.Count; i++)
        {
            if (m_WordEntertaining[i] == true && m_Words[i].Length<=gridSize)
            {
                if (nextWord == index)
                {
                    return i;
                }
                index++;
            }
        }
        // Out of range also gives 0, which cannot be told apart from the first word qualifying at
        // index 0.
        return 0;
    }
}
