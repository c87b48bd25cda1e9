/*
 * Runs the letter grid of a word-search puzzle: tiles are looked up as named children, stored row
 * by row at index y * size + x, and a selector tracks a start and end tile while the player drags
 * or taps. onTileClick, onTileEnter and touchesEnd drive the selection, and UpdateWordCheck reads
 * the straight or diagonal run of letters, tests it both ways against the word list and hands a
 * match to FoundWord or FoundSecretWord, which update score, selector, multiplayer and the
 * all-found flag.
 */
using UnityEngine;

public class boardScript : MonoBehaviour
{

	public wordFoundBarScript wordFoundBar;
	public scoringSystemScript scoreSystem;
	public int boardSize;
	public wordListScript m_WordList;
	public GameObject myPrefab;
	public GameObject selectorPrefab;

	public MultiplayerGame mpGame;

	selectorScript m_Selector = null;

	tile2DScript[] m_pTiles;
	GameObject[] m_pTilesGO;

	/// <summary>
	/// Tiles of the current start-to-end run, rebuilt by every UpdateWordCheck; it stays null until
	/// the first check, which the deselect loops test for.
	/// </summary>
	tile2DScript[] m_SelectedTiles = null;

    mainloop m_Main;

	float m_BoardOffsetX;
	float m_BoardOffsetY;
	float m_edgeSpacing;
	float m_tileSpacing;

	float m_TileSize;

	bool m_bFinished = false;
	bool m_bFoundAllWords = false;

	/// <summary>
	/// Set when a touch ends with only a start tile, so the next click supplies the end tile
	/// instead of starting a new selection.
	/// </summary>
	bool m_bTapMode = false;


	int m_BoardSize = 8;

	// Use this for initialization
	void Start()
	{

		m_bFinished = false;
		m_bFoundAllWords = false;
		m_bTapMode = false;


	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Init()
	{
		m_BoardSize = boardSize;

		m_edgeSpacing = 4f;
		m_tileSpacing = 8f;

		float boardWidth = 1440f;
		float boardHeight = 1440f;

		m_TileSize = 112f; //120 if there's spaces

		// With a 1440 board and 112 tiles this gives -720 + 56 + 4 = -660; the Y offset doubles
		// the edge spacing and gives -656.
		m_BoardOffsetX = -boardWidth / 2f + m_TileSize / 2f + m_edgeSpacing;
		m_BoardOffsetY = -boardHeight / 2f + m_TileSize / 2f + m_edgeSpacing * 2;

		SetupTiles();

		// Daily challenges and multiplayer games, real or locally tested, run without the scoring
		// system.
		if (globals.isDailyChallenge || globals.multiplayerGame || GameVariables.Instance().TestMultiplayerLocal)
		{
			scoreSystem.Disable();
		}

	}

	public void InitDebug()
	{

		m_edgeSpacing = 4f;
		m_tileSpacing = 8f;

		float boardWidth = 1440f;
		float boardHeight = 1440f;

		m_TileSize = 112f; //120 if there's spaces

		m_BoardOffsetX = -boardWidth / 2f + m_TileSize / 2f + m_edgeSpacing;
		m_BoardOffsetY = -boardHeight / 2f + m_TileSize / 2f + m_edgeSpacing * 2;

		SetupTiles();
	}

	public int GetScore()
	{
		return scoreSystem.GetScore();
	}

	public void SetupTiles()
	{
		//setup the board
		m_pTiles = new tile2DScript[m_BoardSize * m_BoardSize];

		m_pTilesGO = new GameObject[m_BoardSize * m_BoardSize];

		for (int y = 0; y < m_BoardSize; y++)
		{
			for (int x = 0; x < m_BoardSize; x++)
			{
				string yString = y.ToString();
				// The prefix follows globals.selectedDifficulty (1 gives 10x10, 2 gives 12x12,
				// anything else 8x8) and must match boardSize; row 3, column 5 gives Tile_8x8_35,
				// while rows from 10 up add an underscore, as in Tile_12x12_11_1, so that name
				// differs from row 1, column 11.
				string prefabName = "Tile_8x8_" + yString;
				if(globals.selectedDifficulty == 1)
				{
					prefabName = "Tile_10x10_" + yString;
				}
				else if(globals.selectedDifficulty == 2)
				{
					prefabName = "Tile_12x12_" + yString;
				}

				string xString = x.ToString();
				if (y >= 10)
				{
					prefabName += "_";
				}

				prefabName += xString;

				m_pTiles[(y * m_BoardSize) + x] = transform.Find(prefabName).GetComponent<tile2DScript>();
				m_pTiles[(y * m_BoardSize) + x].Init((y * m_BoardSize) + x);

				m_pTiles[(y * m_BoardSize) + x].SetTileGridPos(x, y);

				m_pTilesGO[(y * m_BoardSize) + x] = transform.Find(prefabName).gameObject;
			}
		}
	}

	tile2DScript CreateTile(float xPos, float yPos, int x, int y, int tileIndex)
	{
		
		GameObject newTile = Instantiate(myPrefab, transform, false);
		tile2DScript newTileScript = newTile.GetComponent<tile2DScript>();
		newTileScript.Init(tileIndex);

		newTileScript.SetTilePosition(xPos, yPos);
		newTileScript.SetTileGridPos(x, y);


		return newTileScript;
	}

	public void onTileClick(int tileIndex)
	{
		if (m_bFinished)
		{
			return;
		}

		tile2DScript newTile = m_pTiles[tileIndex];

		bool found = false;

		// Tap mode: this click is the second tap and ends the selection whether or not a word is
		// found.
		if (m_bTapMode)
		{
			bool foundSelectedTile = false;
			// Tapping the start tile again cancels the selection without a failure message.
			if (m_Selector.GetStartTile() != newTile)
			{
				m_Selector.SetEndTile(newTile);

				found = UpdateWordCheck();
			}
			else
			{
				//deselect to clear it
				m_Selector.GetStartTile().Deselect(true);
				foundSelectedTile = true;
				wordFoundBar.Clear();
			}

			if (!found && !foundSelectedTile)
			{
				if(m_Selector.GetStartTile())
				{
					m_Selector.GetStartTile().Deselect(true);
				}

				if (m_Selector.GetEndTile())
				{
					m_Selector.GetEndTile().Deselect(true);
				}

				wordFoundBar.WordFailed();
			}

			if (m_Selector)
			{
				m_Selector.EndTouch();
			}

			m_Selector = null;
			m_bTapMode = false;

			// Deselect all
			if (m_SelectedTiles != null)
			{
				for (int i = 0; i < m_SelectedTiles.Length; i++)
				{
					m_SelectedTiles[i].Deselect(true);
				}
			}
		}
		else
		{
			// Outside tap mode a click always begins a new selection; any selector still open is
			// closed as a failed word first.
			if (m_Selector)
			{
				m_Selector.EndTouch();
				wordFoundBar.WordFailed();
				m_Selector = null;
			}

			GameObject newSelector = Instantiate(selectorPrefab, transform, false);

			m_Selector = newSelector.GetComponent<selectorScript>();
			m_Selector.Init();

			m_Selector.SetStartTile(newTile);
			newTile.Select();

			wordFoundBar.SetWord(newTile.GetLetter());
		}


	}

	public void onTileEnter(int tileIndex)
	{
		// Drag updates only apply while a started selection is open, and never in tap mode or
		// after the board is finished.
		if (!m_Selector || !m_Selector.GetStartTile() || m_bFinished || m_bTapMode)
		{
			return;
		}

		tile2DScript newTile = m_pTiles[tileIndex];


		if (m_Selector.GetEndTile())
		{
			Vector2 direction = GetSelectionDirection();

			int targetX = (int)newTile.GetGridPosition().x;
			int targetY = (int)newTile.GetGridPosition().y;

			tile2DScript startTile = m_Selector.GetStartTile();
			Vector2 selectionStartGridPos = startTile.GetGridPosition();
			Vector2 selectionEndGridPos = m_Selector.GetEndTile().GetGridPosition();
			// The target starts at the start tile and only moves along axes the current
			// start-to-end direction already uses, then is clamped to the board.
			Vector2 selectionTargetGridPos = new Vector2(selectionStartGridPos.x, selectionStartGridPos.y); //default to the same as start

			//Corrections to input swipe targets. It does an initial clamp to the axis that we've already chosen and then corrects
			//so that the selection is either linear or diagnoal. 
			if (direction.x != 0)
			{
				selectionTargetGridPos.x = targetX;
			}

			if (direction.y != 0)
			{
				selectionTargetGridPos.y = targetY;
			}

			if (selectionTargetGridPos.x < 0)
			{
				selectionTargetGridPos.x = 0;
			}

			if (selectionTargetGridPos.x >= m_BoardSize)
			{
				selectionTargetGridPos.x = m_BoardSize - 1;
			}

			if (selectionTargetGridPos.y < 0)
			{
				selectionTargetGridPos.y = 0;
			}

			if (selectionTargetGridPos.y >= m_BoardSize)
			{
				selectionTargetGridPos.y = m_BoardSize - 1;
			}

			Debug.Log("direction = " + direction.x.ToString() + "," + direction.y.ToString());
			
			// Example: start (2,2), end (3,3), touch (6,4) gives xDiff 4, yDiff 2; since the run
			// is diagonal the target steps one tile from the end toward the touch, to (4,4). A
			// touch equally far on both axes, such as (5,5), is taken as is.
			int xDiff = (int)Mathf.Abs(targetX - selectionStartGridPos.x);
			int yDiff = (int)Mathf.Abs(targetY - selectionStartGridPos.y);

			//consider if tile has been diagonal the whole time
			if (xDiff == yDiff)
			{
				selectionTargetGridPos.x = targetX;
				selectionTargetGridPos.y = targetY;
			}
			else if (direction.x != 0 && direction.y != 0 && xDiff != 0 && yDiff != 0)
			{
				int diffx = targetX - (int)selectionEndGridPos.x;
				int diffy = targetY - (int)selectionEndGridPos.y;

				Debug.Log("diff = " + diffx.ToString() + "," + diffy.ToString());

				if (diffx != 0 && diffy != 0) //only if both are not zero - the selection has changed
				{
					selectionTargetGridPos.x = selectionEndGridPos.x + (Mathf.Clamp((float)diffx, -1, 1));
					selectionTargetGridPos.y = selectionEndGridPos.y + (Mathf.Clamp((float)diffy, -1, 1));
				}
			}

			int finalTargetX = (int)selectionTargetGridPos.x;
			int finalTargetY = (int)selectionTargetGridPos.y;


			m_Selector.SetEndTile(m_pTiles[finalTargetY * m_BoardSize + finalTargetX]);

			bool found = UpdateWordCheck();

			// On a miss the run is highlighted again and every tile outside it is deselected, so
			// shrinking or redirecting the drag clears tiles left behind.
			if (!found)
			{
				for (int i = 0; i < m_SelectedTiles.Length; i++)
				{
					m_SelectedTiles[i].Select();
				}

				for (int i = 0; i < m_BoardSize * m_BoardSize; i++)
				{
					bool stillSelected = false;
					for (int j = 0; j < m_SelectedTiles.Length; j++)
					{
						if (m_pTiles[i] == m_SelectedTiles[j])
						{
							stillSelected = true;
						}
					}

					if (!stillSelected)
					{
						m_pTiles[i].Deselect(false);
					}
				}

			}
		}
		else if (m_Selector.GetStartTile()) //if there is no end tile, so this is the first time we hit this, so it must not equal the start tile
		{
			// With no end tile yet, the entered tile becomes the end tile directly, without
			// direction correction.
			m_Selector.SetEndTile(newTile);
			newTile.Select();
			UpdateWordCheck();
		}
	}

	public void touchesEnd()
	{
		if (m_Selector)
		{
			// A touch that ended without reaching a second tile switches to tap mode and keeps the
			// selector for the next click.
			if (!m_Selector.GetEndTile())
			{
				m_bTapMode = true;
			}
			else
			{

				// A drag is checked once more on release; on success or failure the selector is
				// closed and the run deselected.
				if (!UpdateWordCheck())
				{
					wordFoundBar.WordFailed();
				}

				m_Selector.EndTouch();
				m_Selector = null;

				if (m_SelectedTiles != null)
				{
					for (int i = 0; i < m_SelectedTiles.Length; i++)
					{
						m_SelectedTiles[i].Deselect(true);
					}
				}

			}
		}
	}

	public Vector2 ConvertTouchToGrid(Vector2 touchPos)
	{
		// Flips screen Y against a 2560-high screen less 200; a touch at (300, 2000) gives y 360,
		// so with the board at x 0 it maps to column 2, row 3 in 120-unit cells. Outside the
		// 1440-square area the result is (-1, -1).
		float y = 2560f - touchPos.y - 200.0f;
		touchPos.y = y;
		if (touchPos.x >= transform.localPosition.x
			&& touchPos.x <= transform.localPosition.x + 1440
			&& touchPos.y >= 0
			&& touchPos.y <= 1440)
		{
			touchPos.x = touchPos.x / 120;
			touchPos.y = touchPos.y / 120;
			int gridX = (int)touchPos.x;
			int gridY = (int)touchPos.y;

			touchPos.x = gridX;
			touchPos.y = gridY;

			return touchPos;
		}

		touchPos.x = -1;
		touchPos.y = -1;

		return touchPos;

	}

	public tile2DScript GetTouchedTile(Vector2 touchPos)
	{

		touchPos = ConvertTouchToGrid(touchPos);
		int x = (int)touchPos.x;
		int y = (int)touchPos.y;

		// Both coordinates are -1 together only for a touch off the board.
		if (x == -1 && y == -1)
		{
			return null;
		}

		return m_pTiles[(y * m_BoardSize) + x];
	}

	/// <summary>
	/// Returns the sign of the start-to-end step on each axis, each -1, 0 or 1; both start and end
	/// tiles must be set.
	/// </summary>
	public Vector2 GetSelectionDirection()
	{
		tile2DScript startTile = m_Selector.GetStartTile();
		tile2DScript endTile = m_Selector.GetEndTile();

		Vector2 startPos = startTile.GetGridPosition();
		Vector2 endPos = endTile.GetGridPosition();
		float x = endPos.x - startPos.x;
		if (x > 0)
		{
			x = 1;
		}

		if (x < 0)
		{
			x = -1;
		}

		float y = endPos.y - startPos.y;
		if (y > 0)
		{
			y = 1;
		}

		if (y < 0)
		{
			y = -1;
		}

		Vector2 direction = new Vector2(x, y);

		return direction;
	}

	public void SetTileLetter(int tileIndex, string text)
	{
		m_pTiles[tileIndex].SetText(text);
	}

	public void SetTileColour(int tileIndex, int wordIndex)
	{
		// wordIndex -1 means no word and restores the tile's normal look.
		if (wordIndex == -1)
		{
			m_pTiles[tileIndex].SetNormal();

		}
		else
		{
			m_pTiles[tileIndex].SetColour(wordIndex);

		}
	}

	public bool UpdateWordCheck()
	{
		tile2DScript startTile = m_Selector.GetStartTile();
		tile2DScript endTile = m_Selector.GetEndTile();

		if (endTile == null)
		{
			return false;
		}

		Vector2 startPos = startTile.GetGridPosition();
		Vector2 endPos = endTile.GetGridPosition();

		// Run length is the X distance, or the Y distance for a vertical run. Example: start
		// (2,3), end (5,6) on an 8 board gives length 3, step (1,1) and tiles (2,3), (3,4), (4,5),
		// (5,6) at indices 26, 35, 44, 53.
		int length = (int)Mathf.Abs(endPos.x - startPos.x);

		if (length == 0)
		{
			length = (int)Mathf.Abs(endPos.y - startPos.y);
		}

		float x = endPos.x - startPos.x;
		if (x > 0)
		{
			x = 1;
		}

		if (x < 0)
		{
			x = -1;
		}

		float y = endPos.y - startPos.y;
		if (y > 0)
		{
			y = 1;
		}

		if (y < 0)
		{
			y = -1;
		}

		m_SelectedTiles = new tile2DScript[length + 1];

		for (int i = 0; i < length + 1; i++)
		{
			float currentX = startPos.x + (i * x);
			float currentY = startPos.y + (i * y);

			int index = (int)((currentY * m_BoardSize) + currentX);
			m_SelectedTiles[i] = m_pTiles[index];
		}



		string word = string.Empty;
		for (int i = 0; i < m_SelectedTiles.Length; i++)
		{
			word += m_SelectedTiles[i].GetLetter();
		}


		// The reversed string lets a word be selected from either end.
		string wordReversed = string.Empty;
		for (int i = m_SelectedTiles.Length - 1; i >= 0; i--)
		{
			wordReversed += m_SelectedTiles[i].GetLetter();
		}
		wordFoundBar.SetWord(word);


		bool found = m_WordList.WordExists(word);
		if (!found) found = m_WordList.WordExists(wordReversed);
		if (found)
		{

			// Visible word panels are matched before secret words, and the forward reading before
			// the reversed one.
			wordPanelScript newPanel = m_WordList.FindWord(word);
			if (newPanel)
			{
				FoundWord(newPanel);
				return true;
			}

			newPanel = m_WordList.FindWord(wordReversed);
			if (newPanel)
			{
				FoundWord(newPanel);
				return true;
			}

			secretWord scWord = m_WordList.FindSecretWord(word);
			if (scWord != null)
			{
				FoundSecretWord(scWord);
				return true;
			}

			scWord = m_WordList.FindSecretWord(wordReversed);
			if (scWord != null)
			{
				FoundSecretWord(scWord);
				return true;
			}

		}

		return found;
	}

	public void FoundWord(wordPanelScript wordPanel)
	{
		AudioManager.Instance.PlayClip(AudioManager.AUDIO_CLIP_WORD_FOUND);
		for (int i = 0; i < m_SelectedTiles.Length; i++)
		{
			m_SelectedTiles[i].SetFound();

			// Only hidden or secret panels play the found animation, with flags marking the first
			// and last tile of the run.
			if (wordPanel.IsHidden() || wordPanel.IsSecret())
			{
				if (i == 0)
				{
					m_SelectedTiles[i].StartFoundAnim(true, false);
				}
				else if (i == m_SelectedTiles.Length - 1)
				{
					m_SelectedTiles[i].StartFoundAnim(false, true);
				}
				else
				{
					m_SelectedTiles[i].StartFoundAnim(false, false);
				}
			}


		}

		wordPanel.SetFound(0);
		// Closing the selector and leaving tap mode here lets the next touch start fresh.
		m_Selector.FoundWord();
		m_Selector = null;
		m_bTapMode = false;

		scoreSystem.FoundWord(wordPanel.IsHidden(), wordPanel.IsSecret());

		if (globals.multiplayerGame || GameVariables.Instance().TestMultiplayerLocal)
		{
			mpGame.FoundWord(wordPanel);
		}

		if (m_WordList.FoundAllWords())
		{
			m_bFoundAllWords = true;
		}

		if(wordPanel.IsHidden() == true)
		{
			// FindWordType 1 is sent for hidden words; FoundSecretWord sends 2.
			achievementManager.Instance.FindWordType(1);
		}
		
		wordFoundBar.WordFound(wordPanel.IsHidden(), wordPanel.IsSecret(), wordPanel.GetFullWord());
		
	}

	public void FoundSecretWord(secretWord scWord)
	{
		AudioManager.Instance.PlayClip(AudioManager.AUDIO_CLIP_WORD_HIDDEN_FOUND);
		for (int i = 0; i < m_SelectedTiles.Length; i++)
		{
			m_SelectedTiles[i].SetFound();
		}

		m_Selector.FoundWord();
		m_Selector = null;
		m_bTapMode = false;

		scoreSystem.FoundWord(false, true);


		if (globals.multiplayerGame || GameVariables.Instance().TestMultiplayerLocal)
		{
			mpGame.FoundSecretWord(scWord);
		}

		if (m_WordList.FoundAllWords())
		{
			m_bFoundAllWords = true;
		}

		wordFoundBar.WordFound(false, true, scWord.fullWord);
		achievementManager.Instance.FindWordType(2);
        // m_Main must have been set through SetMain before a secret word can be found.
        m_Main.FoundSecret();

    }

	public void SetFinished()
	{
		m_bFinished = true;
		// touchesEnd resolves any drag in progress; later clicks and drags are ignored because
		// m_bFinished is set.
		touchesEnd();
	}

	public bool FoundAllWords()
	{
		return m_bFoundAllWords;
	}

	public bool FoundAllHiddenWords()
	{
		return m_WordList.FoundAllHiddenWords();
	}

	public bool ShowHint()
	{
		// Returns true only when a hint was shown; a hint already on screen, no hints left, every
		// word found or every hint used all give false. No hint is deducted here.
		if(IsShowingHint())
		{
			return false;
		}

		if (globals.GetHints() > 0)
		{
			if (!m_WordList.FoundAllWords())
			{
				if(!m_WordList.AllHintsUsed())
				{ 
					string wordForHint = m_WordList.GetWordForHint();
					WordData word = globals.currentPuzzleData.GetWord(wordForHint);
					// gridPosition[0] is the row and gridPosition[1] the column, so row 2, column
					// 5 on an 8 board is tile 21.
					int indexInBoard = word.gridPosition[1] + (m_BoardSize * word.gridPosition[0]);
					m_pTiles[indexInBoard].ShowHint();
					return true;
				}
				return false;
			}

			return false;
		}
		return false;
	}

	public void BeginFlip()
	{
		float delay = 0;
		for (int j = 0; j < m_BoardSize; j++)
		{
			// Each row starts 0.1 s later and each tile in a row adds 0.02 s, so row 2, column 3
			// flips after 0.26 s.
			delay = j * 0.1f;
			for (int i = 0; i < m_BoardSize; i++)
			{
				m_pTiles[(j * m_BoardSize) + i].Flip(delay);
				delay += 0.02f;

			}
		}



	}

    public void SetMain(mainloop main)
    {
        m_Main = main;
    }

	public void EndGame()
	{
		scoreSystem.EndAnim();
	}

	public void StartFirstBonus()
	{
		scoreSystem.StartFirstBonus();
	}

	public bool WordActive(int wordIndex)
	{
		return m_WordList.WordActive(wordIndex);
	}

	public bool IsShowingHint()
	{
		for(int i = 0; i < m_pTiles.Length; i++)
		{
			if (m_pTiles[i].IsShowingHint())
			{
				return true;
			}
		}
		return false;
	}

	public void MultiplayerOpponentWordFound(int wordIndex, bool secretWord)
	{
		AudioManager.Instance.PlayClip(AudioManager.AUDIO_CLIP_WORD_FOUND);
		int[] gridPos;
		int wordlength = 0;
		if (secretWord == false)
		{
			wordPanelScript newPanel = m_WordList.GetPanel(wordIndex);
			gridPos = newPanel.GetGridPosition();
			wordlength = newPanel.GetWord().Length;

			newPanel.SetFound(1); //1 is the opponent
		}
		else
		{
			// Secret words have no panel to mark, only their tiles and selector.
			var scWord = m_WordList.GetSecretWord(wordIndex);
			gridPos = scWord.gridPosition;
			wordlength = scWord.word.Length;
		}
		
		int startX = gridPos[0];
		int startY = gridPos[1];
		int endX = gridPos[2];
		int endY = gridPos[3];

		int xDir = Mathf.Clamp(endX - startX, -1, 1);
		int yDir = Mathf.Clamp(endY - startY, -1, 1);

		for (int i = 0; i < wordlength; i++) //update the tiles
		{
			// gridPos holds start row, start column, end row, end column, so the column comes from
			// gridPos[1] and the row from gridPos[0], stepping one tile per letter.
			int x = startY + (yDir * i);
			int y = startX + (xDir * i);

			m_pTiles[(y * m_BoardSize) + x].SetFound();
		}

		// A separate selector marked as the opponent's is created and finished at once to show the
		// found word; the player's own selection is left untouched.
		GameObject newSelector = Instantiate(selectorPrefab, transform, false);

		selectorScript newScript = newSelector.GetComponent<selectorScript>();
		newScript.Init();
		newScript.SetOpponent();

		int indexStart = (gridPos[0] * m_BoardSize) + gridPos[1];
		newScript.SetStartTile(m_pTiles[indexStart]);

		int indexEnd = (gridPos[2] * m_BoardSize) + gridPos[3];
		newScript.SetEndTile(m_pTiles[indexEnd]);
		newScript.FoundWord();

		if (m_WordList.FoundAllWords())
		{
			m_bFoundAllWords = true;
		}
	}
}
