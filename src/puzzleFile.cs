/*
 * Builds a word-search grid deterministically. Load collects the puzzle's candidate words, then
 * makes up to twenty shuffle-and-place attempts with one seeded System.Random and keeps the
 * attempt that placed the most words. It assigns word roles counting from the end of that list and
 * fills empty cells with random capitals. PlaceWord finds a line for each word, preferring lines
 * that overlap letters already placed. Every random draw comes from the same generator in a fixed
 * order, so the same three constructor values always give the same letters and words.
 */
using System.Collections.Generic;

/// <summary>
/// The grid of one puzzle at one difficulty (8, 10 or 12 square) and variant, built from the puzzle's
/// words by a System.Random seeded with (puzzle, difficulty, variant) alone, so every client builds
/// the same letters.
/// </summary>
public class puzzleFile
{
    /// <summary>
    /// Indexed by difficulty 0 to 2; Exists uses this array's length as the number of difficulties.
    /// </summary>
    private static readonly int[] NUM_HIDDEN = { 6, 8, 10 };
    private static readonly int[] NUM_SECRET = { 1, 1, 2 };
    private const int NUM_ONE_WORD = 1;
    private const int ATTEMPTS = 20;
    /// <summary>
    /// Eight row/column steps: right, down, down-right, up-right, then the reverse of each.
    /// </summary>
    private static readonly int[,] DIRECTIONS = { { 0, 1 }, { 1, 0 }, { 1, 1 }, { -1, 1 }, { 0, -1 }, { -1, 0 }, { -1, -1 }, { 1, -1 } };

    private int puzzleIndex;
    private int difficulty;
    private int variant;

    public puzzleFile(int puzzleIndex, int difficulty, int variant)
    {
        this.puzzleIndex = puzzleIndex;
        this.difficulty = difficulty;
        this.variant = variant;
    }

    public bool Exists()
    {
        // Load indexes NUM_HIDDEN and NUM_SECRET by difficulty and the word lists by puzzleIndex,
        // so both must fall in these ranges.
        return puzzleIndex >= 0 && puzzleIndex < dataStore.Instance.GetNumLevels() && difficulty >= 0 && difficulty < NUM_HIDDEN.Length;
    }

    public PuzzleData Load()
    {
        // Difficulties 0, 1 and 2 give 8, 10 and 12 cells a side.
        int size = 8 + 2 * difficulty;
        // Example: puzzle 2, difficulty 1, variant 4 gives the seed (2*3+1)*6+4 = 46. Variants 0
        // to 5 each get their own seed for a given puzzle and difficulty.
        System.Random rng = new System.Random((puzzleIndex * NUM_HIDDEN.Length + difficulty) * 6 + variant);
        wordList list = dataStore.Instance.GetWordList(puzzleIndex);

        List<int> candidates = new List<int>();
        for (int i = 0; i < list.GetLength(); i++)
        {
            if (list.IsWordEntertaining(i, size))
            {
                candidates.Add(i);
            }
        }

        int numSecret = NUM_SECRET[difficulty];
        // Target word counts are 8, 10 and 13 for difficulties 0, 1 and 2.
        int wanted = NUM_HIDDEN[difficulty] + numSecret + NUM_ONE_WORD;
        char[,] letters = null;
        List<WordData> words = null;
        // Stops early once an attempt places every wanted word; otherwise the best of twenty
        // attempts stands. The first attempt is always kept, because words starts null.
        for (int attempt = 0; attempt < ATTEMPTS && (words == null || words.Count < wanted); attempt++)
        {
            // Fisher-Yates shuffle. It starts from the previous attempt's order, which keeps the
            // result reproducible.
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
            // Strictly greater, so on a tie the earlier attempt is kept.
            if (words == null || tryWords.Count > words.Count)
            {
                letters = tryLetters;
                words = tryWords;
            }
        }

        for (int i = 0; i < words.Count; i++)
        {
            int fromEnd = words.Count - 1 - i;
            // Roles are counted from the end: the last placed word is ONE_WORD, the numSecret
            // words before it are SECRET, and the rest are HIDDEN. Example: 5 words at difficulty
            // 0 makes indices 0 to 2 HIDDEN, 3 SECRET and 4 ONE_WORD.
            words[i].type = fromEnd < NUM_ONE_WORD ? WORDTYPE.ONE_WORD : (fromEnd < NUM_ONE_WORD + numSecret ? WORDTYPE.SECRET : WORDTYPE.HIDDEN);
        }

        for (int row = 0; row < size; row++)
        {
            for (int col = 0; col < size; col++)
            {
                // '\0' is the default value in a new char array and marks a cell that no word
                // uses.
                if (letters[row, col] == '\0')
                {
                    // Filled after placement from the same generator, so the filler letters are
                    // reproducible too.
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
                for (int dir = 0; dir < DIRECTIONS.GetLength(0); dir++)
                {
                    int dRow = DIRECTIONS[dir, 0];
                    int dCol = DIRECTIONS[dir, 1];
                    int endRow = row + dRow * (word.Length - 1);
                    int endCol = col + dCol * (word.Length - 1);
                    if (endRow < 0 || endRow >= size || endCol < 0 || endCol >= size)
                    {
                        continue;
                    }
                    // shared counts cells that already hold the word's letter. A clashing letter
                    // sets it to -1 and ends the scan, and -1 is always below bestShared, which
                    // starts at 0.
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
                    // A line with more overlap discards all earlier fits, and one with equal
                    // overlap joins the tie set. Lines with no overlap are kept only while nothing
                    // better has been seen.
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
        // The direction is recovered from the chosen endpoints. Example: {2,1,4,3} gives a step of
        // (1,1) and writes cells (2,1), (3,2) and (4,3).
        int stepRow = System.Math.Sign(data.gridPosition[2] - data.gridPosition[0]);
        int stepCol = System.Math.Sign(data.gridPosition[3] - data.gridPosition[1]);
        for (int i = 0; i < word.Length; i++)
        {
            letters[data.gridPosition[0] + stepRow * i, data.gridPosition[1] + stepCol * i] = word[i];
        }
        return data;
    }
}
