/*
 * Builds the achievements scroll list. Init fills a VerticalScrollSnap with one tile per
 * achievement, made from achievementPrefab and set up with its index, then opens on the page for
 * m_iButtonInFocus. Pages run in the opposite order to focus values, so Init and PageSettled
 * convert between them with NUM_ACHIEVMENTS - x - 1. SetFocusLevel changes the opening page only
 * if it is called before Init.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;

public class Menu_AchievmentsScrollScript : MonoBehaviour
{
    public GameObject achievementPrefab;
    VerticalScrollSnap m_ScrollBar;
    Menu_AchievementsButtonScript[] m_Tiles;
    int m_iButtonInFocus = 0;
    int NUM_ACHIEVMENTS = achievementManager.NUM_ACHIEVEMENTS;

    // Use this for initialization
    void Start()
    {

    }

    public void Init()
    {
        if (!globals.initialized)
        {
            // to catch direct scene loads in inspector 
            globals.initalise();
        }

        m_ScrollBar = this.transform.GetComponent<VerticalScrollSnap>();

        m_Tiles = new Menu_AchievementsButtonScript[NUM_ACHIEVMENTS];

		// Tiles are created from the highest index down, so the tile for index 0 is added last.
		for (int i = NUM_ACHIEVMENTS - 1; i >= 0; i--)
        {
            m_Tiles[i] = m_ScrollBar.AddComponent(achievementPrefab).GetComponent<Menu_AchievementsButtonScript>();
            m_Tiles[i].Setup(i);
        }

		// With 20 achievements and focus 0, this opens page 19; UpdateLayout follows so the snap
		// positions match the new tiles.
		m_ScrollBar.SetPage(NUM_ACHIEVMENTS-m_iButtonInFocus - 1);
        m_ScrollBar.UpdateLayout();
    }

    public void SetFocusLevel(int iLevel)
    {
        m_iButtonInFocus = iLevel;
    }

    // Update is called once per frame
    void Update()
    {

    }

    //-----------------------------
    public void TriggerEnterTiles()
    {
        for(int i =0 ; i <NUM_ACHIEVMENTS; i++)
        {
        }
    }

    //-----------------------------
    public void TriggerExitTiles()
    {
        for (int i = 0; i < NUM_ACHIEVMENTS; i++)
        {
        }
    }

    //-----------------------------
    public void ScrollMoving()
    {
    }

    //-----------------------------
    public void PageChanged(int page)
    {
    }

    //-----------------------------
    public void PageSettled(int page)
    {
		// This is the inverse of the mapping in Init: settling on page 19 of 20 gives focus 0.
		m_iButtonInFocus = NUM_ACHIEVMENTS - page - 1;
    }
}
