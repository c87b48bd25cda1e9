/*
 * Shared base for main-menu screens. Start binds each ButtonSettings entry to a scene button and
 * sets up the EXIT button and the shared menu components. ExitClick either animates out and loads
 * exitScene after 1.2 seconds or re-enables input.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Per-button data passed to MainMenu_ButtonScript.Setup and filled in through the inspector.
/// </summary>
[System.Serializable]
public class ButtonSettings
{
    public string name;
    public Sprite Icon;
    public int leftYOffset;
    public int rightYOffset;
    public UnityEvent OnClick;
    public string LoadScene;
}

public class MenuBaseScript : MonoBehaviour {

	public string menuText;
	public string toolText;
    public ButtonSettings[] buttonSettings;
    public string exitScene;

    protected MainMenu_SharedComponentsScript m_MenuGUI;
    protected MainMenu_ButtonScript[] m_Buttons;

    bool bInputDisbled;

	// Use this for initialization
	protected virtual void Start () {
        if (MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.PlayFrontendMusic(true);
        }

        bInputDisbled = false;

        if (!globals.initialized)
        {
            globals.initalise();
        }

        m_Buttons = new MainMenu_ButtonScript[buttonSettings.Length];

        for (int i = 0; i < buttonSettings.Length; ++i)
        {
            // Buttons are found by name, so entry i needs an object named MenuButton_0 followed by
            // i, e.g. MenuButton_00; the tenth entry looks for MenuButton_09 and an eleventh for
            // MenuButton_010.
            m_Buttons[i] = GameObject.Find("MenuButton_0" + i).GetComponent<MainMenu_ButtonScript>();
            m_Buttons[i].Setup(buttonSettings[i], this);
        }

        // EXIT gets null settings, and its click is routed to ExitClick.
        GameObject.Find("EXIT").GetComponent<MainMenu_ButtonScript>().Setup(null, this);
        GameObject.Find("EXIT").GetComponent<MainMenu_ButtonScript>().SetClickCallback(ExitClick);

        m_MenuGUI = GameObject.Find("MainMenu_SharedComponents").GetComponent<MainMenu_SharedComponentsScript>();
        m_MenuGUI.Init();
		m_MenuGUI.SetToolTip (toolText);
		m_MenuGUI.SetMenuText (menuText);
    }
	
	// Update is called once per frame
	protected virtual void Update () {
    }

	protected void SetToolTip( string text )
    {
        m_MenuGUI.SetToolTip(text);
    }

    void ExitClick()
    {
        if (exitScene != string.Empty)
        {
            // transform.Find searches only this object's children, unlike the GameObject.Find used
            // in Start, so here the shared components must sit under this object.
            transform.Find("MainMenu_SharedComponents").GetComponent<Animator>().Play("Menu_Animation_Exit");
            for (int i = 0; i < m_Buttons.Length; ++i)
            {
                m_Buttons[i].GetComponent<Animator>().Play("Exit");
            }
            StartCoroutine(GoToNextScene(1.2f));
            AudioManager.Instance.PlayClip("WindowAppearFromRight", false);
        }
        else {
            // With no exit scene, the click only clears the input-disabled flag.
            DisableInput(false);
        }
    }

    IEnumerator GoToNextScene(float time)
    {
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(exitScene);
    }

    public bool InputDisabled()
    {
        return bInputDisbled;
    }

    public void DisableInput(bool disableInput)
    {
        bInputDisbled = disableInput;
    }

    public void PlayAudioClip(string clipId)
    {
        AudioManager.Instance.PlayClip(clipId, false);
    }
}
