/*
 * Fills word panels for the current puzzle and answers queries about them. CreatePanels, run from
 * Start, puts HIDDEN words in the first panels, then SECRET words, and keeps ONE_WORD entries
 * apart in a secretWord list; unused panels are deactivated. The query methods then scan the
 * panels by their found, secret, hidden, hint and active flags, and numPanels marks how many
 * panels hold a word. Hint selection marks the chosen panel's hint as used, and FindSecretWord
 * marks a list entry as found.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One ONE_WORD entry: its short word, the long name looked up from the data store, its position in
/// the list and whether it has been found.
/// </summary>
public class secretWord
{
    public string word;
    public string fullWord;
    public bool found;
    public int index;
    public int[] gridPosition;
}

public class wordListScript : MonoBehaviour {

    public GameObject wordPanelPrefab;
    public wordPanelScript[] m_pWordPanels;

    /// <summary>
    /// Count of panels given a word; panels at index numPanels and above are made inactive.
    /// </summary>
    private int numPanels;
    /// <summary>
    /// Built in CreatePanels, so it is null until Start has run.
    /// </summary>
    private List<secretWord> secretWords;

    // Use this for initialization
    void Start () {
        CreatePanels();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void CreatePanels()
    {
        Debug.Log("CreatePanels");

        secretWords = new List<secretWord>();


        // Grab all the words from the current puzzle
        List<WordData> wordData = globals.currentPuzzleData.GetWordData();


        // Setup the all the panels first before deciding which ones are actually used
        for (int panel = 0; panel < m_pWordPanels.Length; panel++)
        {
            m_pWordPanels[panel].init(panel);
        }

        numPanels = 0;

        // First do the hidden words
        for (int word = 0; word < wordData.Count; word++)
        {
            // The panel array must be long enough for all HIDDEN and SECRET words together, or
            // indexing past its end throws.
            if (wordData[word].type == WORDTYPE.HIDDEN)
            {
                m_pWordPanels[numPanels].SetWord(wordData[word].wordName, false, false, wordData[word].gridPosition);
                numPanels++;    
            }
        }
        
        // Second do the secret words
        for (int word = 0; word < wordData.Count; word++)
        {
            if (wordData[word].type == WORDTYPE.SECRET)
            {
                m_pWordPanels[numPanels].SetWord(wordData[word].wordName, true, false, wordData[word].gridPosition);
                numPanels++;
            }
        }

        for (int word = 0; word < wordData.Count; word++)
        {
            if (wordData[word].type == WORDTYPE.ONE_WORD)
            {
                secretWord secret = new secretWord();
                secret.found = false;
                secret.word = wordData[word].wordName;
                secret.fullWord = dataStore.Instance.GetLongWordName(globals.selectedLevelIndex, secret.word);

                // The index equals the entry's position in secretWords, matching GetSecretWord.
                secret.index = secretWords.Count;
                secret.gridPosition = wordData[word].gridPosition;
                secretWords.Add(secret);

                Debug.Log("Secret word - " + secret.fullWord);

            }
        }

        // All panels were initialised above; those beyond the filled ones are deactivated so that
        // later IsActive checks skip them.
        for(int i = 0; i < m_pWordPanels.Length; i++)
        {
            if(i >= numPanels)
            {
                m_pWordPanels[i].gameObject.SetActive(false);
            }
        }

        Debug.Log("7");
    }

    public bool WordExists(string word)
    {
        // First check the normal words
        for (int i = 0; i < m_pWordPanels.Length; i++)
        {
            if (m_pWordPanels[i].HasWord(word, true) == true)
            {
                return true;
            }
        }

        // Falls back to the ONE_WORD list, comparing the short word and ignoring whether it was
        // found.
        for(int i = 0; i < secretWords.Count; i++)
        {
            if(secretWords[i].word == word)
            {
                return true;
            }
        }
        // no match found
        return false;

    }

    public wordPanelScript FindWord(string word)
    {
        // First check the normal words
        for (int i = 0; i < m_pWordPanels.Length; i++)
        {
            if (m_pWordPanels[i].HasWord(word, false) == true)
            {
                return m_pWordPanels[i];
            }
        }
        
        return null;
    }

    /// <summary>
    /// Returns only an unfound match and marks it found, so a second call with the same word
    /// returns null unless another unfound entry matches.
    /// </summary>
    public secretWord FindSecretWord(string word)
    {
        for (var i = 0; i < secretWords.Count; i++)
        {
            if (secretWords[i].word == word && secretWords[i].found == false)
            {
                secretWords[i].found = true;
                return secretWords[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Secret and inactive panels are skipped, so only the normal active panels must be found.
    /// </summary>
    public bool FoundAllWords()
    {
        for (var i = 0; i < m_pWordPanels.Length; i++)
        {
            if (m_pWordPanels[i].IsSecret() == false && m_pWordPanels[i].IsFound() == false && m_pWordPanels[i].IsActive() == true)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True once every active normal panel is either found or has had its hint used.
    /// </summary>
    public bool AllHintsUsed()
    {
        for (var i = 0; i < m_pWordPanels.Length; i++)
        {
            if (m_pWordPanels[i].IsSecret() == false && m_pWordPanels[i].IsFound() == false && m_pWordPanels[i].HintUsed() == false && m_pWordPanels[i].IsActive() == true)
            {
                return false;
            }
        }
        return true;
    }

    public string GetWordForHint()
    {
        int count = 0;
        // Try to get a word without using a hint first
        for (int i = 0; i < m_pWordPanels.Length; i++)
        {
            // This first pass counts candidates that are not hidden; if none remain, the second
            // loop drops the hidden check.
            if (m_pWordPanels[i].IsFound() == false && m_pWordPanels[i].IsHidden() == false && m_pWordPanels[i].IsSecret() == false && m_pWordPanels[i].HintUsed() == false && m_pWordPanels[i].IsActive() == true)
            {
                count++;
            }
        }

        if (count > 0)
        {
            bool done = false;
            do
            {
                // Random indices are drawn only below numPanels, the active panels, and the loop
                // ends only by returning a matching panel.
                int i = Random.Range(0, numPanels); // Return a number between low(inclusive) and high(exclusive)
                if (m_pWordPanels[i].IsFound() == false && m_pWordPanels[i].IsHidden() == false && m_pWordPanels[i].IsSecret() == false && m_pWordPanels[i].HintUsed() == false && m_pWordPanels[i].IsActive() == true)
                {
                    m_pWordPanels[i].UseHint();

                    return m_pWordPanels[i].GetWord();
                }

            } while (!done);
        }
        else
        {
            // Force a hint as all word has been used
            bool done = false;
            do
            {
                int i = Random.Range(0, numPanels); // Return a number between low(inclusive) and high(exclusive)
                if (m_pWordPanels[i].IsFound() == false && m_pWordPanels[i].IsSecret() == false && m_pWordPanels[i].HintUsed() == false && m_pWordPanels[i].IsActive() == true)
                {
                    m_pWordPanels[i].UseHint();

                    return m_pWordPanels[i].GetWord();
                }

            } while (!done);
        }

        return string.Empty;
    }

    /// <summary>
    /// Checks the ONE_WORD list only; an empty list gives true.
    /// </summary>
    public bool FoundAllHiddenWords()
    {
        for (var i = 0; i < secretWords.Count; i++)
        {
            if (secretWords[i].found == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True for any index below numPanels.
    /// </summary>
    public bool WordActive(int wordIndex)
    {
        if(wordIndex >= numPanels)
        {
            return false;
        }

        return true;

    }



    /// <summary>
    /// No bounds check; an index outside the array throws IndexOutOfRangeException.
    /// </summary>
    public wordPanelScript GetPanel(int index)
    {
        return m_pWordPanels[index];
    }

    public secretWord GetSecretWord(int index)
    {
        return secretWords[index];
    }

    public int GetNumSecretWords()
    {
        return secretWords.Count;
    }

    public int GetNumWords()
    {
        int numWords = 0;
        for (int i = 0; i < m_pWordPanels.Length; i++)
        {
            if(m_pWordPanels[i].IsSecret() == false && m_pWordPanels[i].IsActive() == true)
            {
                numWords++;
            }
        }

        return numWords;
    }

    /// <summary>
    /// Same count as GetNumWords but also excludes found panels, so it equals GetNumWords minus the
    /// found normal panels.
    /// </summary>
    public int GetNumWordsLeft()
    {
        int numWords = 0;
        for (int i = 0; i < m_pWordPanels.Length; i++)
        {
            if (m_pWordPanels[i].IsSecret() == false && m_pWordPanels[i].IsActive() == true && m_pWordPanels[i].IsFound() == false)
            {
                numWords++;
            }
        }

        return numWords;
    }
}
