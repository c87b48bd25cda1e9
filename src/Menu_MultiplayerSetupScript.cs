/*
 * Colour picker for multiplayer setup. Setup labels the player text, binds five colour buttons and
 * selects the first one. SetSelectedColour unselects all five, selects the chosen button and tints
 * the player text with its colour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu_MultiplayerSetupScript : MonoBehaviour {

    PlayerColourButtonScript[] m_pColours;

    int m_iCurrentPlayer;
    Text m_PlayerText;

    int m_iCurrentSelectedColour;

    // Use this for initialization
    void Start () {
        Setup();

        Button btn = GameObject.Find("Button").GetComponent<Button>();
        btn.onClick.AddListener(() => { ClickedOK(null); } );
	}
	
	// Update is called once per frame
	void Update () {
	}

    void Setup()
    {
        m_iCurrentPlayer = 0;
        // The text must be found before SetSelectedColour runs, since that call writes its colour.
        Transform textTransform = transform.Find("PlayerNameText");
        m_PlayerText = textTransform.GetComponent<Text>();
        m_PlayerText.text = "Player 1";

        m_pColours = new PlayerColourButtonScript[5];

        for ( int i = 0; i < 5; ++ i )
        { 
            // The object names run from PlayerColourButton_00 to PlayerColourButton_04, and each
            // button receives its index through Init.
            m_pColours[i] = GameObject.Find("PlayerColourButton_0" + i).GetComponent<PlayerColourButtonScript>();
            m_pColours[i].Init( i );
        }

        this.SetSelectedColour(0);
        m_pColours[0].SetSelected();
    }

    /// <summary>
    /// iColourIndex must be 0 to 4, the range of m_pColours.
    /// </summary>
    public void SetSelectedColour( int iColourIndex )
    {
        m_iCurrentSelectedColour = iColourIndex;

        for (int i = 0; i < 5; ++i)
        {
            m_pColours[i].SetUnselected();
        }

        m_pColours[iColourIndex].SetSelected ();

		Color theColour = m_pColours [iColourIndex].GetColour ();

        m_PlayerText.color = theColour;
    }

    public void ClickedOK( string param )
    {
    }

    public void ColourIconInteraction( int iIconIndex )
    {
        SetSelectedColour( iIconIndex );


    }
}
