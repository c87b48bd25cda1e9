/*
 * Sets up the achievements screen on Start. It finds the scroll view by its object name, builds
 * its tiles, and wires the exit button to load the main menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu_Achievements : MonoBehaviour
{
    Menu_AchievmentsScrollScript m_ScrollView;

    // Use this for initialization
    void Start()
    {
        m_ScrollView = GameObject.Find("Vertical Scroll Snap").GetComponent<Menu_AchievmentsScrollScript>();
        m_ScrollView.Init();

        GameObject.Find("ExitButton").GetComponent<MainMenu_ButtonScript>().SetClickCallback(ExitClick);
    }

    // Update is called once per frame
    void Update()
    {
    }

	void ExitClick()
	{
		SceneManager.LoadScene("Menu_Main_Layout");
	}
}
