/*
 * Drives one level tile on the map screen through five saved states, from locked to completed.
 * Setup reads the saved state for its index and raises it when unlocking is forced or a level pack
 * is owned. It also fills in the info banner. Activate, Enter, Exit and SetFocus then pick the
 * Animator clip for the current state. OnPointerDown and OnPointerUp detect a tap and route it to
 * Clicked, which unlocks the tile, offers a credit purchase, shows a notice or passes the index to
 * the Menu_MapScreenScript on the parent Canvas. UnlockTile is the shared path that saves the new
 * state and logs analytics and metrics.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using CoreFramework;

public class MapScreen_LevelButtonScript : MonoBehaviour, 
    IPointerUpHandler,
    IPointerDownHandler {

	public Text levelPackNumber;
	public GameObject levelPackImage;
	public Text levelPackText;
    public GameObject lockedTimeIcon;
    public GameObject lockedIcon;

	/// <summary>
	/// The values are ordered. Setup here and Menu_LevelDetailScript compare against
	/// LEVEL_BUTTON_STATE_UNLOCKED with &lt; and &gt;=, so both complete states count as open, and
	/// any new state must keep this order.
	/// </summary>
	public const int LEVEL_BUTTON_STATE_LOCKED_UNAVAILABLE = 0;
	public const int LEVEL_BUTTON_STATE_LOCKED_AVAILABLE = 1;
	public const int LEVEL_BUTTON_STATE_UNLOCKED = 2;
	public const int LEVEL_BUTTON_STATE_COMPLETE = 3;
	public const int LEVEL_BUTTON_STATE_COMPLETED = 4;

	private int m_iLevelIndex;
	private int m_iState;
	private bool m_bOnFocus = false;
    /// <summary>
    /// Stays false until Enter runs. Before that, SetFocus records focus but plays no clip.
    /// </summary>
    private bool m_bActive = false;
    private bool m_bTappedWhenStationary = false;
    private float m_holdTime = -1f;
    private float m_scrollPos = 0f;
    private Vector2 pointerDownPosition = Vector2.zero;

    private UnityEngine.UI.Extensions.ScrollSnapBase ScrollRectParent;

    private Menu_MapScreenScript m_Main;
	private Text m_LevelThemeText;

	int packLevelIndex;
	bool isLevelPack = false;

    /// <summary>
    /// UnlockTile sets this so that the next Enter in the unlocked state plays Transition_Unlock
    /// once instead of the normal entry clip. Enter then clears it.
    /// </summary>
    private bool wasUnlocked = false;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Setup( int iLevelIndex ) {
		if ( GetComponentInParent<UnityEngine.UI.Extensions.ScrollSnapBase>() != null )
        {
            ScrollRectParent = GetComponentInParent<UnityEngine.UI.Extensions.ScrollSnapBase>();
		}

		m_iLevelIndex = iLevelIndex;
        lockedTimeIcon.SetActive(false);

        // The saved array is indexed directly by iLevelIndex, so the index must lie within
        // LevelMap_LevelStates.
        m_iState = saveDataManager.Instance.LevelMapData.LevelMap_LevelStates[iLevelIndex];
        // This flag replaces any saved state with UNLOCKED, including the complete states.
        if( globals.UNLOCK_ALL_LEVELS ) {
            m_iState = LEVEL_BUTTON_STATE_UNLOCKED;
        }

		int dispLevel = iLevelIndex+1;
		levelPackNumber.text = dispLevel.ToString();
		packLevelIndex = -1;
		// Indexes 99–124, 125–150 and 151–176 map to packs 0, 1 and 2. For example, index 130
		// (shown as level 131) gives pack 1. Above 176, packLevelIndex stays -1.
		if( iLevelIndex > 98 ) {
			if( m_iState < LEVEL_BUTTON_STATE_UNLOCKED ) {
				if( iLevelIndex >= 99 && iLevelIndex <= 124 ) {
					packLevelIndex = 0;
				}
				if( iLevelIndex >= 125 && iLevelIndex <= 150 ) {
					packLevelIndex = 1;
				}
				if( iLevelIndex >= 151 && iLevelIndex <= 176 ) {
					packLevelIndex = 2;
				}

				// Set for every not-yet-unlocked index above 98, even when the purchase check
				// below then unlocks the tile. Clicked uses it only to choose the wording of the
				// locked notice.
				isLevelPack = true;

				if( saveDataManager.Instance.purchases.HasPurchasedItem( packLevelIndex ) ) {
					m_iState = LEVEL_BUTTON_STATE_UNLOCKED;
				}
				else {
					levelPackImage.SetActive( true );
					levelPackText.text = "LOCKED LEVEL PACK (PACK "+packLevelIndex+")";
				}
			}
		}

		// The InfoBackground child is shown first and hidden again at the end for every state
		// except the two locked ones.
		transform.Find( "InfoBackground" ).gameObject.SetActive( true );
		m_LevelThemeText = transform.Find( "InfoBackground" ).transform.Find( "Text" ).GetComponent<Text>();
		if( m_iState == LEVEL_BUTTON_STATE_LOCKED_UNAVAILABLE ) {
			m_LevelThemeText.text = "LOCKED";
		}
		else if( m_iState == LEVEL_BUTTON_STATE_LOCKED_AVAILABLE ) {
			// If unlocks are still left, a ready-to-unlock tile is unlocked during Setup itself
			// through UnlockTile, which saves the state and adds to the unlock count. If none are
			// left, the tile shows the wait time and the timer icon instead.
			int nUnlockedLevels = saveDataManager.Instance.TimeData.LevelUnlocksLeft();
			if ( nUnlockedLevels == 0 ){
				m_LevelThemeText.text = "WAIT "+saveDataManager.Instance.TimeData.GetTimeToUnlock()+" TO UNLOCK. TAP FOR MORE INFO";
				m_LevelThemeText.fontSize = 40;
				lockedTimeIcon.SetActive( true );
                lockedIcon.SetActive(false);
			} else {
				UnlockTile();
			}
		}
		else {
			transform.Find( "InfoBackground" ).gameObject.SetActive( false );
		}
    }

	/// <summary>
	/// Plays the resting clip for the current state without changing m_bActive or saved data.
	/// </summary>
	public void Activate() {
		switch( m_iState ) {
			case LEVEL_BUTTON_STATE_LOCKED_UNAVAILABLE:	GetComponent<Animator>().Play( "Locked_Idle" ); break;
			case LEVEL_BUTTON_STATE_LOCKED_AVAILABLE:		GetComponent<Animator>().Play( "Locked_Idle_Ready_Unlock" ); break;
			case LEVEL_BUTTON_STATE_UNLOCKED:		GetComponent<Animator>().Play( "Unlocked_Idle" ); break;
			case LEVEL_BUTTON_STATE_COMPLETE:		
			case LEVEL_BUTTON_STATE_COMPLETED:	GetComponent<Animator>().Play( "Complete_Idle" ); break;
		}
	}

	/// <summary>
	/// Marks the tile active so that later SetFocus calls animate. The entry clip is chosen from
	/// the state, m_bOnFocus and wasUnlocked.
	/// </summary>
	public void Enter() {
        m_bActive = true;
        switch ( m_iState ) {
            case LEVEL_BUTTON_STATE_LOCKED_UNAVAILABLE: GetComponent<Animator>().Play("Locked_Enter"); break;
            case LEVEL_BUTTON_STATE_LOCKED_AVAILABLE: GetComponent<Animator>().Play("Locked_Enter_Ready_To_Unlock_Focus"); break;
            case LEVEL_BUTTON_STATE_UNLOCKED:
                if ( wasUnlocked )
                    GetComponent<Animator>().Play("Transition_Unlock");
                else {
                    if ( m_bOnFocus ) GetComponent<Animator>().Play("Unlocked_Enter_Focus");
                    else GetComponent<Animator>().Play("Unlocked_Enter");
                }
                wasUnlocked = false;
                break;
            // Plays the transition clip and moves the saved state to COMPLETED. This button's own
            // m_iState stays COMPLETE.
            case LEVEL_BUTTON_STATE_COMPLETE:
                GetComponent<Animator>().Play("Unlocked_ToCompleteTransition_Enter");
                saveDataManager.Instance.SetLevelState(m_iLevelIndex, LEVEL_BUTTON_STATE_COMPLETED);
                break;
            case LEVEL_BUTTON_STATE_COMPLETED:
                if (m_bOnFocus) GetComponent<Animator>().Play("Complete_Enter_Focus");
                else GetComponent<Animator>().Play("Complete_Enter");
                break;
        }
    }

	/// <summary>
	/// Passed to PopupPurchase as the callback in Clicked. Does nothing when enoughCredits is
	/// false. The unlock allowance is reset before UnlockTile runs, so the AddUnlockLevelCount
	/// inside UnlockTile lands after the reset.
	/// </summary>
	public void PurchaseUnlockTile( bool enoughCredits, int credits ) {
		if( enoughCredits ) {
			saveDataManager.Instance.TimeData.ResetLevelUnlocks();
			UnlockTile();

			AnalyticsManager.Instance.PurchaseLevelUnlock( m_iLevelIndex );

            FrameworkOverlay.MetricsService l_metricsService = GlobalDirector.Service<FrameworkOverlay.MetricsService>();
            l_metricsService.LogSinkCreditsEvent(credits, FrameworkOverlay.MetricsIdentifiers.k_typeGameplay, FrameworkOverlay.MetricsIdentifiers.k_levelUnlock);
        }
    }

	/// <summary>
	/// Shared unlock path for Setup, Clicked and both purchase methods. It hides the banner and
	/// timer icon, sets UNLOCKED and wasUnlocked, and saves the state. Then it logs analytics with
	/// the current timestamps, adds to the unlock count and logs an Unlock metric.
	/// </summary>
	public void UnlockTile() {
		transform.Find( "InfoBackground" ).gameObject.SetActive( false );
		GetComponent<Animator>().Play("Transition_Unlock");
        m_iState = LEVEL_BUTTON_STATE_UNLOCKED;
		lockedTimeIcon.SetActive( false );
        wasUnlocked = true;

		saveDataManager.Instance.SetLevelState( m_iLevelIndex, m_iState );

        AnalyticsManager.Instance.UnlockMapLevel( m_iLevelIndex, helper.GetCurrentTimestamp(), System.DateTime.UtcNow.ToString() );
        saveDataManager.Instance.TimeData.AddUnlockLevelCount();

        FrameworkOverlay.MetricsService l_metricsService = GlobalDirector.Service<FrameworkOverlay.MetricsService>();
        l_metricsService.LogEvent( "Unlock", "Level_" + m_iLevelIndex );
    }

	/// <summary>
	/// Both locked states share one exit clip, and both complete states share another.
	/// </summary>
	public void Exit() {
		switch( m_iState ) {
			case LEVEL_BUTTON_STATE_LOCKED_UNAVAILABLE:		GetComponent<Animator>().Play( "Locked_Exit" ); break;
			case LEVEL_BUTTON_STATE_LOCKED_AVAILABLE:		GetComponent<Animator>().Play( "Locked_Exit" ); break;
			case LEVEL_BUTTON_STATE_UNLOCKED:		GetComponent<Animator>().Play( "Unlocked_Exit" ); break;
			case LEVEL_BUTTON_STATE_COMPLETE:		
			case LEVEL_BUTTON_STATE_COMPLETED:	GetComponent<Animator>().Play( "Complete_Exit" ); break;
		}
	}

    /// <summary>
    /// Focus is stored even while the tile is inactive, so that Enter can pick its focus variant.
    /// Clips play only after Enter has set m_bActive, and only when bSetAnim is true.
    /// </summary>
    public void SetFocus(bool bFocus, bool bSetAnim=false)
    {
        m_bOnFocus = bFocus;

        Debug.Log("Set Focus = " + bFocus);

        if ( m_bActive == false ) { return;  }

		if( bSetAnim ) {
			switch( m_iState ) {
				case LEVEL_BUTTON_STATE_LOCKED_UNAVAILABLE:		
					if( m_bOnFocus ) {
						GetComponent<Animator>().Play( "Locked_Focus" );
					}
					else {
						GetComponent<Animator>().Play( "Locked_Idle" );
					}
					break;
				// The ready-to-unlock tile plays the same clip whether it gains or loses focus.
				case LEVEL_BUTTON_STATE_LOCKED_AVAILABLE:		GetComponent<Animator>().Play( "Locked_Focus_Ready_Unlock" ); break;
				case LEVEL_BUTTON_STATE_UNLOCKED:		
					if( m_bOnFocus ) {
						GetComponent<Animator>().Play( "Unlocked_Focus" );
					}
					else {
						GetComponent<Animator>().Play( "Unlocked_Idle" );
					}
					break;
				case LEVEL_BUTTON_STATE_COMPLETE:		
				case LEVEL_BUTTON_STATE_COMPLETED:	
					if( m_bOnFocus ) {
						GetComponent<Animator>().Play( "Complete_Focus" );
					}
					else {
						GetComponent<Animator>().Play( "Complete_Idle" );
					}
					break;
			}
		}
    }

	public void Clicked( bool ignoreFocus=false ) {
        AudioManager.Instance.PlayClip("ButtonThemeSelect");

        switch ( m_iState ) {
			case LEVEL_BUTTON_STATE_LOCKED_UNAVAILABLE:		

                // With ALLOW_UNLOCK_LEVELS set, even an unavailable tile unlocks on tap. Otherwise
                // a notice is shown, worded according to isLevelPack.
                if ( globals.ALLOW_UNLOCK_LEVELS ) {
                    UnlockTile();
                }
                else {
                    if ( isLevelPack ) {
                        popupManager.Instance.PopupNotification("This level is part of a puzzle pack which can be unlocked by purchasing from the store menu");
                    }
                    else {
                        popupManager.Instance.PopupNotification("This level is locked. Complete a puzzle on the previous level to unlock.");
                    }
                }
				break;
			case LEVEL_BUTTON_STATE_LOCKED_AVAILABLE:		

				// no unlocks available
				if( saveDataManager.Instance.TimeData.LevelUnlocksLeft() <= 0 ) {
					// When no unlocks are left, PurchaseUnlockTile is handed to the purchase popup
					// together with the 10-credit price. When unlocks remain, the tile unlocks at
					// no cost.
					string message = ("MORE PUZZLES AVAILABLE IN "+saveDataManager.Instance.TimeData.GetTimeToUnlock()+".\n\nUNLOCK PUZZLES NOW FOR 10 CREDITS?");
					popupManager.Instance.PopupPurchase( message, PurchaseUnlockTile, 10 );
				}
				else {
					UnlockTile();
				}
				break;
			case LEVEL_BUTTON_STATE_UNLOCKED:
                Debug.Log("LEVEL_BUTTON_STATE_UNLOCKED");
				GetComponent<Animator>().Play( "Unlocked_Touch" );
                Debug.Log("PLAY CLIP");
                Debug.Log("LevelSelected");
                // Reports the level index to the Menu_MapScreenScript on the parent Canvas.
                // Complete tiles take the same path below.
                GetComponentInParent<Canvas>().GetComponent<Menu_MapScreenScript>().LevelSelected( m_iLevelIndex ); 
                break;
			case LEVEL_BUTTON_STATE_COMPLETE:		
			case LEVEL_BUTTON_STATE_COMPLETED:	
				GetComponent<Animator>().Play( "Complete_Touch" ); 
				GetComponentInParent<Canvas>().GetComponent<Menu_MapScreenScript>().LevelSelected( m_iLevelIndex ); 
				break;
		}
	}

	/// <summary>
	/// Spends a fixed 20 credits. Only when UseCredits succeeds is the tile unlocked and the spend
	/// logged; otherwise a notice is shown.
	/// </summary>
	public void PurchaseUnlock() {
        if (saveDataManager.Instance.PlayerData.UseCredits(20)) {
            UnlockTile();

            FrameworkOverlay.MetricsService l_metricsService = GlobalDirector.Service<FrameworkOverlay.MetricsService>();
            l_metricsService.LogSinkCreditsEvent(20, FrameworkOverlay.MetricsIdentifiers.k_typeGameplay, FrameworkOverlay.MetricsIdentifiers.k_levelUnlock);
        }
        else {
			popupManager.Instance.PopupNotification( "You do not have enough credits to unlock this level." );
		}
	}

	/// <summary>
	/// Plays the ready-to-unlock focus clip whatever the current state is.
	/// </summary>
	public void OnFocus() {
		GetComponent<Animator>().Play( "Locked_Focus_Ready_Unlock" );
	}

	public void LeaveFocus() {
	} 

	#region Button Action Events

    /// <summary>
    /// A release within 4 units of the press position counts as a tap, so a drag that scrolls the
    /// map does not click. Taps are also dropped while the map screen reports that it is exiting.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData) {
        float dist = Vector2.Distance(pointerDownPosition, eventData.position);
        Debug.Log("OnPointerUp - dist = " + dist.ToString());

        if (dist < 4.0f) {
            if ( GetComponentInParent<Canvas>().GetComponent<Menu_MapScreenScript>().Exiting() == false ) {
                Clicked( false );
            }
        }
    }

    /// <summary>
    /// Records the press position that OnPointerUp measures against. It also records whether the
    /// map scroll was still, the press time and the scroll position at that moment.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        pointerDownPosition = eventData.position;
        m_bTappedWhenStationary = (GetComponentInParent<Canvas>().GetComponent<Menu_MapScreenScript>().IsScrollMoving() == false);
        m_holdTime = Time.time;
        m_scrollPos = GetComponentInParent<Canvas>().GetComponent<Menu_MapScreenScript>().GetScrollPos();
    }

    #endregion
}
