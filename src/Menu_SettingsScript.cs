using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Settings menu whose buttons each open a sub-screen by scene name.
/// </summary>
public class Menu_SettingsScript : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SelectDisplayName()
    {
        SceneManager.LoadScene("Menu_DisplayName");
    }

    public void SetLoginSettings()
    {
        SceneManager.LoadScene("Menu_LoginSettings");
    }
}
