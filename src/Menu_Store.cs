/*
 * Store menu. Start shows the banner and the player's credit total. The credits button opens the
 * credit shop only when LoginService reports a connection; offline, it offers to reload via the
 * Startup scene or to reload this store scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FrameworkOverlay;

public class Menu_Store : MenuBaseScript {

  private LoginService m_loginService = null;

	protected override void Start()
	{
		base.Start ();

		m_loginService = CoreFramework.GlobalDirector.Service<LoginService>();
		CoreFramework.GlobalDirector.Service<AdService>().ShowBanner();

		m_MenuGUI.SetToolTip ("YOU HAVE " + saveDataManager.Instance.PlayerData.GetCredits () + " CREDITS");
	}

	public void BuyCreditsClicked()
	{
    if (!m_loginService.IsConnected ()) {
      popupManager.Instance.PopupQuestion ("You are currently in offline mode. Do you wish to reload and connect online to purchase credits?", offlineYes, offlineNo, "YES", "NO");
    } else {
      SceneManager.LoadScene ("Menu_CreditsShop");
    }
	}

	private void offlineYes() {
		SceneManager.LoadScene ("Startup");
	}

	private void offlineNo() {
    SceneManager.LoadScene ("Menu_Store");
  }
}
