/*
 * Handles the choice between progress on this device and progress tied to a Facebook account.
 * Delete and DeviceUnlinked wipe local prefs but carry the Facebook ID and token across. They then
 * set the Facebook login type and restart at Startup with a flag for the next login. Keep links
 * the Facebook account through the PlayFab manager, saves the same credentials, fetches friends
 * and then opens the main menu.
 */
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Popup_FacebookAccountSelect : MonoBehaviour
{
    public Text deleteText;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    { 
    }

    public void Delete()
    {
        popupManager.Instance.PopupBusy(string.Empty);
		// Read before DeleteAll and written back after it, so these two values survive the wipe.
		string facebookId = facebookManager.Instance.GetFacebookID();
		string facebookToken = facebookManager.Instance.GetToken ();
        PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("FacebookID", facebookId);
		PlayerPrefs.SetString ("FacebookToken", facebookToken);
		playfabManager.Instance.SetLoginType(playfabManager.loginFacebook);
		PlayerPrefs.Save();
        PlayerPrefs.SetInt("relink_account", 1);

        playfabManager.Instance.PlayFabId = string.Empty;
		SceneManager.LoadScene("Startup");
    }

	public void Keep()
	{
        popupManager.Instance.PopupBusy(string.Empty);
        playfabManager.Instance.LinkFacebookAccount (FacebookLoggedInKeep, true);
        
    }


    /// <summary>
    /// Callback for LinkFacebookAccount; result and levelNum are not used here.
    /// </summary>
    public void FacebookLoggedInKeep(int result, int levelNum)
    {
		string facebookId = facebookManager.Instance.GetFacebookID();
		string facebookToken = facebookManager.Instance.GetToken ();
		PlayerPrefs.SetString("FacebookID", facebookId);
		PlayerPrefs.SetString ("FacebookToken", facebookToken);
		playfabManager.Instance.SetLoginType(playfabManager.loginFacebook);
		PlayerPrefs.Save();
        playfabManager.Instance.GetFriends(friendsRecieved);
    }

    /// <summary>
    /// Opens the main menu whatever success reports.
    /// </summary>
    private void friendsRecieved(bool success)
    {
        SceneManager.LoadScene("Menu_Main_Layout");
    }

    public void DeviceUnlinkedKeep()
    {
        playfabManager.Instance.GetFriends(friendsRecieved);
    }

    public void FacebookLoggedIn(int result, int levelNum)
	{
		SceneManager.LoadScene("Menu_Options");
	}

	public void DeviceUnlinked()
	{
		string facebookId = facebookManager.Instance.GetFacebookID();
		string facebookToken = facebookManager.Instance.GetToken ();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("FacebookID", facebookId);
		PlayerPrefs.SetString ("FacebookToken", facebookToken);
        PlayerPrefs.SetInt("link_device_id", 1);
        playfabManager.Instance.SetLoginType(playfabManager.loginFacebook);
        PlayerPrefs.Save();
		SceneManager.LoadScene("Startup");
    }

    public void SetOtherAccountDetails(int levelNum)
    {
        // One past the last unlocked level, e.g. last unlocked 11 gives "on level 12".
        int linked_level = saveDataManager.Instance.LevelMapData.GetLastUnlockedLevel() + 1;
        string text = "Delete the game progress on this device (on level " + linked_level + ")\n" +
            "and adopt game linked to your Facebook account(level " + levelNum + ").";
        deleteText.text = text;
    }

	public void Exit()
	{
		Destroy(this.gameObject);
        // Destroy is deferred to the end of the frame, so the logout and scene reload below still
        // run. The reload reopens the current scene by name.
        facebookManager.Instance.Logout();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
