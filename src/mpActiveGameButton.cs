using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// One row in the active online games list, with five player colour icons.
/// </summary>
public class mpActiveGameButton : MonoBehaviour {

    playerColourIconScript[] m_pColours;

    CanvasGroup m_pCanvasGroup;

    int m_iGameIndex;

    photonRoom m_Room;

    // Use this for initialization
    void Start()
    {




    
    }
    
    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// Must run before Hide or Show, since those use the CanvasGroup fetched here.
    /// </summary>
    public void init()
    {
        m_Room = null;
        
        m_pCanvasGroup = transform.GetComponent<CanvasGroup>();

        m_pColours = new playerColourIconScript[5];

        for( int i = 0; i < 5; ++ i )
        {
            // Requires children named PlayerColourIcon_0 to PlayerColourIcon_4.
            m_pColours[i] = transform.Find("PlayerColourIcon_" + i).GetComponent<playerColourIconScript>(); 
        }
    }

    /// <summary>
    /// Hides the row through the CanvasGroup's alpha and interactable, leaving the object active.
    /// </summary>
    public void Hide()
    {
        m_pCanvasGroup.alpha = 0.0f;
        m_pCanvasGroup.interactable = false;
    }

    public void Show()
    {
        m_pCanvasGroup.alpha = 1.0f;
        m_pCanvasGroup.interactable = true;
    }

    public void SetGameIndex( int iIndex )
    {
        m_iGameIndex = iIndex;
    }

    // call this from the active player list screen to show the game
    public void SetGame()
    {
    }

    // call this from the waiting for player screen
    public void ContinueGame()
    {  
        popupManager.Instance.PopupListStart();
    }

    // call this from the active player list screen to delete the game
    public void Delete()
    {
        // Goes back to the multiplayer menu when no room is set.
        if (m_Room == null)
        {
            SceneManager.LoadScene("Menu_Multiplayer");
        }
    }
}
