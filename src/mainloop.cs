/*
 * Runs one word-search round. Start picks the board for the selected difficulty, loads the puzzle
 * letters and plays the intro. Update drives the multiplayer start handshake, the scene change
 * after the outro, and mouse input; finding all words leads into StartGameOver. m_iGameState moves
 * from STATE_INTRO to STATE_PLAYING in IntroFinishedTrigger, then to STATE_GAME_OVER and
 * STATE_OUTRO, while inputEnabled gates the touch, tile, hint and exit handlers. Game over saves
 * scores or credits and then chains achievement ceremonies before leaving is allowed; multiplayer
 * shows the winner panel instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class mainloop : MonoBehaviour
{
	// All of these objec are linked to in the editor so we have no search
	public GameObject gameBoard_8x8 = null;
    /// <summary>
    /// Together with gameBoard_8x8 and gameBoard_12x12, only one of these boards is activated in
    /// Start, chosen by globals.selectedDifficulty.
    /// </summary>
    public GameObject gameBoard_10x10 = null;
    public GameObject gameBoard_12x12 = null;
	public GameObject HintObject = null;
	public UnityEngine.UI.Text numHintsText = null;
	public UnityEngine.UI.Text themeName = null;
	public GameObject gameOver = null;
	public GameObject gameOverDP = null;
	public GameObject dailyPuzzlePanel = null;
	public UnityEngine.UI.Text gameOverScoreText1 = null;
	public UnityEngine.UI.Text gameOverScoreText2 = null;
	public UnityEngine.UI.Text dailyPuzzleText = null;
	public GameObject newHighScore;
	public UnityEngine.UI.Text newHighScoreText = null;
	public GameObject hiddenWordDailyRewardPanel = null;
	public GameObject hiddenWordCampaignPanel = null;
	public UnityEngine.UI.Text haveCreditsOnUsText = null;
	public UnityEngine.UI.Text dailyPuzzleIconText = null;
	public GameObject singleplayerScore = null;
	public GameObject playerOneScore = null;
	public GameObject playerTwoScore = null;
	public GameObject kittyPanel = null;
	public GameObject themePanel = null;
	public GameObject multiplayerSystem = null;
	public GameObject multiplayerGameOver = null;
	/// <summary>
	/// Set only when a saved best score exists and this round beats it. It is shown once the last
	/// achievement popup has closed.
	/// </summary>
	private bool newHighScoreAward = false;

	// state
	private bool m_bTouchesBegan = false;

	// global pointers to game objects
	private boardScript m_pBoard = null;
	/// <summary>
	/// Used only by InitTestGame.
	/// </summary>
	private timerScript m_Timer = null;

	// game states
	public const int STATE_INACTIVE = 0;
	public const int STATE_INTRO = 1;
	public const int STATE_OUTRO = 2;
	public const int STATE_PLAYING = 3;
	public const int STATE_GAME_OVER = 4;
	public const int STATE_SHOWING_BOARD = 5;
	/// <summary>
	/// Holds one of the STATE_ constants above. Update uses STATE_INTRO, STATE_PLAYING and
	/// STATE_OUTRO to decide what happens when an animation ends.
	/// </summary>
	private int m_iGameState;

	/// <summary>
	/// Counts secret words found in a daily challenge. StartGameOver passes the total to
	/// AwardDailyChallenge.
	/// </summary>
	private int m_iCreditBonus;

	// components
	private bool inputEnabled = false;
	private bool isAnimating;
	private string m_sAnimName;
	/// <summary>
	/// Stays false until the achievement popup chain has nothing left to show, so EndGameClicked
	/// ignores clicks while ceremonies are still running.
	/// </summary>
	private bool canExitGameOver;
	/// <summary>
	/// Cleared once all words are found, so a disconnect after a finished game no longer brings up
	/// the disconnect popup and outro.
	/// </summary>
	private bool stopOnPlayerDisconnect;

	// used for SetFlag when Word is Found
	private FrameworkOverlay.AchievementService m_achievementService = null;


	// multiplayer
	// if the game is a multiplayer game then do the setup here on start
	// set the seed of the game to be the same on each client (to make sure the letters are the same)
	// make sure the game doesn't start until all clients are loaded

	// mutiplayer game state 
	private enum MultiGameState
	{
		/// <summary>
		/// The host goes from WAITING_FOR_PLAYERS to SYNCING_START_GAME after broadcasting the
		/// start. The other client goes from CLIENT_WAIT_FOR_INIT to SYNCING_START_GAME after
		/// announcing it has loaded. START, set by StartMPGame, unfreezes the intro and moves on to
		/// RUNNING.
		/// </summary>
		MG_STATE_NONE = 0,
		MG_STATE_WAITING_FOR_INTRO = 1,
		MG_STATE_CLIENT_WAIT_FOR_INIT = 2,
		MG_STATE_WAITING_FOR_PLAYERS = 3,
		MG_STATE_SYNCING_START_GAME = 4,
		MG_STATE_START = 5,
		MG_STATE_RUNNING = 6,
		MG_STATE_SHOW_RESULT = 7,
		MG_STATE_GAMEOVER = 8
	}

	// defaults
	private PhotonPlayerController myPlayer;
	private PhotonPlayerController opponentPlayer;
	private MultiGameState multiGameState = MultiGameState.MG_STATE_NONE;

	//==================================================================================
    void Start()
    {
		// Set first so the early player-count check further down can still trigger the disconnect
		// flow.
		stopOnPlayerDisconnect = true;
		// Online multiplayer and the local multiplayer test share the two-score layout, the kitty
		// panel and the multiplayer system; single player shows one score.
		if (globals.multiplayerGame || GameVariables.Instance().TestMultiplayerLocal)
		{
			singleplayerScore.SetActive(false);
			playerOneScore.SetActive(true);
			playerTwoScore.SetActive(true);
			themePanel.SetActive(true);
			kittyPanel.SetActive(true);
			multiplayerSystem.SetActive(true);
		}
		else
		{
			singleplayerScore.SetActive(true);
			playerOneScore.SetActive(false);
			playerTwoScore.SetActive(false);
			themePanel.SetActive(true);
			kittyPanel.SetActive(false);
		}

		m_achievementService = CoreFramework.GlobalDirector.Service<FrameworkOverlay.AchievementService>();

		m_iCreditBonus = 0;

		newHighScoreAward = false;

		CoreFramework.GlobalDirector.Service<FrameworkOverlay.AdService>().ShowBanner();

		globals.NumGamesPlayed++;

        inputEnabled = false;

		dailyPuzzlePanel.SetActive(false);
		if (globals.isDailyChallenge)
		{
			dailyPuzzlePanel.SetActive(true);
		}

		dataStore.Instance.LoadWordList();

        m_iGameState = STATE_INTRO;

		m_bTouchesBegan = false;

		// Clears the achievement manager for this round before Update starts feeding it frame
		// times.
		achievementManager.Instance.Reset();

		// Difficulty 0, 1 and 2 activate the 8x8, 10x10 and 12x12 boards respectively and switch
		// off the other two.
		if (globals.selectedDifficulty == 0)
		{
			gameBoard_8x8.SetActive(true);
			gameBoard_10x10.SetActive(false);
			gameBoard_12x12.SetActive(false);
			m_pBoard = gameBoard_8x8.GetComponent<boardScript>();
		}
		else if (globals.selectedDifficulty == 1)
		{
			gameBoard_8x8.SetActive(false);
			gameBoard_10x10.SetActive(true);
			gameBoard_12x12.SetActive(false);
			m_pBoard = gameBoard_10x10.GetComponent<boardScript>();
		}		
		else if (globals.selectedDifficulty == 2)
		{
			gameBoard_8x8.SetActive(false);
			gameBoard_10x10.SetActive(false);
			gameBoard_12x12.SetActive(true);
			m_pBoard = gameBoard_12x12.GetComponent<boardScript>();
		}

		// The board must receive this script and be initialised before SetupPuzzle writes tile
		// letters into it.
		m_pBoard.SetMain(this);
        m_pBoard.Init();

		SetupPuzzle();

		numHintsText.text = saveDataManager.Instance.PlayerData.GetHints().ToString();

	

		// The local test plays the multiplayer intro and single player plays the normal one.
		// Online and AI matches choose theirs in the block below.
		if (GameVariables.Instance().TestMultiplayerLocal)
		{
			SetAnim("WB_INTRO_MP");
		}
		else if (!globals.multiplayerGame)
		{
			SetAnim("WB_INTRO");
		}
        
		if (!globals.multiplayerAIMatch)
		{
			// Against a remote player the multiplayer intro starts frozen at animator speed 0. It
			// stays frozen until Update reaches MG_STATE_START after both sides have synchronised,
			// and hints are hidden.
			if (globals.multiplayerGame && !globals.multiplayerAIMatch && !GameVariables.Instance().TestMultiplayerLocal)
			{
				HintObject.SetActive(false);
				SetAnim("WB_INTRO_MP");
				GetComponent<Animator>().speed = 0;

				// The host needs to wait until both players have joined before sending the command to start the game
				if (PhotonNetwork.isMasterClient)
				{
					multiGameState = MultiGameState.MG_STATE_WAITING_FOR_PLAYERS;
				}
				else
				{
					multiGameState = MultiGameState.MG_STATE_CLIENT_WAIT_FOR_INIT;
				}

				// test if anyone has disconnected before the game gets started
				int playerCount = PhotonNetwork.playerList.Length;
				// Fewer than two players in the room means the opponent left during loading. The
				// state is parked at CLIENT_WAIT_FOR_INIT and the disconnect popup runs at once.
				if (playerCount < 2)
				{
					multiGameState = MultiGameState.MG_STATE_CLIENT_WAIT_FOR_INIT;
					SomeoneDisconnected();
				}
			}
		}						 
		else if (globals.multiplayerAIMatch)
		{
			// AI matches play the intro at normal speed. When it finishes, Update calls
			// StartMPGame because there is no network handshake.
			HintObject.SetActive(false);
			SetAnim("WB_INTRO_MP");
		}
    }

	//============================================================================
    // Update is called once per frame
    void Update()
    {
		// a multiplayer game
		if ((globals.multiplayerGame || GameVariables.Instance().TestMultiplayerLocal))
		{
			// first find the players
			if (myPlayer == null)
			{
				// find the local player instance
				if (PhotonPlayerController.LocalPlayerInstance)
				{
					// The player controllers may appear after this scene starts, so both are
					// looked up every frame until found.
					myPlayer = PhotonPlayerController.LocalPlayerInstance.GetComponent<PhotonPlayerController>();
				}
			}

			if (opponentPlayer == null)
			{
				if (PhotonPlayerController.opponentPlayerInstance)
				{
					opponentPlayer = PhotonPlayerController.opponentPlayerInstance.GetComponent<PhotonPlayerController>();
					// The subscription happens only on the frame the opponent is first found, so
					// each received word object reaches OpponentObjectRecieved once.
					PhotonPlayerController.opponentPlayerInstance.GetComponent<PhotonPlayerController>().OnDataObjectRecieved += OpponentObjectRecieved;

				}
			}
						

			switch (multiGameState)
			{
				case MultiGameState.MG_STATE_CLIENT_WAIT_FOR_INIT:
					// The non-host tells the host it has loaded and then waits in
					// SYNCING_START_GAME, which this switch ignores until StartMPGame sets
					// MG_STATE_START.
					if (!PhotonNetwork.isMasterClient)
					{
						multiplayerSystem.GetComponent<PhotonGameManager>().RPC_SendClientLoaded();
						multiGameState = MultiGameState.MG_STATE_SYNCING_START_GAME;
					}
					break;

				case MultiGameState.MG_STATE_WAITING_FOR_PLAYERS:
					// Wait for the message from master client that the players are all here
					if (PhotonNetwork.isMasterClient)
					{
						// if the opponent hasn't joined yet wait...
						if ((myPlayer == null) || (opponentPlayer == null))
						{
							// Returning skips the rest of Update, including the achievement tick
							// and input, until both controllers exist.
							return;
						}
						// The host moves on and broadcasts the start only after the client's
						// loaded message has arrived.
						if (multiplayerSystem.GetComponent<PhotonGameManager>().HasClientLoaded())
						{
							multiGameState = MultiGameState.MG_STATE_SYNCING_START_GAME;
							multiplayerSystem.GetComponent<PhotonGameManager>().RPC_SendStartGame();
						}
					}
					break;
				case MultiGameState.MG_STATE_START:
					// Unfreezes the intro animation that Start paused at speed 0.
					GetComponent<Animator>().speed = 1;
					multiGameState = MultiGameState.MG_STATE_RUNNING;
					break;
			}
		}

        // check achievements
        achievementManager.Instance.Update(Time.deltaTime);

        // SetAnim sets isAnimating, and this block runs once when HasAnimFinished reports the clip
        // has ended.
        if (isAnimating && HasAnimFinished())
        {
            isAnimating = false;

            if (m_iGameState == STATE_OUTRO)
            {
				// Multiplayer always returns to the main menu. Otherwise a ready interstitial ad
				// takes priority, then daily challenges return to the main menu and campaign
				// levels go to the map.
				if(GameVariables.Instance().TestMultiplayerLocal || globals.multiplayerGame)
				{
					SceneManager.LoadScene("Menu_Main_Layout");
				}
				else if (CoreFramework.GlobalDirector.Service<FrameworkOverlay.AdService>().AreInterstitialAdsReady())
				{
					globals.isHintAwardVideo = false;
					SceneManager.LoadScene("Menu_ShowAd");
				}
				else if (globals.isDailyChallenge)
				{
					SceneManager.LoadScene("Menu_Main_Layout");
				}
				else
				{
					SceneManager.LoadScene("Menu_MapScreen");
				}
            }

			if(m_iGameState == STATE_INTRO)
			{
				if(globals.multiplayerAIMatch)
				{
					StartMPGame();
				}
			}
        }

        if (!inputEnabled)
        {
            return;
        }

        // update
        if (m_iGameState == STATE_PLAYING && m_pBoard.FoundAllWords())
        {
			//did not exit on disconnect because the game completed
			stopOnPlayerDisconnect = false;

			// check achievements
			if (!globals.isDailyChallenge && !globals.multiplayerGame && !GameVariables.Instance().TestMultiplayerLocal)
			{
				// Saved best scores are stored divided by 1000, so they are scaled back up before
				// comparing. For example, a board score of 12345 saves as 12 and reads back as
				// 12000, so 12500 next time counts as a new best.
				int currentBestScore = saveDataManager.Instance.GetScore(globals.selectedLevel, globals.selectedDifficulty) * 1000;
				// A zero means there is no saved best yet: the score is saved but no
				// new-high-score award is given.
				if(currentBestScore != 0)
				{
					// if we had a previous best score and it beat, trigger new high score award
					if(currentBestScore < m_pBoard.GetScore())
					{
						newHighScoreAward = true;
						saveDataManager.Instance.SetScore(globals.selectedLevel, globals.selectedDifficulty, m_pBoard.GetScore() / 1000);
					}
				}
				else
				{
					saveDataManager.Instance.SetScore(globals.selectedLevel, globals.selectedDifficulty, m_pBoard.GetScore() / 1000);
				}
            }
            StartGameOver();
        }

        // MAIN UPDATE 

        // get input
        bool bInput = Input.GetMouseButton(0);

        if (bInput)
        {
            // The mouse position is normalised by screen size and scaled into a 1440 by 2560
            // space, so the board gets the same coordinates at any resolution. For example, x =
            // 540 on a 1080-wide screen becomes 720.
            Vector2 touchPos = Input.mousePosition;
            touchPos.x /= Screen.width;
            touchPos.y /= Screen.height;
            touchPos.x *= 1440;
            touchPos.y *= 2560;

            // m_bTouchesBegan records whether the button was already down last frame, so a press,
            // a hold and a release map to touchesBegan, touchesUpdate and touchesEnd.
            if (!m_bTouchesBegan)
            {
                m_bTouchesBegan = true;
                touchesBegan(touchPos);
            }
            else // updating
            {
                touchesUpdate(touchPos);
            }
        }
        else if (m_bTouchesBegan)
        {
            m_bTouchesBegan = false;
            touchesEnd();
        }
    }

	void touchesBegan(Vector2 touchPos)
	{
	}

	void touchesUpdate(Vector2 touchPos)
    {
    }

	void touchesEnd()
	{
        // Checked here too because Update reaches this after StartGameOver may have cleared
        // inputEnabled in the same frame.
        if (!inputEnabled)
        {
            return;
        }

        m_pBoard.touchesEnd();
	}

	// =======================================================
	// TRANSITION BETWEEN STATES
	// =======================================================

	public void SetAnim(string animName)
	{
		m_sAnimName = animName;
		// Playing from normalised time 0 on layer 0 restarts the state even when it is already the
		// current one.
		GetComponent<Animator>().Play(m_sAnimName, 0, 0);
		isAnimating = true;
	}

	public bool HasAnimFinished()
	{
		// The Animator may not have entered the requested state yet in the frame after Play, so
		// any other current state counts as not finished.
		if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(m_sAnimName))
		{
			return false;
		}

		if(GetComponent<Animator>().IsInTransition(0))
		{
			return false;
		}

		// normalizedTime reaches 1 at the end of the first full play of the clip.
		float time = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;

		if(time >= 1.0f)
		{
			return true;
		}

		return false;
	}


	//-------------------------------------------- 
	private void StartGameOver()
	{
        // no more touches.
		m_pBoard.EndGame();

        // no more touches.
        inputEnabled = false;

        m_iGameState = STATE_GAME_OVER;

		m_pBoard.SetFinished();

		if (globals.isDailyChallenge)
		{
			// Credits earned are measured as the balance difference around AwardDailyChallenge, so
			// it includes whatever that call grants beyond m_iCreditBonus. For example, 40 before
			// and 45 after shows +5.
			int numCreditsBefore = saveDataManager.Instance.PlayerData.GetCredits();

			saveDataManager.Instance.AwardDailyChallenge(m_iCreditBonus);

			int numCreditsNow = saveDataManager.Instance.PlayerData.GetCredits();

			int numCreditsEarned = numCreditsNow - numCreditsBefore;

			dailyPuzzleText.text = "You had " + numCreditsBefore.ToString () + " Credits.\nYou now have " + numCreditsNow.ToString () + " Credits.";
			haveCreditsOnUsText.text = "HAVE " + numCreditsEarned.ToString() + " CREDITS ON US"; 
			dailyPuzzleIconText.text = "+" + numCreditsEarned.ToString();

			CoreFramework.GlobalDirector.Service<FrameworkOverlay.MetricsService>().LogSourceCreditsEvent(numCreditsEarned, FrameworkOverlay.MetricsIdentifiers.k_typeGameplay, FrameworkOverlay.MetricsIdentifiers.k_dailyChallenge);
		}
		else
		{
			if (!globals.multiplayerGame && !GameVariables.Instance().TestMultiplayerLocal)
			{
				// A level counts as complete only when all three difficulties have a saved score
				// above zero; then the map marks it complete, CompleteList is logged and
				// achievements refresh. The next level is made available after every finished
				// non-daily single-player round, complete or not.
				bool completedAllLevels = true;
				for (int i = 0; i < 3; i++)
				{
					int score = saveDataManager.Instance.GetScore(globals.selectedLevel, i) * 1000;
					if (score <= 0)
					{
						completedAllLevels = false;
						break;
					}
				}

                if (completedAllLevels)
                {
                    saveDataManager.Instance.LevelMapData.SetLevelState(globals.selectedLevel, MapScreen_LevelButtonScript.LEVEL_BUTTON_STATE_COMPLETE);
                    m_achievementService.LogEvent("CompleteList", 1);
                    achievementManager.Instance.RefreshAchievements();
                }
                //Unlock the next level!
                saveDataManager.Instance.LevelMapData.SetLevelState(globals.selectedLevel + 1, MapScreen_LevelButtonScript.LEVEL_BUTTON_STATE_LOCKED_AVAILABLE);
			}
            else
            {
                // Multiplayer rounds stop the shared match here and leave campaign progress
                // untouched.
                multiplayerSystem.GetComponent<MultiplayerGame>().StopMPGame();
            }
		}

        gameOverScoreText1.text = m_pBoard.GetScore().ToString();
        gameOverScoreText2.text = m_pBoard.GetScore().ToString();

		if (GameVariables.Instance().TestMultiplayerLocal || globals.multiplayerGame)
		{
			// Both coroutines wait 3 seconds before showing their game-over panel.
			StartCoroutine(ShowGameOverAnimMP(3.0f));
		}
		else
		{
			StartCoroutine(ShowGameOverAnim(3.0f));
		}

	}

	//--------------------------------------------
	private void ShowBoard()
    {
        AudioManager.Instance.PlayClip(AudioManager.AUDIO_CLIP_BOARD_APPEARS, false);
        m_pBoard.BeginFlip();
    }

	//-------------------------------
	IEnumerator ShowGameOverAnim(float time)
	{
		yield return new WaitForSeconds(time);

		gameOver.SetActive(true);

		if (globals.isDailyChallenge)
		{
			gameOverDP.SetActive(true);
			SetAnim("WB_EndGame_Intro_DailyPuzzle");
		}
		else
		{
			SetAnim("WB_EndGame_Intro");
		}

		// The achievement chain starts 3 seconds after the game-over intro, which is 6 seconds
		// after StartGameOver.
		StartCoroutine(ShowAchievements(3.0f));
	}

	//-------------------------------------------
	IEnumerator ShowGameOverAnimMP(float time)
	{
		yield return new WaitForSeconds(time);

		int winnerIndex = multiplayerSystem.GetComponent<MultiplayerGame>().GetWinner();

		multiplayerGameOver.SetActive(true);
		// The winner panel's exit leads to onDisconnect, which plays the multiplayer outro and
		// disconnects from Photon.
		multiplayerGameOver.GetComponent<mpWinnerPanel>().onExitClicked += onDisconnect;
		multiplayerGameOver.GetComponent<mpWinnerPanel>().SetWinner(winnerIndex);
	}

	//---------------------------------------
	IEnumerator ShowAchievements(float time)
	{
		yield return new WaitForSeconds(time);

		AchievementPopupCallback();
	}

	//---------------------------------------
	public bool TriggerAchievementPopup()
	{
		// A result of -1 means no pending unlock. Otherwise the ceremony gets
		// AchievementPopupCallback, so each closed popup checks for the next one.
		int unlockedID = achievementManager.Instance.AchievementUnlocked();
        if(unlockedID == -1)
        {
            return false;
        }
        else
        {
            ceremonyManager_Script ceremonyManager = GameObject.Find("CeremonyManager").GetComponent<ceremonyManager_Script>();
            ceremonyManager.RunCeremony_UnlockAchievement(unlockedID, AchievementPopupCallback);
            return true;
        }
	}

	//---------------------------------------
	public void AchievementPopupCallback()
	{
		// The recursion ends when TriggerAchievementPopup finds nothing more; only then is the new
		// high score shown and leaving allowed. With two pending unlocks this runs three times.
		if (!TriggerAchievementPopup())
		{
			if(newHighScoreAward)
			{
				newHighScore.SetActive(true);
				newHighScoreText.text = m_pBoard.GetScore().ToString();
			}
			canExitGameOver = true;
		}
	}

	//--------------------------------------------
	public void EndGameClicked()
	{
		if (!canExitGameOver)
		{
			return;
		}

        gameOver.SetActive(false);
		gameOverDP.SetActive(false);
		newHighScore.SetActive(false);

        isAnimating = true;

		if (GameVariables.Instance().TestMultiplayerLocal || globals.multiplayerGame)
		{
			SetAnim("WB_OUTRO_MP");
			kittyPanel.GetComponent<KittyPanel>().Hide();
			// Multiplayer outros hide the kitty panel and disconnect before the animation plays.
			PhotonNetwork.Disconnect();
		}
		else
		{
			SetAnim("WB_OUTRO");
		}
        // STATE_OUTRO is what makes Update change scene when the outro animation ends.
        m_iGameState = STATE_OUTRO;
	}

	//--------------------------------------------
	public void FacebookShareClicked()
	{
	}

	//--------------------------------
	// TRANSITION CALLBACKS
	//--------------------------------
	public void IntroFinishedTrigger()
	{
		// Only the first call during the intro has an effect: it enables input and starts either
		// the multiplayer match or the board's first bonus.
		if (m_iGameState == STATE_INTRO)
		{
			m_iGameState = STATE_PLAYING;
			inputEnabled = true;

			if (globals.multiplayerGame || GameVariables.Instance().TestMultiplayerLocal)
			{
				multiplayerSystem.GetComponent<MultiplayerGame>().StartMPGame();
			}
			else
			{
				m_pBoard.StartFirstBonus();
			}
		}
	}

	//------------------------------------------
	// BUTTON TRIGGERS
	//------------------------------------------
	public void ExitClicked()
	{
        if (!inputEnabled)
        {
            return;
        }
        AudioManager.Instance.PlayClip("WindowBottomSpaceAppear", false);
		// QuitCallback runs only on YES; NO has no callback.
		popupManager.Instance.PopupQuestion("Are you sure you want to quit?", QuitCallback, null, "YES", "NO");
	}

	//---------------------------------
	void QuitCallback()
	{
        // Unlike StartGameOver, quitting saves no score or progress; it only ends the board and
        // plays the outro.
        m_pBoard.EndGame();

        isAnimating = true;

		if (GameVariables.Instance().TestMultiplayerLocal || globals.multiplayerGame)
		{
			SetAnim("WB_OUTRO_MP");
			kittyPanel.GetComponent<KittyPanel>().Hide();
			PhotonNetwork.Disconnect();
		}
		else
		{
			SetAnim("WB_OUTRO");
		}
        m_iGameState = STATE_OUTRO;
    }

	//---------------------------------
	// The puzzle content
	public void SetupPuzzle()
	{
		Debug.Log("SetupPuzzle");
		// The tick-based seed varies single-player rounds. Online it is replaced by
		// globals.multiplayerSeed, so both clients draw the same level index and then the same
		// puzzle variant from the same sequence.
		int randSeed = (int)System.DateTime.Now.Ticks;
		Random.InitState(randSeed);
		if (globals.multiplayerGame && !GameVariables.Instance().TestMultiplayerLocal)
		{
			//use the same seed for all multiplayer everything
			randSeed = globals.multiplayerSeed;
			Random.InitState(randSeed);
			// Gives a level index from 0 to 259 for online matches. This draw must come before the
			// variant draw so both clients stay in step.
			globals.selectedLevelIndex = Random.Range(0, 260);
		}
		// test for file save

		puzzleFile file = new puzzleFile(globals.selectedLevelIndex, globals.selectedDifficulty, Random.Range(0, 6));
		// The variant passed to puzzleFile is from 0 to 5. A missing file only logs an error and
		// writes no letters.
		if (true == file.Exists())
		{
			Debug.Log("file.Exists()");
			globals.currentPuzzleData = file.Load();

			themeName.text = dataStore.Instance.GetLevelName(globals.selectedLevelIndex);

			int iNumRows = globals.currentPuzzleData.GetGridSize();

			if (globals.currentPuzzleData != null)
			{
				for (int row = 0; row < iNumRows; row++)
				{
					for (int col = 0; col < iNumRows; col++)
					{
						// Letters fill the board row by row: on an 8 by 8 grid, row 2 column 3
						// goes to tile 19.
						m_pBoard.SetTileLetter((row * iNumRows) + col, globals.currentPuzzleData.GetLetterAtGridPos(row, col));
					}
				}
			}
		}
		else
		{
            Debug.Log("ERROR file doesn't exist");
		}
	}

    //----------------------------------
    public static readonly string[] m_TextPuzzle = new string[144]
    {
        "S","D","A","Y",
        "I","D","Y","Q",
        "O","L","U","J",
        "W","L","P","E",
        "E","I","T","E",
        "Y","C","S","A",
        "E","O","E","T",
        "M","A","C","U",
        "Z","G","G","C",
        "R","V","E","U",
        "O","E","V","C",
        "A","L","D","S",
        "D","E","T","G",
        "H","G","D","M",
        "U","A","S","Q",
        "N","L","A","F",
        "M","U","A","N",
        "Y","C","U","C",
        "A","Y","G","H",
        "D","F","D","U",
        "D","I","C","F",
        "E","V","I","T",
        "C","E","P","S",
        "R","E","P","D",
        "I","I","D","U",
        "C","R","A","M",
        "I","R","W","M",
        "L","E","G","Z",
        "C","E","D","E",
        "P","F","Q","I",
        "U","W","E","F",
        "O","P","Y","Q",
        "U","I","E","T",
        "J","X","N","Y",
        "R","P","J","B",
        "C","O","N","R"
    };

    //-------------------------------
    public void InitTestGame()
        {
            // Writes the fixed 144-letter table into tiles 0 to 143 in order, then starts a
            // 120-second timer found by the TimePanel name.
            for (int i = 0; i < 144; i++)
            {
                m_pBoard.SetTileLetter(i, m_TextPuzzle[i]);
            }

            m_Timer = GameObject.Find("TimePanel").GetComponent<timerScript>();
            m_Timer.Init();
            m_Timer.SetTime(120.0f);
            m_Timer.StartTimer();
        }

    //-------------------------------------
    public void onTileClick (int tileIndex)
    {
        // Tile clicks and enters are dropped before IntroFinishedTrigger and after StartGameOver,
        // while inputEnabled is false.
        if (!inputEnabled)
        {
            return;
        }
        m_pBoard.onTileClick(tileIndex);
    }


    //-------------------------------
    public void onTileEnter(int tileIndex)
    {
        if (!inputEnabled)
        {
            return;
        }

        m_pBoard.onTileEnter(tileIndex);
    }

    //-----------------------------------------
    public void HintClicked()
    {
        if (!inputEnabled)
        {
            return;
        }

		int iNumRemainingHints = saveDataManager.Instance.PlayerData.GetHints();

		// A hint is spent only when the board actually shows one; with none left the player is
		// offered a purchase instead.
		if (iNumRemainingHints > 0)
		{
            if(m_pBoard.ShowHint() == true)
            {
                PlaySoundEffect( "WindowOnFireAppear");
                saveDataManager.Instance.PlayerData.UseHint();
                numHintsText.text = saveDataManager.Instance.PlayerData.GetHints().ToString();
				CoreFramework.GlobalDirector.Service<FrameworkOverlay.MetricsService>().LogSinkEvent(
					"Hint",
					1,
					FrameworkOverlay.MetricsIdentifiers.k_typeGameplay,
					FrameworkOverlay.MetricsIdentifiers.k_hint
				);
			}
            
		}
		else
		{
            PlaySoundEffect("WindowOutOfHintsAppear");

            popupManager.Instance.PopupQuestion("You’re out of hints! Do you want to buy more now?", OnPopupAnswerYes, OnPopupAnswerNo, "YES", "NO");
		}
	}

	public void OnPopupAnswerYes()
	{
		// Both outcomes of the purchase popup refresh the hint counter text.
		popupManager.Instance.PopupBuyHints(UpdateNumHints, UpdateNumHints);
	}

	public void UpdateNumHints()
	{
		numHintsText.text = saveDataManager.Instance.PlayerData.GetHints().ToString();
	}

	public void OnPopupAnswerNo()
	{

	}

	//------------------------------------
	public void FoundSecret()
	{
		if (globals.isDailyChallenge)
		{
			//display daily challenge secret word message
			hiddenWordDailyRewardPanel.SetActive(true);
			SetAnim("WB_Hidden_Word_2");

			// Each daily-challenge secret word adds one to the credit bonus paid at game over;
			// campaign secret words only play the animation.
			m_iCreditBonus += 1;
		}
		else
		{
			hiddenWordCampaignPanel.SetActive(true);
			SetAnim("WB_Hidden_Word");
		}
	}

	public void FoundSecretEndAnim()
	{
		// Both panels are hidden whichever one was shown.
		hiddenWordCampaignPanel.SetActive(false);
		hiddenWordDailyRewardPanel.SetActive(false);
	}

	public void HighScoreTrigger()
	{
    }

	public void PlaySoundEffect(string effectID)
	{
		AudioManager.Instance.PlayClip(effectID, false);
	}

    //----------------------------------
    public void ShowWord(int wordIndex)
    {
        // The sound plays only when the board reports the word as active.
        if(m_pBoard.WordActive(wordIndex))
        {
            AudioManager.Instance.PlayClip("WindowWordAppear", false);
        }
    }


	public void MultiplayerOpponentWordFound(int wordIndex, bool secretWord, int score)
	{
		m_pBoard.MultiplayerOpponentWordFound(wordIndex, secretWord);

		// The board marks the opponent's word and the match manager adds the opponent's score.
		multiplayerSystem.GetComponent<MultiplayerGame>().OpponentFoundWord(score);
	}

	//---------------------------------
	// Multiplayer methods
	//--------------------------------
	void OpponentObjectRecieved(PlayerWordObject wordObj)
	{
		MultiplayerOpponentWordFound(wordObj.wordIndex, wordObj.secretWord, wordObj.score);
	}

	public void StartMPGame()
	{
		// In multiplayer, Update picks this up on its next frame and unfreezes the intro.
		multiGameState = MultiGameState.MG_STATE_START;
	}

	public void ShowKitty()
	{
		kittyPanel.GetComponent<KittyPanel>().Show();
	}


	//-------------------------------------------
	public void SomeoneDisconnected()
	{
		// Ignored once all words were found, since a finished game leaves through the winner panel
		// instead.
		if(stopOnPlayerDisconnect)
		{
			PhotonNetwork.Disconnect();
			popupManager.Instance.PopupNotification("Opponent disconnected", onDisconnect);
		}
	}

	//-------------------------------------------
	public void onDisconnect()
	{
        // Shared exit for the disconnect popup and the winner panel. It clears any game-over
        // panels, plays the multiplayer outro and sets STATE_OUTRO so Update changes scene when
        // the outro ends.
        gameOver.SetActive(false);
		gameOverDP.SetActive(false);
		newHighScore.SetActive(false);
		isAnimating = true;

		SetAnim("WB_OUTRO_MP");
		m_iGameState = STATE_OUTRO;
		kittyPanel.GetComponent<KittyPanel>().Hide();
		PhotonNetwork.Disconnect();
	}
}
