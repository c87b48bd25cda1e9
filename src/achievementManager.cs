/*
 * Tracks which achievements are unlocked, both during play and in saved data. The counting and
 * check methods all lead into Unlock, which sets a flag only once, queues the id for
 * AchievementUnlocked to hand out, and saves to PlayerPrefs. Reset and Update run a clock for the
 * current puzzle, which the quick-secret check reads. Every change sets a dirty flag, so
 * GetAchievmentsAsServerValue only returns a record when there is something new to send.
 * SetSavedToServer clears that flag after an upload, and RestoreData replaces local state with a
 * server string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's own 14 achievements. Stored in PlayerPrefs as an int array: version, dirty, masked
/// words found, secret words found, then one unlocked flag per achievement. The server record
/// ("AchievementData") is "version,masked,secret,flags" with one digit per flag.
/// </summary>
public class achievementManager
{
    public const int ACHIEVEMENT_DATA_VERSION = 1;
    public const string DATA_KEY = "SG_AchievementData";
    public const int NUM_ACHIEVEMENTS = 14;

    public const int ACH_MASKED_WORD = 0;
    public const int ACH_SECRET_WORD = 1;
    public const int ACH_MASKED_WORDS_10 = 2;
    public const int ACH_SECRET_WORDS_10 = 3;
    public const int ACH_QUICK_SECRET = 4;
    public const int ACH_SCORE_10000 = 5;
    public const int ACH_SCORE_25000 = 6;
    public const int ACH_SCORE_50000 = 7;
    public const int ACH_BONUS_X2 = 8;
    public const int ACH_BONUS_X3 = 9;
    public const int ACH_BONUS_X5 = 10;
    public const int ACH_LISTS_1 = 11;
    public const int ACH_LISTS_5 = 12;
    public const int ACH_LISTS_25 = 13;

    /// <summary>
    /// Seconds of gameTime since Reset within which a secret word unlocks QUICK EYE; the check is
    /// inclusive, so a find at exactly 30.0 counts.
    /// </summary>
    const float QUICK_SECRET_TIME = 30.0f;

    /// <summary>
    /// Indexed by achievement id, so the order must match the ACH_ constants; the same holds for
    /// descriptions.
    /// </summary>
    static readonly string[] names = {
        "MASKED WORD", "SECRET WORD", "WORD DETECTIVE", "CODE BREAKER", "QUICK EYE",
        "10,000 POINTS", "25,000 POINTS", "50,000 POINTS",
        "DOUBLE BONUS", "TRIPLE BONUS", "ON FIRE",
        "LIST COMPLETE", "5 LISTS COMPLETE", "25 LISTS COMPLETE" };

    static readonly string[] descriptions = {
        "Find a masked word.",
        "Find a secret word.",
        "Find 10 masked words.",
        "Find 10 secret words.",
        "Find a secret word in the first 30 seconds of a puzzle.",
        "Score 10,000 points in a puzzle.",
        "Score 25,000 points in a puzzle.",
        "Score 50,000 points in a puzzle.",
        "Reach the x2 bonus.",
        "Reach the x3 bonus.",
        "Reach the x5 bonus.",
        "Complete a puzzle on all three difficulties.",
        "Complete 5 puzzles on all three difficulties.",
        "Complete 25 puzzles on all three difficulties." };

    /// <summary>
    /// 1 while local changes have not been acknowledged by SetSavedToServer; it is saved with the
    /// other fields, so it survives a restart.
    /// </summary>
    int dirty;
    int maskedWordsFound;
    int secretWordsFound;
    /// <summary>
    /// One entry per achievement id: 1 means unlocked and 0 means locked.
    /// </summary>
    int[] unlocked = new int[NUM_ACHIEVEMENTS];

    float gameTime;
    /// <summary>
    /// Ids unlocked since the last Reset, oldest first; AchievementUnlocked drains them.
    /// </summary>
    List<int> newlyUnlocked = new List<int>();

    static achievementManager instance = null;
    public static achievementManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new achievementManager();
                // The first access creates the singleton and loads saved state, so later reads
                // start from what PlayerPrefs held.
                instance.Load();
            }
            return instance;
        }
    }

    //----------------------------------------
    //		PER GAME
    //----------------------------------------
    public void Reset()
    {
        // Restarts the puzzle clock and drops any notices not yet shown; lifetime counters and
        // flags are kept.
        gameTime = 0.0f;
        newlyUnlocked.Clear();
    }

    public void Update(float dt)
    {
        // dt is added as given, so the clock only advances while the caller keeps invoking Update.
        gameTime += dt;
    }

    /// <summary>
    /// 1 is a masked word, 2 a secret word.
    /// </summary>
    public void FindWordType(int type)
    {
        if (type == 1)
        {
            // Counts persist across puzzles, so the tenth masked word found over any number of
            // games unlocks WORD DETECTIVE.
            maskedWordsFound++;
            dirty = 1;
            Unlock(ACH_MASKED_WORD);
            if (maskedWordsFound >= 10)
                Unlock(ACH_MASKED_WORDS_10);
        }
        else if (type == 2)
        {
            secretWordsFound++;
            dirty = 1;
            Unlock(ACH_SECRET_WORD);
            if (secretWordsFound >= 10)
                Unlock(ACH_SECRET_WORDS_10);
            // gameTime is the sum of the Update deltas since the last Reset.
            if (gameTime <= QUICK_SECRET_TIME)
                Unlock(ACH_QUICK_SECRET);
        }
        // Saves even when nothing unlocked, because a counter changed.
        Save();
    }

    public void CheckScoreAchievement(int totalScore)
    {
        // The checks are independent rather than else-if, so a single score of 60000 unlocks all
        // three at once.
        if (totalScore >= 10000)
            Unlock(ACH_SCORE_10000);
        if (totalScore >= 25000)
            Unlock(ACH_SCORE_25000);
        if (totalScore >= 50000)
            Unlock(ACH_SCORE_50000);
    }

    public void CheckBonusStage(int multiplier)
    {
        // A jump straight to x5 unlocks x2, x3 and x5 together.
        if (multiplier >= 2)
            Unlock(ACH_BONUS_X2);
        if (multiplier >= 3)
            Unlock(ACH_BONUS_X3);
        if (multiplier >= 5)
            Unlock(ACH_BONUS_X5);
    }

    public void RefreshAchievements()
    {
        // Queries the save data manager on every call, so the result reflects map progress at the
        // moment of the call.
        int completed = saveDataManager.Instance.LevelMapData.CountLevelsCompleted();
        if (completed >= 1)
            Unlock(ACH_LISTS_1);
        if (completed >= 5)
            Unlock(ACH_LISTS_5);
        if (completed >= 25)
            Unlock(ACH_LISTS_25);
    }

    /// <summary>
    /// The next achievement unlocked since Reset, or -1 when none is left to show.
    /// </summary>
    public int AchievementUnlocked()
    {
        // Ids come back in unlock order; call repeatedly until -1 to show every pending notice.
        if (newlyUnlocked.Count == 0)
            return -1;
        int id = newlyUnlocked[0];
        newlyUnlocked.RemoveAt(0);
        return id;
    }

    void Unlock(int id)
    {
        // An id that is already unlocked returns here, so repeated checks neither queue another
        // notice nor write PlayerPrefs again.
        if (unlocked[id] == 1)
            return;
        unlocked[id] = 1;
        dirty = 1;
        newlyUnlocked.Add(id);
        Save();
        Debug.Log("Achievement unlocked: " + names[id]);
    }

    //----------------------------------------
    //		DISPLAY
    //----------------------------------------
    /// <summary>
    /// Display slot i (the list is built from the last slot down) to achievement id: unlocked ones
    /// first, locked ones last.
    /// </summary>
    public int GetAchOrder(int i)
    {
        // Example: with only ids 0 and 4 unlocked, the list is 0, 4, 1, 2, 3, 5 … 13, so slot 0
        // maps to 13, slot 12 to 4 and slot 13 to 0. Only flags equal to 0 or 1 get a place in the
        // list.
        List<int> order = new List<int>();
        for (int id = 0; id < NUM_ACHIEVEMENTS; id++)
            if (unlocked[id] == 1)
                order.Add(id);
        for (int id = 0; id < NUM_ACHIEVEMENTS; id++)
            if (unlocked[id] == 0)
                order.Add(id);
        return order[NUM_ACHIEVEMENTS - 1 - i];
    }

    public bool IsUnlocked(int i)
    {
        return unlocked[i] == 1;
    }

    public string GetAchievementName(int i)
    {
        return names[i];
    }

    public string GetAchievementDesc(int i)
    {
        return descriptions[i];
    }

    //----------------------------------------
    //		SAVE DATA
    //----------------------------------------
    public void ResetData()
    {
        maskedWordsFound = 0;
        secretWordsFound = 0;
        // Replacing the array returns every flag to 0.
        unlocked = new int[NUM_ACHIEVEMENTS];
        newlyUnlocked.Clear();
        // Marked dirty so that the emptied record is sent to the server.
        dirty = 1;
        Save();
    }

    void Load()
    {
        // Without a saved key the fields keep their defaults: zero counts, every achievement
        // locked, and not dirty.
        if (!PlayerPrefs.HasKey(DATA_KEY))
            return;
        int[] data = PlayerPrefsX.GetIntArray(DATA_KEY);
        // data[0], the stored version, is not read.
        dirty = data[1];
        maskedWordsFound = data[2];
        secretWordsFound = data[3];
        // The i + 4 bound stops at the end of a shorter stored array and leaves the later flags
        // unchanged.
        for (int i = 0; i < NUM_ACHIEVEMENTS && i + 4 < data.Length; i++)
            unlocked[i] = data[i + 4];
    }

    void Save()
    {
        // Four header ints followed by NUM_ACHIEVEMENTS flags, 18 ints in all.
        int[] data = new int[NUM_ACHIEVEMENTS + 4];
        data[0] = ACHIEVEMENT_DATA_VERSION;
        data[1] = dirty;
        data[2] = maskedWordsFound;
        data[3] = secretWordsFound;
        for (int i = 0; i < NUM_ACHIEVEMENTS; i++)
            data[i + 4] = unlocked[i];
        PlayerPrefsX.SetIntArray(DATA_KEY, data);
        // PlayerPrefs.Save writes to disk now, without waiting for the application to quit.
        PlayerPrefs.Save();
    }

    public string GetAchievmentsAsServerValue()
    {
        // Null tells the caller there is nothing new to upload.
        if (dirty != 1)
            return null;
        // Example: version 1, 3 masked, 0 secret and only the first two flags set gives
        // "1,3,0,11000000000000", one digit per achievement with no separators.
        string data = ACHIEVEMENT_DATA_VERSION + "," + maskedWordsFound + "," + secretWordsFound + ",";
        for (int i = 0; i < NUM_ACHIEVEMENTS; i++)
            data += unlocked[i].ToString();
        return data;
    }

    public void SetSavedToServer()
    {
        // Saving after clearing the flag keeps it cleared across a restart, so the same record is
        // not sent again.
        dirty = 0;
        Save();
    }

    public void RestoreData(string serverData)
    {
        // The first value, the version, is read and discarded.
        helper.GetCommaSeperatedValue(ref serverData, ",");
        maskedWordsFound = helper.GetCommaSeperatedValue(ref serverData, ",");
        secretWordsFound = helper.GetCommaSeperatedValue(ref serverData, ",");
        // Each remaining character is one flag; a shorter string leaves the later flags as they
        // were.
        for (int i = 0; i < NUM_ACHIEVEMENTS && i < serverData.Length; i++)
            unlocked[i] = (int)Char.GetNumericValue(serverData[i]);
        // Restored state already matches the server, so it is not marked for upload.
        dirty = 0;
        Save();
    }
}
