/*
 * Drives the level map scene. Start resets the single-player globals, focuses and builds the
 * scroll view, and may offer the rate-app popup. Scroll events from the snap control are forwarded
 * to Menu_MapScreenScrollScript, while m_bScrollMoving tracks whether a drag is in progress.
 * Choosing a level starts the overlay's outro and a 2.5-second countdown in Update, after which
 * the chosen level is written to globals and the gameboard or tutorial scene loads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu_MapScreenScript : MonoBehaviour {

    bool m_bScrollMoving;

    Menu_MapScreenScrollScript m_ScrollView;

    float m_fExitTimer;
    /// <summary>
    /// Zero until LevelSelected sets it; any non-zero value makes Update run the exit countdown and
    /// makes Exiting report true.
    /// </summary>
    int m_iExitState;
    int m_iLevelSelected;

    // Use this for initialization
    void Start()
    {
        CoreFramework.GlobalDirector.Service<FrameworkOverlay.AdService>().HideBanner();

        if (MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.PlayFrontendMusic(true);
        }

        if (!globals.initialized)
        {
            globals.initalise();
        }

        globals.is_single_player = true;
        globals.is_online_mode = false;

        m_fExitTimer = 0.0f;

        m_bScrollMoving = false;

		// Needs a scene object named exactly "Vertical Scroll Snap" carrying the scroll script;
		// focus is set here, before Init builds the rows.
		m_ScrollView = GameObject.Find ("Vertical Scroll Snap").GetComponent<Menu_MapScreenScrollScript> ();
        m_ScrollView.SetFocusLevel (saveDataManager.Instance.LevelMapData.GetLastUnlockedLevel());

        // Marks every level below the last unlocked one as unlocked in the promo data, e.g. a last
        // unlocked level of 5 marks levels 0 to 4.
        for (int i = 0; i < saveDataManager.Instance.LevelMapData.GetLastUnlockedLevel(); ++i)
        {
            saveDataManager.Instance.promoData.SetLevelUnlocked(i);
        }
        
        if (globals.selectedLevel != -1)
        {
            // When the level after the one just played is available, focus moves to the played
            // level's row of three, e.g. level 7 gives row 2.
            if (saveDataManager.Instance.LevelMapData.LevelMap_LevelStates[globals.selectedLevel + 1] == MapScreen_LevelButtonScript.LEVEL_BUTTON_STATE_LOCKED_AVAILABLE)
            {
                m_ScrollView.SetFocusLevel(globals.selectedLevel / 3);
            }
            CheckRateApp();
        }
        else
        {
		    CheckRateApp();
        }

		m_ScrollView.Init ();	
    }

    void Awake()
    {
    }

    void CheckRateApp()
    {
        // -1 turns the prompt off; otherwise the popup only shows when this value equals the last
        // unlocked level.
        int rateState = saveDataManager.Instance.PlayerData.GetRateState();
        if (rateState == -1)
        {
            return;
        }  

        if (Inventory.Instance.HasItem(InventoryItem.kiRateAppLastDisplayed, false))
        {
            int lastShownPopupTime = Inventory.Instance.GetItem(InventoryItem.kiRateAppLastDisplayed).GetNumItems();
            int currentTime = helper.GetCurrentTimestamp();
            int timePassed = currentTime - lastShownPopupTime;
            if(timePassed < 86400)
            {
                return;
            }
        }
        // The timestamp is refreshed before the level comparison, so each check that gets this far
        // starts a new 86400 wait whether or not the popup then appears.
        Inventory.Instance.SetItem(InventoryItem.kiRateAppLastDisplayed, helper.GetCurrentTimestamp());

        int lastLevel = saveDataManager.Instance.LevelMapData.GetLastUnlockedLevel();
        if ( rateState == lastLevel )
        {
            popupManager.Instance.PopupRateApp();
        }
    }

    // Update is called once per frame
    void Update () {
        if (m_iExitState != 0)
        {
            // The scene load happens on the first frame the timer drops below zero.
            m_fExitTimer -= Time.deltaTime;
            if (m_fExitTimer < 0.0f)
            {
                globals.selectedLevel = m_iLevelSelected;
                globals.selectedLevelIndex = dataStore.Instance.GetPuzzleOrderFromIndex (m_iLevelSelected);
                globals.selectedDifficulty = (int)helper.Difficulty.Medium;
                globals.isDailyChallenge = false;

                if (MusicPlayer.Instance != null)
                {
                    MusicPlayer.Instance.PlayFrontendMusic(false);
                }

                // Level 0 goes to the tutorial scene only while the inventory lacks the
                // tutorial-shown item.
                if (globals.selectedLevel == 0 && !Inventory.Instance.HasItem(InventoryItem.kiTutorialDisplayed, false))
                {
                    SceneManager.LoadScene("Menu_Tutorial");
                }
                else
                {
                    SceneManager.LoadScene("Gameboard_2d_Layout");
                }
 
            }
        }

	}

    public void LevelSelected( int iLevelSelected )
    {
        // The overlay starts its outro now, and the scene change waits on the timer, which gives
        // that animation 2.5 seconds to play.
        GameObject.Find("UI_Overlay").GetComponent<Menu_MapScreenUIOverlayScript>().Exit();

        m_iLevelSelected = iLevelSelected;
        m_iExitState = 1;
        m_fExitTimer = 2.5f;
    }

    // event functions take the arguments according too the event type:

    public void SelectionChangeStartEvent()
    {
        m_bScrollMoving = true;
        m_ScrollView.ScrollMoving ();
    }

	public void SelectionPageChangedEvent( int page )
    {
         m_ScrollView.PageChanged (page, false);	
	}
	
	public void SelectionChangeEndEvent( int page, bool shouldClick )
    {      
        m_bScrollMoving = false;
        m_ScrollView.PageSettled ( page, shouldClick  );
	}

    public bool IsScrollMoving()
    {
        return m_bScrollMoving;
    }

    public bool Exiting()
    {
        return m_iExitState != 0;
    }

    public void ExitClicked()
    {
        SceneManager.LoadScene("Menu_Main_Layout");
    }

    public float GetScrollPos()
    {
        return m_ScrollView.GetScrollPos();
    }
}
