/*
 * Finds the button named UsernameButton at Start and wires it so that a click loads the
 * Menu_UsernamePassword scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu_LoginSettingsScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // GameObject.Find returns null when no active object has this name, so the scene must
        // contain an active UsernameButton.
        Button usernameButton = GameObject.Find("UsernameButton").GetComponent<Button>();
        usernameButton.onClick.AddListener(() =>
        {
            UsernameClicked();
        });
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    private void UsernameClicked()
    {
        SceneManager.LoadScene("Menu_UsernamePassword");
    }

    private void FacebookClicked()
    {
    
    }

    private void ContinueClicked()
    {

    }
}
