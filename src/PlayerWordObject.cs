/*
 * Data sent for one found word: its index, whether it is secret, and the sender's total score.
 */
using UnityEngine;

[System.Serializable]
public class PlayerWordObject
{
    /// <summary>
    /// -1 means no word has been set.
    /// </summary>
    public int wordIndex = -1;
    public bool secretWord;

    public int score;
}
