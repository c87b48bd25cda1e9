/*
 * Loads the puzzle word lists and the table that maps map positions to puzzles from text resources
 * on first access to Instance. After that it answers lookups by puzzle index or map position. Both
 * loaders return early once their data is loaded, so calling them again does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The puzzles' titles and words (Resources/Puzzles.txt, one "TITLE|WORD,WORD,..." line a puzzle) and
/// the map order (Resources/PuzzleOrder.txt, the puzzle index of each map position). Loads on first use.
/// </summary>
public class dataStore
{
    private static dataStore instance;

    private List<wordList> m_WordLists;
    private int[] m_PuzzleOrder;

    public static dataStore Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new dataStore();
                instance.LoadWordList();
                instance.LoadPuzzleOrder();
            }
            return instance;
        }
    }

    public void LoadWordList()
    {
        if (m_WordLists != null)
        {
            return;
        }
        m_WordLists = new List<wordList>();
        // Splitting on both '\n' and '\r' and removing empty entries handles CRLF files and blank
        // lines. Each remaining line's position becomes its puzzle index.
        foreach (string line in Resources.Load<TextAsset>("Puzzles").text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = line.Split('|');
            // m_WordLists.Count before the Add is this line's zero-based index.
            wordList list = new wordList(m_WordLists.Count, parts[0]);
            foreach (string word in parts[1].Split(','))
            {
                list.AddWord(word, true);
            }
            m_WordLists.Add(list);
        }
    }

    public void LoadPuzzleOrder()
    {
        if (m_PuzzleOrder != null)
        {
            return;
        }
        // Trim drops a trailing newline so the last entry parses. Every comma-separated entry must
        // be an integer, because int.Parse throws on anything else.
        string[] entries = Resources.Load<TextAsset>("PuzzleOrder").text.Trim().Split(',');
        m_PuzzleOrder = Array.ConvertAll(entries, int.Parse);
    }

    public int GetNumLevels()
    {
        return m_WordLists.Count;
    }

    public string GetLevelName(int puzzleIndex)
    {
        return m_WordLists[puzzleIndex].GetPuzzleTitle();
    }

    public int GetPuzzleOrderFromIndex(int mapIndex)
    {
        // Example: a file reading "3,0,1" makes map position 0 open puzzle 3.
        return m_PuzzleOrder[mapIndex];
    }

    public string GetLongWordName(int puzzleIndex, string gridWord)
    {
        return m_WordLists[puzzleIndex].GetLongWordName(gridWord);
    }

    public wordList GetWordList(int puzzleIndex)
    {
        return m_WordLists[puzzleIndex];
    }
}
