/*
 * Holds game-wide static state: level-state and game-type codes, debug and gameplay switches,
 * multiplayer settings, the current selection, and device and version details. initalise loads the
 * profile pictures once, and GetProfilePic reads them afterwards. Hint counts come from
 * saveDataManager's player data, and the user ID comes from playfabManager. GenerateUniqueDeviceID
 * picks its source by runtime platform and stores the result in m_UniqueDUID.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using TMPro;

public class globals 
{

    public static int currentMapScreenPage = -1;
    public static PuzzleData currentPuzzleData;

    /// <summary>
    /// Level states are plain int codes rather than an enum, so only 0 to 3 have names here.
    /// </summary>
    public const int LEVEL_STATE_UNPLAYED = 0;
    public const int LEVEL_STATE_WON = 1;
    public const int LEVEL_STATE_LOST = 2;
    public const int LEVEL_STATE_UNLOCKED = 3;


    /// <summary>
    /// Game types use the same scheme, with int codes 0 to 2.
    /// </summary>
    public const int GAME_TYPE_MATCH = 0;
    public const int GAME_TYPE_SORT = 1;
    public const int GAME_TYPE_SELECT = 2;

    /// <summary>
    /// The const switches are compiled into their callers and are fixed at build time, while the
    /// static bools below can be changed at runtime.
    /// </summary>
    public const bool RANDOMISE_BOARD = true;
    public const bool ALLOW_CLICK_TILE = false;
    public static bool UNLOCK_ALL_LEVELS = false;
    public static bool SKIP_GAME_CEREMONY = false;
    public static bool DISABLE_SAVING = false;
    public static bool ALWAYS_WIN_GAME = false;
    public const bool SHOW_LEVEL_NUMBER = false;
    public static bool ALLOW_UNLOCK_LEVELS = false;
    public static int UNLOCKS_BEFORE_WALL = 5;
    /// <summary>
    /// Measured in seconds: 6 × 60 × 60 = 21600.
    /// </summary>
    public static int UNLOCK_TIME = 21600; //6 hours
    public static bool SHORT_TIMER = false;

    public static string m_UniqueDUID = string.Empty;

    public static string m_iosVendorID = string.Empty;
    public static string m_iosAdID = string.Empty;

    public static int[] levelDetail_randomOrder = null;

    //board settings
    public static float GAME_TIME = 150.0f;
    public static bool is_single_player = true;
    public static bool multiplayerAIMatch = false;
    public static int multiplayerSeed = 0;
    public static int currentAIPlayer = 0;

    public static bool initialized = false;

    public static bool ShowInterstitialOnPlayLevel = false;
    public static int NumGamesPlayed = 0;

    //Multiplayer
    public static bool is_online_mode = false;
    public static bool multiplayerGame = false;
    public static bool[] multiplayer_activeGames;
    /// <summary>
    /// Measured in seconds: 24 × 60 × 60 = 86400.
    /// </summary>
    public static int MP_GAME_TIME = 86400; //real-time 24hrs
    public static bool freePlayMode;
    public static int selectedLevel;

    public static int selectedLevelIndex;

    public static int selectedDifficulty;

    //LevelDetail
    public static int levelDetail_currentList;

    public static bool isDailyChallenge;
    public static bool isHintAwardVideo;
    public static string debug_level_type;

    //gameplay
    public static bool returned_from_game;
    public static int level_EndState;

    //Version
    public static string m_VersionNumber;

    private static bool m_bAudioEnabled;

    public static int HintsUsed;

    public static Texture2D[] profilePics;
    public static Texture2D[] subjectIcons;

    public static void initalise()
    {
        // The flag is set before loading, so any later call returns at once, even if loading
        // failed.
        if (initialized) return;
        initialized = true;

        profilePics = new Texture2D[6];
        // The name is built with a fixed "0" prefix, so i=0 gives "ProfilePictures/Picture_01" and
        // i=5 gives "Picture_06". This keeps two-digit names only while the array holds fewer than
        // 10 entries.
        for (int i = 0; i < profilePics.Length; i++) profilePics[i] = Resources.Load<Texture2D>("ProfilePictures/Picture_0" + (i + 1));
    }

    public static Texture2D GetProfilePic(int index)
    {
        // There is no bounds check, so index must be 0 to 5, and initalise must have run first.
        return profilePics[index];
    }

    public static Texture2D GetSubjectIcon(int index)
    {
        // subjectIcons must be assigned before this is called, or indexing the null array throws.
        return subjectIcons[index];
    }

    public static int GetHints()
    {
        // This relies on the saveDataManager singleton and its PlayerData already existing.
        return saveDataManager.Instance.PlayerData.GetHints();
    }

    public static void resetLevelData()
    {
        // Like SaveLevelProgress, this only writes pending PlayerPrefs changes to disk.
        PlayerPrefs.Save();
    }

    public static void SaveLevelProgress()
    {
        PlayerPrefs.Save();
    }
    public static void GenerateUniqueDeviceID()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Reads Android's Settings.Secure "android_id" through JNI, using the current
            // activity's content resolver.
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");

            m_UniqueDUID = secure.CallStatic<string>("getString", contentResolver, "android_id");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else
        {
            // On iPhone neither branch assigns a value, so m_UniqueDUID keeps its earlier value,
            // which starts out empty.
            m_UniqueDUID = SystemInfo.deviceUniqueIdentifier;
        }
        
        Debug.Log("UNIQUE DEVICE ID = " + m_UniqueDUID);
    }

    public static string GetVersionNumberAsString()
    {
        return m_VersionNumber;
    }

    public static void SetVersionNumber(string version)
    {
        m_VersionNumber = version;
    }

    public static string GetUserID()
    {
        return playfabManager.Instance.PlayFabId;
    }
    
    public static void ResetGame()
    {
    }

    public static bool isKindle()
    {
        string name = SystemInfo.deviceModel;
        Debug.Log("Device Model = " + name);
        // Contains is case-sensitive, so only a model string with "Amazon" spelled exactly this
        // way counts.
        if (name.Contains("Amazon"))
            return true;
        else
            return false;
    }

    public static string GetLevelTheme(int iLevel)
    {
        return "NOT DONE";
    }


}
