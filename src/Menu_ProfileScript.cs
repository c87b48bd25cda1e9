/*
 * Profile setup screen. Start hides the banner and fills the name field and picture from
 * playfabManager and socialManager; for a Facebook login it swaps the editable name for a
 * read-only label. SaveDisplayName rejects an empty name, leaves directly if the name is
 * unchanged, and otherwise sends it to PlayFab behind a busy popup. DisplayNameSetResult removes
 * that popup on failure, or restores the banner and opens the online multiplayer menu on success.
 * Picture button 3 stands for the Facebook picture and needs a Facebook login.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FrameworkOverlay;

public class Menu_ProfileScript : MenuBaseScript{

	public InputField DisplayNameInput;
	public Image playerProfilePic;
	public GameObject BlockedInput;
	public Text BlockedText;
	public GameObject facebookGreyedIcon;
	private GameObject busyPopup;

	private string storedUserName;

	// Use this for initialization
	protected override void Start () {

		CoreFramework.GlobalDirector.Service<AdService>().HideBanner();

		if ( playfabManager.Instance.IsFacebookLogin() ) {
			facebookGreyedIcon.SetActive(false);
		}
		storedUserName = playfabManager.Instance.GetDisplayName ();
		// An empty stored name leaves the field's default text in place.
		if (storedUserName != string.Empty)
		{
			DisplayNameInput.text = storedUserName;
		}
		Sprite profilePic = socialManager.Instance.GetMyProfilePic ();
		if (profilePic != null)
		{
			playerProfilePic.sprite = profilePic;
		}

		if (playfabManager.Instance.IsFacebookLogin()) {
			DisplayNameInput.gameObject.SetActive (false);
			BlockedInput.SetActive (true);
			BlockedText.text = storedUserName;
		}
	}

	public void BlockedInputClicked() {
		popupManager.Instance.PopupNotification ("This is your Facebook name. To use a different name, logout of Facebook.");
	}

	// save the display name to playfab
	public void SaveDisplayName() {
		
		string newName = DisplayNameInput.text;
		if (newName == string.Empty)
		{
			popupManager.Instance.PopupNotification ("You must enter a name");
			return;
		}
		// Only a changed name is sent; an unchanged one returns straight to the main menu with no
		// server call.
		if (newName != storedUserName)
		{
			busyPopup = popupManager.Instance.PopupBusy (string.Empty);
			playfabManager.Instance.SetDisplayName (newName, DisplayNameSetResult);
		} else {
			SceneManager.LoadScene ("Menu_Main_Layout");
		}
	}

	public void ExitClicked()
	{
    SceneManager.LoadScene ("Menu_Main_Layout");
	}

	public void DisplayNameSetResult(int result)
	{
		// 0 means failure; any other value is treated as success.
		if(result == 0)
		{
			GameObject.Destroy (busyPopup);
			popupManager.Instance.PopupNotification ("An error has ocurred, please try again later.");

		} else {
			CoreFramework.GlobalDirector.Service<AdService>().ShowBanner();
			SceneManager.LoadScene ("Menu_MultiplayerOnline");
		}
	}

	public void YesLogin() {
		popupManager.Instance.PopupBusy (String.Empty);
		playfabManager.Instance.LoginAndLinkFacebook(LoginCallback, true);
	}

  public void SetProfilePic(int index) {
    if (index == 3) // facebook - but only allow if we are already linked to facebook
    {

    	if ( playfabManager.Instance.IsFacebookLogin() ) {
    		// Stored index 0 is the Facebook picture and other buttons store index+1, e.g. button
    		// 0 stores 1, so they never collide with it.
    		playfabManager.Instance.SetProfilePicIndex (0);
    	} else {
    		popupManager.Instance.PopupQuestion ("Do you want to log into Facbeook?", YesLogin, null, "YES", "NO");
    	}

    } else {
    	playfabManager.Instance.SetProfilePicIndex (index+1);
    }

		// Refreshed even when the login question was shown instead, in which case the stored index
		// is unchanged.
		Sprite profilePic = socialManager.Instance.GetMyProfilePic ();
		if (profilePic != null)
		{
			playerProfilePic.sprite = profilePic;
		}

	}

	public void SetFacebookPic() {
		playfabManager.Instance.SetProfilePicIndex (0);

		Sprite profilePic = socialManager.Instance.GetMyProfilePic ();
		if (profilePic != null)
		{
			playerProfilePic.sprite = profilePic;
		}
	}

	/// <summary>
	/// Same routing as in the options menu, except that a fetched friend list reloads this profile
	/// scene.
	/// </summary>
	private void LoginCallback(int result, int otherAccountLevelNum)
	{
		Debug.Log ("POPUP FACEBOOK LoginCallback result: " + result);

		if (result == playfabManager.LOGIN_RESULT_EXISTING_ACCOUNT)
		{
			playfabManager.Instance.GetFriends (friendsRecieved);
		}
		else if ( result == playfabManager.LOGIN_RESULT_DIFFERENT_ACCOUNT )
		{
			popupManager.Instance.PopupFacebookAccount (otherAccountLevelNum);
		}
		else if ( result == playfabManager.LOGIN_RESULT_NO_CONNECTION || result == playfabManager.FACEBOOK_LINK_ACCOUNT_ERROR )
		{
			SceneManager.LoadScene ("Menu_Options");
		}
	}

	private void friendsRecieved(bool success)
	{
		SceneManager.LoadScene ("Menu_ProfileSetup");
	}

	public void ProfileClicked()
	{
		SceneManager.LoadScene ("Menu_ProfileSetup");
	}
}
