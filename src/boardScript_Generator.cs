using UnityEngine;

/// <summary>
/// Builds a square grid of tiles from myPrefab. Letters and colours are then set by flat tile
/// index.
/// </summary>
public class boardScript_Generator : MonoBehaviour
{
    public GameObject myPrefab;

    private tile2dScript_Generator[] m_pTiles;
    private tile2dScript_Generator[] m_SelectedTiles;

    private GameObject m_Hud;
    private wordListScript m_WordList;

    // New SCore System
    private scoreScript m_ScoreSystem;


    private float m_BoardOffsetX;
    private float m_BoardOffsetY;
    private float m_edgeSpacing;
    private float m_tileSpacing;

    private float m_TileSize;
    private bool m_bFinished;
    private bool m_bFoundAllWords;
    private bool m_bTapMode;

    private int m_igridSize;

    // Use this for initialization
    void Start()
    {
        m_bFinished = false;
        m_bFoundAllWords = false;
        m_bTapMode = false;
        m_igridSize = 12;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitDebug(int gridSize)
    {

        m_edgeSpacing = 4.0f;
        m_tileSpacing = 8.0f;
        m_igridSize = gridSize;
        float _ScreenWidth = 1440.0f;
        float _ScreenHeight = 1440.0f;
        m_TileSize = 112.0f; // with grid size of 12 //
        // The values are laid out for a 12 by 12 grid. Each tile step is 112 + 8 = 120, so X
        // starts at -720 + 56 + 4 = -660 and the last column sits at 11 * 120 - 660 = 660, centred
        // on the board.
        m_BoardOffsetX = ((-_ScreenWidth / 2.0f) + (m_TileSize / 2.0f)) + m_edgeSpacing;
        // Y uses twice the edge spacing, so rows start at -720 + 56 + 8 = -656.
        m_BoardOffsetY = ((-_ScreenHeight / 2.0f) + (m_TileSize / 2.0f)) + (m_edgeSpacing * 2);

        SetupTiles();
    }


    public void SetupTiles()
    {
        // Tiles are stored row by row, so tile (x, y) is at index y * gridSize + x. In a 12 grid,
        // (3, 2) is index 27.
        m_pTiles = new tile2dScript_Generator[m_igridSize * m_igridSize];
        // set up the tile grid for the game board //
        for (int y = 0; y < m_igridSize; y++)
        {
            for (int x = 0; x < m_igridSize; x++)
            {
                float XOffset = (x * (m_TileSize + m_tileSpacing)) + m_BoardOffsetX;
                float YOffset = (y * (m_TileSize + m_tileSpacing)) + m_BoardOffsetY;
                // Y is negated so row 0 lands at the top (+656) and later rows go down the screen.
                m_pTiles[(y * m_igridSize) + x] = CreateTile(XOffset, -YOffset, x, y, (y * m_igridSize) + x);
            }
        }
    }

    //create a tile (square) to use on the game board //
    tile2dScript_Generator CreateTile(float xPos, float yPos, int x, int y, int tileIndex)
    {
        GameObject newTile = Instantiate(myPrefab, transform, false);
        tile2dScript_Generator s = newTile.GetComponent<tile2dScript_Generator>();
        s.Init(tileIndex);
        s.SetTilePosition(xPos, yPos);
        s.SetTileGridPos(x, y);
        return s;
    }



	public void SetTileLetter(int tileIndex, string text)
	{
        m_pTiles[tileIndex].SetText(text);
	}

    //set the color for a tile - 'wordIndex' is an int of the position in the word list order BUT it's not the 'RowIndex'//
    public void SetTileColour(int tileIndex, int wordIndex)
    {
        // A word index of -1 means the tile belongs to no coloured word, so it goes back to its
        // normal look.
        if (wordIndex == -1)
        {
            m_pTiles[tileIndex].SetNormal();
        }
        else
        {
            m_pTiles[tileIndex].SetColour(wordIndex);
		}
    }
}
