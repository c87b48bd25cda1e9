/*
 * Shows an interstitial ad on entry; once it finishes, returns to the main menu after a daily
 * challenge or to the map screen otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CoreFramework;
using FrameworkOverlay;

public class Menu_ShowAdScript : MonoBehaviour {

	public GameObject hintAwardPopup;
	public Text hintAwardText;

	void Start () {

		GlobalDirector.Service<AdService>().ShowInterstitial(AdFinishedCallback);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void AdFinishedCallback()
	{
		if (globals.isDailyChallenge)
		{
			SceneManager.LoadScene("Menu_Main_Layout");
		
		} else {

			SceneManager.LoadScene ("Menu_MapScreen");
		}
	}
}
