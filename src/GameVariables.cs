using UnityEngine;

/// <summary>Acts as a container for all we know at compiled time</summary>
[CreateAssetMenu(fileName = "GameVariables", menuName = "GameVariables", order = 100)]
public sealed class GameVariables : ScriptableObject
{
    private const string k_settingsFile = "GameVariables";
    private const string k_defaultSettings = "GameVariables_Default";

    public string DevelopmentVersion;
    public string gameName;

    [Header("Multiplayer")]
    [Tooltip("Time to wait for another player before starting an AI Match")]
    public int JoinRandomWaitTime;
    public int KittyStartValue;
    public int KittyMaxValue;
    public int KittyIncreaseValue;
    public float KittyIncreaseTimer;

    public float aiRandomAnswerMin;
    public float aiRandomAnswerMax;
    public float aiLastWordMinTime;
    public int aiSecretChance;

    [Header("Debug")]
    public bool EnableDebugPanel;
    public bool TestMultiplayerLocal;
    public bool TestAI;
    public bool DisableAudio;
    public bool ForceLiteModeOn;
    public bool ForceLiteModeOff;

    /// <summary>
    /// Cached after the first call to Instance, so the assets are loaded only once.
    /// </summary>
    static GameVariables s_instance = null;

    /// <summary>Used to initialise our singleton</summary>
    public static GameVariables Instance()
    {
        // Loads the "GameVariables" asset and falls back to "GameVariables_Default" if it is
        // absent. One of the two must exist under a Resources folder.
        if (s_instance == null)
        {
            // load the asset if it exists (Editor only)
            GameVariables config = Resources.Load(k_settingsFile) as GameVariables;

            // if above failed, should always load
            if (config != null)
            {
                s_instance = config;
            }
            else
            {
                config = Resources.Load(k_defaultSettings) as GameVariables;
                s_instance = config;
            }

            // auto set debug settings
            // note that this should disable the debug panel on Game Manager (scene)
            if (!Debug.isDebugBuild)
            {
                // Outside debug builds every debug switch is forced off on the loaded asset,
                // whatever the asset holds.
                config.EnableDebugPanel = false;
                config.TestMultiplayerLocal = false;
                config.TestAI = false;
                config.DisableAudio = false;
                config.ForceLiteModeOn = false;
                config.ForceLiteModeOff = false;
            }
        }

        return s_instance;
    }
}
