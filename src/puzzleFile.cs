using System.Collections.Generic;

/// <summary>
/// The grid of one puzzle at one difficulty (8, 10 or 12 square) and variant, built from the puzzle's
/// words by a System.Random seeded with (puzzle, difficulty, variant) alone, so every client builds
/// the same letters.
/// </summary>
public class puzzleFile
{
    private static readonly int[] s_NumHidden = { 6, 8, 10 };
    private static readonly int[] s_NumSecret = { 1, 1, 2 };
    private const int k_NumOneWord = 1;
    private const int k_Attempts = 20;
    private static readonly int[,] s_Directions = { { 0, 1 }, { 1, 0 }, { 1, 1 }, { -1, 1 }, { 0, -1 }, { -1, 0 }, { -1, -1 }, { 1, -1 } };

    private int m_PuzzleIndex;
    private int m_Difficulty;
    private int m_Variant;

    public puzzleFile(int puzzleIndex, int difficulty, int variant)
    {
        m_PuzzleIndex = puzzleIndex;
        m_Difficulty = difficulty;
        m_Variant = variant;
    }

    public bool Exists()
    {
        return m_PuzzleIndex >= 0 && m_PuzzleIndex < dataStore.Instance.GetNumLevels() && m_Difficulty >= 0 && m_Difficulty < s_NumHidden.Length;
    }

    public PuzzleData Load()
    {
        int size = 8 + 2 * m_Difficulty;
        System.Random rng = new System.Random((m_PuzzleIndex * s_NumHidden.Length + m_Difficulty) * 6 + m_Variant);
        wordList list = dataStore.Instance.GetWordList(m_PuzzleIndex);

        List<int> candidates = new List<int>();
        for (int i = 0; i < list.GetLength(); i++)
        {
            if (list.IsWordEntertaining(i, size))
            {
                candidates.Add(i);
            }
        }

        int numSecret = s_NumSecret[m_Difficulty];
        int wanted = s_NumHidden[m_Difficulty] + numSecret + k_NumOneWord;
        char[,] letters = null;
        List<WordData> words = null;
        for (int attempt = 0; attempt < k_Attempts && (words == null || words.Count < wanted); attempt++)
        {
            for (int i = candidates.Count - 1; i > 0; i--)
            {
                int j = rng.Next(i + 1);
                int swap = candidates[i];
                candidates[i] = candidates[j];
                candidates[j] = swap;
            }
            char[,] tryLetters = new char[size, size];
            List<WordData> tryWords = new List<WordData>();
            for (int i = 0; i < candidates.Count && tryWords.Count < wanted; i++)
            {
                WordData word = PlaceWord(list.GetWord(candidates[i]), tryLetters, rng);
                if (word != null)
                {
                    tryWords.Add(word);
                }
            }
            if (words == null || tryWords.Count > words.Count)
            {
                letters = tryLetters;
                words = tryWords;
            }
        }

        for (int i = 0; i < words.Count; i++)
        {
            int fromEnd = words.Count - 1 - i;
            words[i].type = fromEnd < k_NumOneWord ? WORDTYPE.ONE_WORD : (fromEnd < k_NumOneWord + numSecret ? WORDTYPE.SECRET : WORDTYPE.HIDDEN);
        }

        for (int row = 0; row < size; row++)
        {
            for (int col = 0; col < size; col++)
            {
                if (letters[row, col] == '\0')
                {
                    letters[row, col] = (char)('A' + rng.Next(26));
                }
            }
        }
        return new PuzzleData(letters, words);
    }

    /// <summary>Picks one of the lines where the word fits (empty cells or the same letters) sharing the most letters, or null.</summary>
    private static WordData PlaceWord(string word, char[,] letters, System.Random rng)
    {
        int size = letters.GetLength(0);
        List<int[]> fits = new List<int[]>();
        int bestShared = 0;
        for (int row = 0; row < size; row++)
        {
            for (int col = 0; col < size; col++)
            {
                for (int dir = 0; dir < s_Directions.GetLength(0); dir++)
                {
                    int dRow = s_Directions[dir, 0];
                    int dCol = s_Directions[dir, 1];
                    int endRow = row + dRow * (word.Length - 1);
                    int endCol = col + dCol * (word.Length - 1);
                    if (endRow < 0 || endRow >= size || endCol < 0 || endCol >= size)
                    {
                        continue;
                    }
                    int shared = 0;
                    for (int i = 0; i < word.Length && shared >= 0; i++)
                    {
                        char c = letters[row + dRow * i, col + dCol * i];
                        shared = c == '\0' ? shared : (c == word[i] ? shared + 1 : -1);
                    }
                    if (shared < bestShared)
                    {
                        continue;
                    }
                    if (shared > bestShared)
                    {
                        fits.Clear();
                        bestShared = shared;
                    }
                    fits.Add(new int[] { row, col, endRow, endCol });
                }
            }
        }
        if (fits.Count == 0)
        {
            return null;
        }

        WordData data = new WordData();
        data.wordName = word;
        data.gridPosition = fits[rng.Next(fits.Count)];
        int stepRow = System.Math.Sign(data.gridPosition[2] - data.gridPosition[0]);
        int stepCol = System.Math.Sign(data.gridPosition[3] - data.gridPosition[1]);
        for (int i = 0; i < word.Length; i++)
        {
            letters[data.gridPosition[0] + stepRow * i, data.gridPosition[1] + stepCol * i] = word[i];
        }
        return data;
    }
}
