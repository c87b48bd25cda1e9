/*
 * Options menu. Start shows the banner ad and labels the first button by audio state. Deleting
 * save data takes two YES confirmations before the reset and the return to the splash scene.
 * Facebook login goes through playfabManager, with LoginCallback routing the result. DeleteMPGames
 * unlinks Facebook first and deletes multiplayer games and local social data only if unlinking
 * succeeds. Support opens a mail draft whose subject carries the game name, version and PlayFab
 * ID.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using FrameworkOverlay;

public class Menu_OptionsScript : MenuBaseScript {
	protected override void Start()
	{
		base.Start ();

    CoreFramework.GlobalDirector.Service<AdService>().ShowBanner();

		SetAudioButtonText ();
	}

	// BUTTON EVENTS

	public void ResetGame()
	{
		popupManager.Instance.PopupQuestion ("Are you sure you want to delete your save data?", deleteYes, null, "YES", "NO");
	}

	public void deleteYes()
	{
		popupManager.Instance.PopupQuestion ("Are you really sure you want to delete your save data?", deleteYes2, null, "YES", "NO");
	}

	public void deleteYes2()
	{
		saveDataManager.Instance.ResetGame ();
		SceneManager.LoadScene ("Splash_Logo_Screen");
	}

	public void TOS()
	{
		Application.OpenURL ("https://www.publisher.example/gamespublishingEULA");
	}

	public void AudioSwitch()
	{
		// Toggled first so the label below reflects the new setting.
		saveDataManager.Instance.SettingsData.ToggleAudio ();
		SetAudioButtonText ();
		AudioManager.Instance.SetAudioMute ();
	}

	private void SetAudioButtonText() {
		// The label names the action, not the state: with audio enabled (1) the button reads AUDIO
		// OFF.
		if (saveDataManager.Instance.SettingsData.audio_enabled == 1)
		{
			m_Buttons [0].SetText ("AUDIO OFF");
		} else {
			m_Buttons [0].SetText ("AUDIO ON");
		}
	}

	public void Support() {
		string userID = CoreFramework.GlobalDirector.Service<LoginService>().m_playFabID;
		string version = FrameworkOverlay.GameSettings.Instance().GetCurrentVersion().ToString();

		string email = "gamesupport@publisher.example";
		string subject = MyEscapeURL(GameVariables.Instance().gameName + " Support - " + "Version: " + version + " - UserID: " + userID);
		string body = MyEscapeURL("");

		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	public string MyEscapeURL (string url)
	{
		// EscapeURL encodes spaces as "+", which a mailto link does not read as a space, so they
		// become %20, e.g. "A B" turns into "A%20B".
		return WWW.EscapeURL(url).Replace("+","%20");
	}

	public void OnAchievementPressed()
	{
		FrameworkOverlay.OverlayLocalDirector.ShowOverlay(PageType.Achievements, null);
	}

	/********************************************
	 *	Facebook Stuff
	 ******************************************/
	public void LoginFacebook()
	{
		// Nothing happens if already logged in with Facebook; otherwise a busy popup covers the
		// login.
		if (playfabManager.Instance.GetLoginType () == playfabManager.loginFacebook)
		{
			// already logged in with Facebook
		}
		else
		{
			popupManager.Instance.PopupBusy (String.Empty);
			playfabManager.Instance.LoginAndLinkFacebook(LoginCallback, true);
		}
	}

	public void DeleteMPGames()
	{
		popupManager.Instance.PopupBusy(String.Empty);
		playfabManager.Instance.UnlinkFacebook(UnlinkFacebookCallback);
	}

	private void UnlinkFacebookCallback(bool success)
	{
		if (success) {
			playfabManager.Instance.DeleteMultiplayerGames (DeleteGamesCallback);
		} else {
			popupManager.Instance.PopupNotification ("UNLINK ACCOUNT FAILED", UnlinkResultOK);
		}
	}

	private void DeleteGamesCallback(bool success)
	{
		// Runs whether or not game deletion succeeded, then restarts from the startup scene.
		socialManager.Instance.DeleteAllFriends ();
		facebookManager.Instance.DeleteAccount ();
		SceneManager.LoadScene ("startup");
	}

	private void UnlinkResultOK()
	{
		SceneManager.LoadScene("Menu_Options");
	}

	private void LoginCallback(int result, int otherAccountLevelNum)
	{
		Debug.Log ("POPUP FACEBOOK LoginCallback result: " + result);

		// An existing account fetches friends, then reloads Options. A different account shows a
		// popup with that account's level. No connection or a link error reloads Options, and any
		// other result does nothing here.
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
		SceneManager.LoadScene ("Menu_Options");
	}

	public void ProfileClicked()
	{
		SceneManager.LoadScene ("Menu_ProfileSetup");
	}
}
