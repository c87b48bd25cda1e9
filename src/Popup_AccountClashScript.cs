/*
 * Resolves an account clash popup that shows two account IDs and offers two ways out. Logout asks
 * the PlayFab manager to delete multiplayer games, then clears friends and the Facebook account,
 * switches to device-ID login and restarts at Startup. Keep wipes local prefs, flags a relink and
 * restarts directly.
 */
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Popup_AccountClashScript : MonoBehaviour
{
    public Text id1Text;
    public Text id2Text;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Logout()
    {
        popupManager.Instance.PopupBusy(string.Empty);	
		playfabManager.Instance.DeleteMultiplayerGames (DeleteGamesCallback);
    }

    /// <summary>
    /// The success flag is not read, so the same teardown runs whether the deletion worked or not.
    /// </summary>
    private void DeleteGamesCallback(bool success)
    {
        socialManager.Instance.DeleteAllFriends();
        facebookManager.Instance.DeleteAccount();
		facebookManager.Instance.Logout ();
        playfabManager.Instance.SetLoginType(playfabManager.loginDeviceID);
        PlayerPrefs.Save();
        playfabManager.Instance.PlayFabId = string.Empty;
        SceneManager.LoadScene("Startup");
    }

    public void Keep()
    {
        popupManager.Instance.PopupBusy(string.Empty);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("relink_account", 1);
        playfabManager.Instance.PlayFabId = string.Empty;
        SceneManager.LoadScene("Startup");
    }

    public void SetAccountIDS(string id1, string id2)
    {
        id1Text.text = id1;
        id2Text.text = id2;
    }

    public void Exit()
    {
        Destroy(this.gameObject);
    }
}
