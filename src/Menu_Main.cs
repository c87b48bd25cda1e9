/*
 * Runs the main menu. Start resets the multiplayer and friend-challenge state, starts listening
 * for attribution rewards, shows the banner ad and activates dailyPanelHide when today's challenge
 * is done. Each button handler is ignored while lockMenu is set; otherwise it sets lockMenu,
 * stores a scene in goToScene and plays an animation. AnimationEnded then loads the stored scene.
 * Update pulses one button at a time until the menu locks, and the overlay callbacks lock and
 * unlock the menu, checking for a friend challenge when the overlay closes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CoreFramework;

public class Menu_Main : MonoBehaviour
{
    public GameObject dailyPanelHide;
    [SerializeField]
    FrameworkOverlay.OverlayButtonComponent m_overlayButton;


    string goToScene = string.Empty;

    /// <summary>
    /// Set by every handler that starts a transition or opens the overlay. It blocks the other
    /// handlers and pauses the pulse cycle until OnOverlayClosed or OverlayClosed clears it.
    /// </summary>
    bool lockMenu = false;
    /// <summary>
    /// The first pulse comes after 3 seconds, and later ones every PULSE_DELAY seconds.
    /// </summary>
    float pulseTimer = 3.0f;

    const float PULSE_DELAY = 9.0f;
    /// <summary>
    /// 0 pulses the daily button, 1 the campaign button and 2 the store button.
    /// </summary>
    int pulseButtonState = 0;

    bool completedDailyChallenge = false;
    Animator menuAnimator;

    FrameworkOverlay.MultiplayerService m_multiplayerService;
    FrameworkOverlay.AttributionService m_attributionService;


    // Use this for initialization
    void Start ()
    {
        m_multiplayerService = GlobalDirector.Service<FrameworkOverlay.MultiplayerService>();
        m_attributionService = GlobalDirector.Service<FrameworkOverlay.AttributionService>();

        m_multiplayerService.ResetFriendChallenge();

        //Watch for attribution rewards
        m_attributionService.ListenForRewards( null );

        globals.multiplayerAIMatch = false;

        globals.multiplayerGame = false;

        if (MusicPlayer.Instance != null) {
            MusicPlayer.Instance.PlayFrontendMusic( true );
        }

        menuAnimator = GetComponent<Animator>();
        
        GlobalDirector.Service<FrameworkOverlay.AdService>().ShowBanner();

        completedDailyChallenge = saveDataManager.Instance.CompletedDailyChallenge();
        if( completedDailyChallenge )
        {
            dailyPanelHide.SetActive(true);
        }

        //Setup callbacks from overlay button (overlay opened and closed) for logic to know what state the overal is in
        m_overlayButton.OnOverlayOpened += OverlayClicked;
        m_overlayButton.OnOverlayClosed += OverlayClosed;

        //Show the first message from the internal / configured messages
        FrameworkOverlay.UserMessageService l_userMessage = GlobalDirector.Service<FrameworkOverlay.UserMessageService>();
        if ( l_userMessage.HasNews() == true )
        {
            l_userMessage.DisplayFirstMessage( null );
        }
    }

    private void OnDestroy()
    {
        // Stops listening for rewards only while GlobalDirector still has an instance.
        if( GlobalDirector.HasInstance() == true )
        {
            m_attributionService.StopListeningForRewards( null );
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (lockMenu) {
			return;
		}

        pulseTimer -= Time.deltaTime;
        if ( pulseTimer <= 0.0f ) {
            // When the daily challenge is done, state 0 steps to 1 and the campaign pulse plays in
            // the same tick. State 2 then wraps back to 0, so campaign and store alternate.
            // Otherwise the order is daily, campaign, store.
            if (pulseButtonState == 0) {
                //daily button, If completed animation remains for the level otherwise it goes back to state 0
                if ( completedDailyChallenge )
                    pulseButtonState++;
                else
                    menuAnimator.Play("WB_Daily_Pulse");
            }
            if (pulseButtonState == 1) {
                menuAnimator.Play("WB_Campaign_Pulse");
            }
            if (pulseButtonState == 2) {
                menuAnimator.Play("WB_MainMenu_Store_Pulse");
            }

            pulseButtonState ++;
            if( pulseButtonState > 2 ) {
                pulseButtonState = 0;
            }
            pulseTimer = PULSE_DELAY;
        }
    }

    public void StartSinglePlayer() {
		if (lockMenu) {
			return;
		}
        globals.multiplayerGame = false;

        AudioManager.Instance.PlayClip( "ButtonSimple" );

        lockMenu = true;

        globals.isDailyChallenge = false;

        goToScene = "Menu_MapScreen";
        menuAnimator.Play("WB_MainMenu_Campaign_Select");

    }

    public void DailyChallengeClicked()
    {
		if (lockMenu) {
			return;
		}

        globals.multiplayerGame = false;

        AudioManager.Instance.PlayClip( "ButtonSimple" );

        // A finished daily challenge only shows a notice and leaves the menu unlocked.
        if (completedDailyChallenge) {
            popupManager.Instance.PopupNotification( "You have played today’s challenge. Come back tomorrow for a new puzzle." );
        }
        else {
			lockMenu = true;

            globals.isDailyChallenge = true;
            // Daily challenges always use difficulty 2 and the level chosen by the save manager,
            // mapped to its puzzle order index.
            globals.selectedDifficulty = 2;
            globals.selectedLevel = saveDataManager.Instance.DailyChallengeLevel();
            globals.selectedLevelIndex = dataStore.Instance.GetPuzzleOrderFromIndex(globals.selectedLevel);

            menuAnimator.Play("WB_MainMenu_Daily_Select");

			goToScene = "Gameboard_2d_Layout";
			if (MusicPlayer.Instance != null) {
				MusicPlayer.Instance.PlayFrontendMusic( false );
			}

            FrameworkOverlay.MetricsService l_metricsService = GlobalDirector.Service<FrameworkOverlay.MetricsService>();
            l_metricsService.LogEvent( "DailyPlay", "Level" + globals.selectedLevelIndex );
        }
    }

    public void StoreClicked() {
		if (lockMenu) {
			return;
		}

		AudioManager.Instance.PlayClip( "ButtonSimple" );

        menuAnimator.Play("WB_MainMenu_Store");
        lockMenu = true;
		goToScene = "Menu_Store";
    }

    public void PlayFriendsClicked()
    {
		if (lockMenu) {
			return;
		}

		AudioManager.Instance.PlayClip( "ButtonSimple" );

		lockMenu = true;

        // PlayAnimation is given OpenOverlayFriend as its callback. OpenOverlayFriend opens the
        // friends page with OnOverlayClosed as the close callback.
        menuAnimator.PlayAnimation("MP_Menu_Main_PlayFriends_Select", OpenOverlayFriend );
    }

    public void OpenOverlayFriend()
    {
        FrameworkOverlay.OverlayLocalDirector.ShowOverlay(this.OnOverlayClosed, FrameworkOverlay.PageType.Friends, null);
    }

    public void OnOverlayClosed()
    {
        string l_fcName = m_multiplayerService.GetFriendChallengeID();
        // A non-empty friend challenge ID sends the game to the join-room scene with difficulty 2
        // and keeps the menu locked. Otherwise the menu is unlocked.
        if (l_fcName != string.Empty)
        {
            //start the game for the Friend Challenge Name.

            globals.isDailyChallenge = false;
            globals.selectedDifficulty = 2;

            goToScene = "Multiplayer_JoinRandomRoom";
            lockMenu = true;
            menuAnimator.Play("WB_MainMenu_Outro");
        }
        else
        { 
            lockMenu = false;
        }
    }

    public void PlayRandomClicked()
    {
		if (lockMenu) {
			return;
		}

        globals.multiplayerGame = true;

		AudioManager.Instance.PlayClip( "ButtonSimple" );

        menuAnimator.Play("MP_Menu_Main_Quick_Versus_Select");
		lockMenu = true;

        // The local multiplayer test flag sends the game straight to the board scene, skipping the
        // join-room scene.
        if ( GameVariables.Instance().TestMultiplayerLocal ) {
			goToScene =  "Gameboard_2d_Layout";
		}
		else {
            globals.isDailyChallenge = false;
            globals.selectedDifficulty = 2;

            goToScene = "Multiplayer_JoinRandomRoom";
        }
    }

    public void OptionsClicked() {
		if (lockMenu) {
			return;
		}

		AudioManager.Instance.PlayClip( "ButtonSimple" );

		menuAnimator.Play("WB_MainMenu_Exit_Button");
		lockMenu = true;

		goToScene = "Menu_Options";
    }

    public void OverlayClicked()
    {
        if ( lockMenu == true )
        {
            return;
        }

        AudioManager.Instance.PlayClip("ButtonSimple");

        lockMenu = true;
    }

    /// <summary>
    /// Unlocks the menu first; OnOverlayClosed may then lock it again if a friend challenge is
    /// pending.
    /// </summary>
    public void OverlayClosed()
    {
        lockMenu = false;

        OnOverlayClosed();
    }

    /// <summary>
    /// Loads whichever scene the last accepted handler stored in goToScene.
    /// </summary>
    public void AnimationEnded() {
		SceneManager.LoadScene( goToScene );
	}

	public void PlayAudioClip( string clipId ) {
		AudioManager.Instance.PlayClip( clipId );
	}
}
