/*
 * Drives the head-to-head round: it sets both players' pictures, keeps both score panels and
 * routes every found word through the shared pot. When the local player finds a word, the pot goes
 * into player one's score. Outside AI matches, the index and the new total are then sent through
 * the local PhotonPlayerController, and the opponent's finds arrive through OpponentFoundWord. In
 * AI matches, Update plays the opponent by finding random unfound words after random delays.
 * StartMPGame and StopMPGame start and stop the pot and the AI together. GetWinner turns the final
 * scores into the 0, 1 or 2 result that mpWinnerPanel.SetWinner reads.
 */
using CoreFramework;
using FrameworkOverlay;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerGame : MonoBehaviour
{
	public KittyPanel kittyPanel;
	public MultiplayerScorePanel playerOneScore;
	public MultiplayerScorePanel playerTwoScore;
	public Image playerOneImage;
	public Image playerTwoImage;
	public wordListScript wordList;
	/// <summary>
	/// Indexed by globals.selectedDifficulty when the AI reports a find.
	/// </summary>
	public boardScript[] boards;

	ProfileService m_profileService;
	MultiplayerService m_multiplayerService;
	FriendsService m_friendsService;
	ResourceDownloaderService m_resourceDownloaderService;
	MetricsService m_metricsService;

	/// <summary>
	/// Set once an AI find leaves one normal word; from then on the AI no longer goes for secret
	/// words.
	/// </summary>
	bool isLastWord = false;

	bool aiRunning = false;
	/// <summary>
	/// -1 means no delay has been rolled yet, and Update rolls one on the first running frame.
	/// </summary>
	float aiAnswerTime = -1;
	// Use this for initialization
	void Start ()
	{
		m_profileService = GlobalDirector.Service<ProfileService>();
		m_multiplayerService = GlobalDirector.Service<MultiplayerService>();
		m_friendsService = GlobalDirector.Service<FriendsService>();
		m_resourceDownloaderService = GlobalDirector.Service<ResourceDownloaderService>();
		m_metricsService = GlobalDirector.Service<MetricsService>();

		playerOneImage.sprite = m_profileService.GetProfilePicture();

		// A friend challenge uses the friend's stored picture and prefers m_facebookPicture when
		// it is set. Otherwise the opponent's picture is downloaded and applied only if a sprite
		// comes back.
		if(m_multiplayerService.IsFriendChallenge())
		{
			string friendId = m_multiplayerService.GetFriendChallengeID();
			ProfileData profile = m_friendsService.GetFriendProfile(friendId);

			///////////////// Picture
			if(profile.m_facebookPicture != null)
			{
				playerTwoImage.sprite = profile.m_facebookPicture;
			}
			else
			{
				playerTwoImage.sprite = profile.m_profilePicture;
			}
			/////////////////
		}
		else
		{
			ProfileData profile = m_multiplayerService.GetOpponentProfile();

			if(profile != null)
			{
				// The sprite arrives in a callback, so player two's image can change after Start
				// has returned.
				m_resourceDownloaderService.RequestNewSprite(profile.m_pictureID, 
				(Sprite sprite) =>
				{
					if (sprite != null)
					{
						playerTwoImage.sprite = sprite;
					}
				}
				);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!aiRunning) { return; }

		// The AI runs in real AI matches and also when TestAI is on.
		if(GameVariables.Instance().TestAI || globals.multiplayerAIMatch)
		{
			//Generate random answer time
			if(aiAnswerTime == -1)
			{
				aiAnswerTime = Random.Range(GameVariables.Instance().aiRandomAnswerMin, GameVariables.Instance().aiRandomAnswerMax);
			}

			//decrement answser time by deltatime
			aiAnswerTime -= Time.deltaTime;

			// When the delay runs out, a new one is rolled at once and a roll of 0 to 99 picks the
			// move. With aiSecretChance 25, rolls 0 to 24 (a 25% chance) send the AI after a
			// secret word.
			if(aiAnswerTime <= 0)
			{
				//reset timer
				aiAnswerTime = Random.Range(GameVariables.Instance().aiRandomAnswerMin, GameVariables.Instance().aiRandomAnswerMax);

				//chance to find secret
				int rand = Random.Range(0, 100);

				// The AI goes for a secret word only if one is left, the roll is under
				// aiSecretChance, and the last normal word has not been reached.
				if(!wordList.FoundAllHiddenWords() && rand < GameVariables.Instance().aiSecretChance && !isLastWord)
				{
					//String index to check
					bool foundSecret = false;
					do {
						// Picks random secret indexes and retries until it hits one that is not
						// yet found.
						int wordIndex = Random.Range(0, wordList.GetNumSecretWords());
						secretWord scWord = wordList.GetSecretWord(wordIndex);

						if (!scWord.found) 
						{
							FoundWordAI (wordIndex, true);

							foundSecret = true;
						}
					} while(!foundSecret);
				}
				else
				{
					//Normal index to check
					bool foundWord = false;
					int numWords = wordList.GetNumWords();
					do {
						// Same retry for normal words, checked through the word panels.
						int wordIndex = Random.Range(0, numWords);
						if(!wordList.m_pWordPanels[wordIndex].IsFound())
						{
							FoundWordAI(wordIndex, false);
                        
							foundWord = true;

							//If last word, increase time to solve so that its close
							if(wordList.GetNumWordsLeft() == 1)
							{
								isLastWord = true;
								// Added on top of the fresh delay rolled above, so the last word
								// comes later than a normal answer.
								aiAnswerTime += GameVariables.Instance().aiLastWordMinTime;
							}
						}
					} while(!foundWord);
				}
			}
			
		}
	}

	public void FoundWord(wordPanelScript wordPanel)
	{
		// The whole pot goes to player one, and the pot restarts at its start value.
		int bonusPoints = kittyPanel.DrawDown();

		playerOneScore.AddScore(bonusPoints);

		if(globals.multiplayerAIMatch) { return; }

		// Sends the new total, not the bonus, because OpponentFoundWord sets player two's score to
		// a received total instead of adding to it.
		PhotonPlayerController player = PhotonPlayerController.LocalPlayerInstance.GetComponent<PhotonPlayerController>();
		if (player != null)
		{
			player.FoundWord(wordPanel.GetIndex(), false, playerOneScore.GetScore());
		}
	}

	public void FoundSecretWord(secretWord scWord)
	{
		int bonusPoints = kittyPanel.DrawDown();

		playerOneScore.AddScore(bonusPoints);

		if(globals.multiplayerAIMatch) { return; }

		PhotonPlayerController player = PhotonPlayerController.LocalPlayerInstance.GetComponent<PhotonPlayerController>();
		if (player != null)
		{
			player.FoundWord(scWord.index, true, playerOneScore.GetScore());
		}
	}

	public void OpponentFoundWord(int score)
	{
		// In local test mode the drawn pot value itself becomes the score. Otherwise the pot is
		// still drawn down so it restarts, and the received score is shown as it is.
		if(GameVariables.Instance().TestMultiplayerLocal)
		{
			score = kittyPanel.DrawDown();
		}
		else
		{
			kittyPanel.DrawDown();
		}

		playerTwoScore.SetScore(score);
	}

	void FoundWordAI(int wordIndex, bool secretWord)
	{
		// The pot goes to player two, as it would for a remote opponent.
		int bonusPoints = kittyPanel.DrawDown();

		playerTwoScore.AddScore(bonusPoints);

		// The board is told first, and then the word is marked found in the word list.
		boards[globals.selectedDifficulty].MultiplayerOpponentWordFound(wordIndex, secretWord);

		if(!secretWord)
		{
			wordList.m_pWordPanels[wordIndex].SetFound(1);
		}
		else
		{
			wordList.GetSecretWord(wordIndex).found = true;
		}
	}

	public void StartMPGame()
	{
		kittyPanel.StartKitty();

		if(globals.multiplayerAIMatch)
		{
			// Only AI matches start the AI; real matches just run the pot.
			aiRunning = true;
		}
	}

	public void StopMPGame()
	{
		kittyPanel.StopKitty();
		aiRunning = false;
	}

	public int GetWinner()
	{
		// Returns 0 when player one leads, 1 when player two leads and 2 on a tie. Each call logs
		// a Win, Lose or Draw metric, so calling it twice logs twice.
		if(playerOneScore.GetScore() > playerTwoScore.GetScore())
		{
			m_metricsService.LogEvent("Multiplayer", "Win");
			return 0;
		}
		else if(playerOneScore.GetScore() < playerTwoScore.GetScore())
		{
			m_metricsService.LogEvent("Multiplayer", "Lose");
			return 1;
		}

		m_metricsService.LogEvent("Multiplayer", "Draw");
		return 2;
	}
}
