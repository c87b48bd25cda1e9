/*
 * Shows the detail panel for globals.selectedLevel: its number, its name and a score for each of
 * three difficulties. The arrow buttons move to the next or previous open level through
 * ReloadLevel, which updates both level globals and redraws the panel with Setup. The difficulty
 * buttons set globals.selectedDifficulty, then LoadOrTutorial picks the next scene. The hint popup
 * buttons set skipHintVideo, which HintsPopupEnded reads to choose between the ad scene and play.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CoreFramework;


public class Menu_LevelDetailScript : MonoBehaviour {
	public Text levelNameText;
	public Text levelNumberText;

	public Text easyScoreText;
	public Text medScoreText;
	public Text hardScoreText;

	public GameObject easyPanel;
	public GameObject medPanel;
	public GameObject hardPanel;

	public GameObject leftButton;
	public GameObject rightButton;

	public GameObject hintPopup;
	public bool skipHintVideo = false;

	// Use this for initialization
	void Start () {
		Setup();
		if( saveDataManager.Instance.LevelMapData.LevelMap_LevelStates[1] == MapScreen_LevelButtonScript.LEVEL_BUTTON_STATE_LOCKED_UNAVAILABLE ) {
			leftButton.SetActive( false );
			rightButton.SetActive( false );
		}
	}

	private void Setup() {
		// selectedLevel is the map position, shown one-based. The name comes from
		// selectedLevelIndex, the puzzle order index that ReloadLevel derives from selectedLevel.
		int dispLevel = globals.selectedLevel + 1;
		levelNumberText.text = "Level "+dispLevel; 
		levelNameText.text = dataStore.Instance.GetLevelName( globals.selectedLevelIndex );
	
        int[] scores = new int[3];

		for( int i=0; i<3; i++ ) {
			// Stored scores are multiplied by 1000 for display, so a stored 3 shows as 3000. A
			// score of 0 hides that difficulty's panel below.
			scores[i] = saveDataManager.Instance.GetScore( globals.selectedLevel, i ) * 1000;
		}

		easyScoreText.text = scores[0].ToString();
		medScoreText.text = scores[1].ToString();
		hardScoreText.text = scores[2].ToString();

		// completed differences
		easyPanel.SetActive( true );
		medPanel.SetActive( true );
		hardPanel.SetActive( true );
		if( scores[0] == 0 ) easyPanel.SetActive( false );
		if( scores[1] == 0 ) medPanel.SetActive( false );
		if( scores[2] == 0 ) hardPanel.SetActive( false );
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Easy() {
		AudioManager.Instance.PlayClip( "ButtonThemeSelect" );
		globals.selectedDifficulty = 0;
		LoadOrTutorial();
	}

	public void Medium() {
		AudioManager.Instance.PlayClip( "ButtonThemeSelect" );
		globals.selectedDifficulty = 1;
		LoadOrTutorial();
	}

	public void Hard() {
		AudioManager.Instance.PlayClip( "ButtonThemeSelect" );
		globals.selectedDifficulty = 2;
		LoadOrTutorial();
	}

	public void LoadOrTutorial() {
        globals.isDailyChallenge = false;

        if (MusicPlayer.Instance != null) {
			MusicPlayer.Instance.PlayFrontendMusic( false );
		}

		// A ready interstitial ad takes priority over both the tutorial and the board. The game
		// counter is reset and the hint-award flag cleared before Menu_ShowAd loads.
		if( GlobalDirector.Service<FrameworkOverlay.AdService>().AreInterstitialAdsReady() ) {
			globals.NumGamesPlayed = 0;
			globals.isHintAwardVideo = false;
			SceneManager.LoadScene( "Menu_ShowAd" );
		}
		else if ( globals.selectedLevel == 0 && Inventory.Instance.HasItem(InventoryItem.kiTutorialDisplayed,false) == false ) {
			SceneManager.LoadScene( "Menu_Tutorial" );
		}
		else {
			SceneManager.LoadScene( "Gameboard_2d_Layout" );
		}
	}

	public void Back() {
		SceneManager.LoadScene( "Menu_MapScreen" );
	}

	/// <summary>
	/// Scans forward from the incremented level for the first open one. Past the last index, or
	/// when no later level is open, it wraps to level 0.
	/// </summary>
	public void NextLevel() {
		globals.selectedLevel ++;
		AudioManager.Instance.PlayClip( "WindowAppearFromLeft" );

		// jump to start
		if( globals.selectedLevel >= saveDataManager.Instance.LevelMapData.LevelMap_LevelStates.Length ) { 
			ReloadLevel( 0 );
			return;
		}

		for( int i=globals.selectedLevel; i<saveDataManager.Instance.LevelMapData.LevelMap_LevelStates.Length; i++ ) {
			if( isLevelOpen(i) ) {
				ReloadLevel( i );
				return;
			}
		}

		ReloadLevel( 0  );
		
	}

	public void PrevLevel() {
		globals.selectedLevel --;
		AudioManager.Instance.PlayClip( "WindowAppearFromRight" );
		
		// Below 0, it wraps to the highest open index above 0, or to level 0 if none is open.
		if( globals.selectedLevel < 0 ) { 
			for( int i=saveDataManager.Instance.LevelMapData.LevelMap_LevelStates.Length-1; i>0; i-- ) {
				if( isLevelOpen(i) ) {
					ReloadLevel( i );
					return;
				}
			}
			ReloadLevel(0);
		}

		for( int i=globals.selectedLevel; i>=0; i-- ) {
			if( isLevelOpen(i) ) {
				ReloadLevel( i );
				return;
			}
		}
	}

	public bool isLevelOpen( int iLevelIndex ) {
		// Any state at or above UNLOCKED is open, including both complete states.
		if( saveDataManager.Instance.LevelMapData.LevelMap_LevelStates[iLevelIndex] >= MapScreen_LevelButtonScript.LEVEL_BUTTON_STATE_UNLOCKED ) { 
			return true; 
		}

		// did you unlock a puzzle pack
		if( iLevelIndex > 98 ) {
            // The checks run from the widest bound down, so the smallest matching range wins. For
            // example, index 140 gets 2, then 1, ending on pack 1. Indexes above 176 keep pack 0.
            int pack = 0;
			if( iLevelIndex <= 176 ) { pack = 2; }
			if( iLevelIndex <= 150 ) { pack = 1; }
			if( iLevelIndex <= 124 ) { pack = 0; }
			if( saveDataManager.Instance.purchases.HasPurchasedItem( pack ) ) {
				return true;
			}
		}		
		return false;
    }

	/// <summary>
	/// Sets both level globals and redraws the panel in place instead of reloading the scene.
	/// </summary>
	public void ReloadLevel( int level ) {
		globals.selectedLevel = level;
        globals.selectedLevelIndex = dataStore.Instance.GetPuzzleOrderFromIndex(globals.selectedLevel);
        Setup();
	}

	public void PlayAudioClip( string clipId ) {
		AudioManager.Instance.PlayClip( clipId );
	}

	public void EarnPressed() {
		skipHintVideo = false;
		GetComponent<Animator>().Play( "WB_EarnHints_PopUp_Outro" );
	}

	public void SkipPressed() {
		skipHintVideo = true;
		GetComponent<Animator>().Play( "WB_EarnHints_PopUp_Outro" );
	}

	public void HintsPopupEnded() {
		hintPopup.SetActive( false );

		// Skipping goes to the tutorial or the board under the same rule as LoadOrTutorial.
		// Earning loads the ad scene with isHintAwardVideo set.
		if ( skipHintVideo ) {
			if ( globals.selectedLevel == 0 && Inventory.Instance.HasItem(InventoryItem.kiTutorialDisplayed,false) == false ) {
				SceneManager.LoadScene( "Menu_Tutorial" );
			}
			else {
				SceneManager.LoadScene( "Gameboard_2d_Layout" );
}
		}
		else {
			globals.isHintAwardVideo = true;
			SceneManager.LoadScene( "Menu_ShowAd" );
		}
	}

}
