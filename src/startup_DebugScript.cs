/*
 * Copies inspector toggles for testing into static flags on globals when the scene starts, and can
 * reset the tutorial item so that the tutorial shows again.
 */
using UnityEngine;

public class startup_DebugScript : MonoBehaviour
{
    public bool UnlockAllLevels = false;
    public bool SkipGameCeremony = false;
    public bool AlwaysWinGame = false;
    public bool EnableTutorial = false;
    public bool DisableSaving = false;
    public bool AllowUnlockLevels = false;
    public bool shortTimer = false;
    // Use this for initialization
    void Start()
    {
        // The flags are written only in Start, so code that reads them earlier sees their previous
        // values.
        globals.SKIP_GAME_CEREMONY = SkipGameCeremony;
        globals.DISABLE_SAVING = DisableSaving;
        globals.UNLOCK_ALL_LEVELS = UnlockAllLevels;
        globals.ALWAYS_WIN_GAME = AlwaysWinGame;
        globals.ALLOW_UNLOCK_LEVELS = AllowUnlockLevels;
        globals.SHORT_TIMER = shortTimer;
        if (EnableTutorial)
        {
            // Resets the tutorial item to 0 so the tutorial runs again.
            Inventory.Instance.SetItem(InventoryItem.kiTutorialDisplayed, 0);
        }
    }

    void Update()
    {

    }
}
