/*
 * Runs a rating prompt. The first star click lights that star and every star before it, shows the
 * matching rating text, and reveals either a Next button for low ratings or Review and Later
 * buttons for high ones. Next closes the popup and advances the saved rate state. Review opens the
 * Amazon page on Kindle or the Play store page otherwise, then disables the rate prompt in player
 * data.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_RateAppScript : MonoBehaviour
{
    public rateStarScript[] m_Stars;
    public string[]        ratingText;
    /// <summary>
    /// Set by the first star click so any later clicks are ignored and the chosen rating stays
    /// fixed.
    /// </summary>
    private bool hasSelected;

    private string APPLE_APP_ID = "YOUR_APPLE_APP_ID";
	private string PLAY_APP_ID = "YOUR_PLAY_APP_ID";
	private string PLAY_STORE_BASE_URI = "market://details?id=";
    private string PLAY_REVIEW = "&reviewId=0";
    private string APP_STORE_BASE_URI = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APPLE_APP_ID&pageNumber=0&sortOrdering=2&type=Purple+Software&mt=8";
    private string AMAZON_STORE_BASE_URI = "http://www.amazon.com/gp/mas/dl/android?p=YOUR_PLAY_APP_ID";
    // Use this for initialization
    void Start ()
    {
		
	}

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void StarClicked(int star)
    {
        if (hasSelected)
        {
            return;
        }
        hasSelected = true;

        // star is a zero-based index, so star 2 activates m_Stars[0] to m_Stars[2], three stars in
        // all; it must be below the length of m_Stars and of ratingText.
        for (int i = 0; i < star+1; i++)
        {
            m_Stars[i].Activate();
        }

        transform.Find("AnswerText").GetComponent<Text>().text = ratingText[star];

        // Indices 0 to 2 (up to three stars) only get Next; index 3 and above get Review and
        // Later.
        if (star < 3)
        {
            transform.Find("NextButton").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("ReviewButton").gameObject.SetActive(true);
            transform.Find("LaterButton").gameObject.SetActive(true);
        }

    }

    public void NextClicked()
    {
        Destroy(gameObject);
        saveDataManager.Instance.PlayerData.SetNextRateState();
    }

    public void ReviewClicked()
    {
        string url = string.Empty;

        if (globals.isKindle())
        {
            // The Amazon link already carries its own query and id, so only the review suffix is
            // appended.
            url = AMAZON_STORE_BASE_URI + PLAY_REVIEW;
        }
        else
        {
            url = PLAY_STORE_BASE_URI + PLAY_APP_ID + PLAY_REVIEW;
        }

		Application.OpenURL(url);
        saveDataManager.Instance.PlayerData.DisableRateApp();
    }
}
