using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Leaving or logging in here never closes this popup object; each path either shows the busy popup
/// or loads a scene.
/// </summary>
public class popup_FacebookLogin : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ExitClicked()
	{
        SceneManager.LoadScene("Menu_Main_Layout");
    }

	public void FacebookLoginClicked()
	{
        popupManager.Instance.PopupBusy();
    }

    void LoginCallback(int result, int otherAccountLevelNum)
    {
        Debug.Log("POPUP FACEBOOK LoginCallback result: " + result);
	}

    // Go to profile with Facebook login
	public void FacebookProfileClicked()
	{
        SceneManager.LoadScene("Menu_ProfileSetup");
    }

    /// <summary>
    /// Loads the online multiplayer menu whatever the value of success.
    /// </summary>
    void friendsRecieved(bool success)
	{
		SceneManager.LoadScene("Menu_MultiplayerOnline");
	}
}
