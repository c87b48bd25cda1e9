/*
 * Builds the level map's rows inside a VerticalScrollSnap and keeps only the rows near the current
 * page active. Init creates one levelIconRowScript row per three levels, inserts them along with
 * theme title rows into the scroll control, then restores the page stored in
 * globals.currentMapScreenPage. PageChanged records the page and calls SetVisibleRows, which
 * switches every row off and re-enables a short window around the page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class Menu_MapScreenScrollScript : MonoBehaviour {

    public GameObject levelButtonPrefab;
    public GameObject levelPackPrefab;

    public VerticalScrollSnap m_ScrollBar;

    GameObject[] m_Rows;
    levelIconRowScript[] m_Levels;

    int m_iButtonInFocus;
    
    int numRows;

	// Use this for initialization
	void Start () {
       
    }

    public void Init()
    {

        if (!globals.initialized)
        {
            globals.initalise();
        }
       
        m_ScrollBar = transform.GetComponent<VerticalScrollSnap>();

        // 99 levels give 33 plain rows, and three bands of nine add 27 more, so numLevelRows is 60
        // and numRows, with one title per band, is 63.
        int numLevels = 99;
        int rows = numLevels / 3;
        
        int numBandsOfDecagons = 3;
        int rowsPerBand = 9;
        
        int numLevelRows = ( rows + rowsPerBand * numBandsOfDecagons );
        numRows = numLevelRows + numBandsOfDecagons;

        m_Levels = new levelIconRowScript[numLevelRows];
        
        m_Rows = new GameObject[numRows];
        
        int iCurrentLevel = 0;
        int iLevelIndex = 0;
        
        // Trailing rows at end of scroll view
        for (int i = 0; i < rows; ++i)
        {
            // Plain rows take level indexes 0, 3, ... 96 and no band; iLevelIndex leaves this loop
            // at 99.
            GameObject level = Instantiate(levelButtonPrefab);
            m_Levels[iCurrentLevel] = level.GetComponent<levelIconRowScript>();
            m_Levels[iCurrentLevel].Setup( iLevelIndex, -1, -1 );
            iCurrentLevel ++;
            iLevelIndex += 3;
        }
        
        for (int i = 0; i < numBandsOfDecagons; ++i)
        {
            for (int j = 0; j < rowsPerBand; ++j)
            {
                GameObject level = Instantiate(levelButtonPrefab);
                m_Levels[iCurrentLevel] = level.GetComponent<levelIconRowScript>();
                m_Levels[iCurrentLevel].Setup( iLevelIndex, i, j );
                iCurrentLevel ++;
                iLevelIndex += 3;
                // After each band's ninth row the index steps back by one, e.g. band 0 covers 99
                // to 123 and band 1 starts at 125 instead of 126.
                if( j == 8 )
                {
                    iLevelIndex -= 1;
                }
            }
        }
        
        int iNumLevels = m_Levels.Length - 1;
        int iCurrentRow = 0;
        // Insert Level Rows into scroll view
        for (int i = 0; i < numBandsOfDecagons; ++i)
        {
            // Add decagons
            for (int j = 0; j < rowsPerBand; ++j)
            {


                // Each pass takes nine rows counting down from the end of m_Levels (59 to 51, then
                // 50 to 42, then 41 to 33), and each set is followed by a title row whose theme
                // index is the pass number.
                int level = iNumLevels - j;

                {
                    m_Rows[iCurrentRow] = m_ScrollBar.InsertComponent(m_Levels[level].gameObject);
                        
                    iCurrentRow++;
                }
            }
            
            // Add new theme title row
            m_Rows[iCurrentRow] = m_ScrollBar.AddComponent(levelPackPrefab);
            m_Rows[iCurrentRow].GetComponent<levelPackTitleScript>().SetThemeIndex(i);
            iCurrentRow++;

            
            iNumLevels = iNumLevels - rowsPerBand;
        }
        
        // Add remaining rows
        for (int i = iNumLevels; i >= 0; --i)
        {

            {
                // iNumLevels is 32 here, so the plain rows go in from 32 down to 0, filling the
                // last 33 of the 63 slots.
                m_Rows[iCurrentRow] = m_ScrollBar.InsertComponent(m_Levels[i].gameObject);
                iCurrentRow ++;
            }
        }

        // if the graph is supposed to remain in the same position, set that page
        int page = m_Rows.Length - 1;
        // The default page is the last row, 62; a stored page replaces it only when it is not -1
        // and is below 62.
        if ( globals.currentMapScreenPage != -1 && globals.currentMapScreenPage < numRows - 1 )
        {
            page = globals.currentMapScreenPage;
        }

        // PageChanged runs before SetPage so that the stored page and row visibility are set with
        // the entry flag true.
        PageChanged(page, true);

        m_ScrollBar.SetPage(page);	
		m_ScrollBar.UpdateLayout ();
	}

    public void SetFocusLevel(int iLevel)
    {
        m_iButtonInFocus = iLevel;
    }

    void Update () {
       
	}

	public void TriggerEnterTiles()
    {

	}

	public void TriggerExitTiles()
    {
	}

	public void ScrollMoving()
    {

	}

	public void PageChanged( int page , bool onEnter = false)
    {
		globals.currentMapScreenPage = page;
        
        SetVisibleRows( page, onEnter );
	}

    public void SetVisibleRows( int firstRow, bool onEnter )
    {
        for( int j = 0; j < m_Rows.Length; ++j )
        {
            if( m_Rows[j].GetComponent<levelIconRowScript>() != null )
            {
                // Level rows are hidden through their own SetActive, which also takes the entry
                // flag; title rows are switched off as GameObjects.
                m_Rows[j].GetComponent<levelIconRowScript>().SetActive(false, false );
            }
            else
            {
                m_Rows[j].SetActive(false);
            }
        }
           
        // Activates rows firstRow+1 down to firstRow-4, six at most, and skips out-of-range
        // indexes, so page 62 shows rows 58 to 62 and page 0 shows rows 0 and 1.
        for( int k = firstRow + 1; k > firstRow - 5; --k )
        {
            if (k >= 0 && k < m_Rows.Length)
            {
                if (m_Rows[k].GetComponent<levelIconRowScript>() != null)
                {
                    m_Rows[k].GetComponent<levelIconRowScript>().SetActive(true, onEnter);
                }
                else
                {
                    m_Rows[k].SetActive(true);
                }
            }
        }
    }
    
    
	public void PageSettled( int page, bool shouldClick )
    {
	}
    

    public float GetScrollPos()
    {
        return m_ScrollBar.GetScrollPos();
    }
}
