/*
 * Holds one word of a word puzzle in a UI panel: the word compared against guesses with whitespace
 * stripped, plus a display form fetched from dataStore, shown masked, in full or blank. A caller
 * runs init with an index, then SetWord to activate the panel and choose how it is shown. HasWord
 * matches guesses against the stored word, and SetFound reveals the text and plays an Animator
 * state picked by game mode and word kind.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Text.RegularExpressions; // Use Regex for whitespace removal

public class wordPanelScript : MonoBehaviour
{
    public Text m_Text;
    public GameObject m_FoundImage;
    string m_WordString;
    string m_FullWord;

    bool m_bFound;
    bool m_bHiddenWord;
    bool m_bSecretWord;
    bool m_bHintUsed;
    bool m_bActive;

    int[] m_GridPosition;

    int m_iIndex;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Clears the found, hint and active flags and the label; the stored words, hidden and secret
    /// flags and grid position keep their previous values until SetWord runs.
    /// </summary>
    public void init(int index)
    {
        m_bActive = false;
        m_bHintUsed = false;
        m_iIndex = index;
        m_Text.text = "";
        m_bFound = false;
    }
    
    public void SetWord(string word, bool bHiddenWord = false, bool bSecretWord = false, int[] gridPosition = null)
    {       
        m_bActive = true;
        SetFullWord(word);
        m_GridPosition = gridPosition;
        m_bHiddenWord = bHiddenWord;
        m_bSecretWord = bSecretWord;

        if (bHiddenWord)
        {
            StringBuilder newWord = new StringBuilder(m_FullWord);
            // Starting at 1 leaves the first letter visible, and spaces are kept so word breaks
            // still show, e.g. "ICE CREAM" becomes "I?? ?????". The mask is built from m_FullWord,
            // the looked-up form.
            for (int i = 1; i < newWord.Length; i++)
            {
                if (newWord[i] != ' ')
                {
                    newWord[i] = '?';
                }
            }
            SetText(newWord.ToString());
        }
        else
        {
            SetText(m_FullWord);
        }        

        // Whitespace is stripped so "ICE CREAM" is stored as "ICECREAM" for HasWord; the next call
        // is the one-argument overload, not recursion.
        word = Regex.Replace(word, @"\s+", "");
        SetWord(word);
    }
    
    public int[] GetGridPosition()
    {
        return m_GridPosition;
    }
    
    
    public int GetIndex()
    {
        return m_iIndex;
    }
    
    public void SetText(string text)
    {
        // The secret flag must be set before this runs, which SetWord does before calling it.
        if (!m_bSecretWord)
        {
            m_Text.text = text;
        }
        else
        {
            m_Text.text = "";
        }
    }
    
    public void SetFullWord(string text)
    {
        // The display form comes from dataStore for the selected level, keyed by the word as
        // passed in.
        m_FullWord = dataStore.Instance.GetLongWordName(globals.selectedLevelIndex, text);
    }
    
    public void SetWord(string word)
    {
        m_WordString = word; 
    }

    public string GetWord()
    {
        return m_WordString;
    }

    public string GetFullWord()
    {
        return m_FullWord;
    }

    /// <summary>
    /// Exact, case-sensitive comparison with the stripped word; a word already found returns false
    /// unless ignoreFound is true.
    /// </summary>
    public bool HasWord(string text, bool ignoreFound = false)
    {
        if (m_bFound && !ignoreFound)
        {
            return false;
        }

        if (m_WordString == text)
        {
            return true;
        }
        return false;
    }

    public bool IsFound()
    {
        return m_bFound;
    }

    public bool HintUsed()
    {
        return m_bHintUsed;
    }

    public void UseHint()
    {
        m_bHintUsed = true;
    }

    public void SetFound(int playerIndex)
    {
        m_bFound = true;

        // Secret words stay blank even once found, and only their animation marks the find.
        if (!m_bSecretWord)
        {
            m_Text.text = m_FullWord;
        }

        // In multiplayer, player index 1 (the opponent) gets the opponent animation and any other
        // index gets the normal one. The hidden and secret variants apply only in single player.
        if (globals.multiplayerGame || GameVariables.Instance().TestMultiplayerLocal)
        {
            if (playerIndex == 1)
            {
                this.transform.GetComponent<Animator>().Play("Word_Found_Box_Opponent");
            }
            else
            {
                this.transform.GetComponent<Animator>().Play("Word_Found_Box");
            }
        }
        else if (m_bHiddenWord)
        {
            this.transform.GetComponent<Animator>().Play("Word_Found_Box_Hidden");
        }
        else if (m_bSecretWord)
        {
            this.transform.GetComponent<Animator>().Play("Word_Found_Box_Hidden2");
        }
        else
        {
            this.transform.GetComponent<Animator>().Play("Word_Found_Box");
        }

    }
    
    public bool IsHidden()
    {
        return m_bHiddenWord;
    }
    
    public bool IsSecret()
    {
        return m_bSecretWord;
    }

    public bool IsActive()
    {
        return m_bActive;
    }
}
