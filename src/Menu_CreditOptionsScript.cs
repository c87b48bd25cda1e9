/*
 * Drives the credits menu. It shows the player's credit balance as a tool tip and refreshes it
 * whenever the saved balance changes. It also offers two ways to earn credits through
 * tapjoyScript: an offer wall and a rewarded video. Frontend music is stopped before either is
 * shown and restarted in tapjoyFinished, which both calls receive as their completion callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

/// <summary>
/// Serializable so that fields holding these name and credit pairs can be stored and edited in the
/// Unity inspector.
/// </summary>
[System.Serializable]
public class IAP_Products
{
    public string name;
    public int credits;
}

public class Menu_CreditOptionsScript : MenuBaseScript
{
    /// <summary>
    /// Caches the last balance written into the tool tip, so Update can tell when the saved value
    /// has changed.
    /// </summary>
    int iCreditBalance;

    //-------------------------------------------------
    protected override void Start()
    {
        base.Start();
        UpdateCreditsText();
    }

    //-------------------------------------------------
    protected override void Update()
    {
        // Polling every frame catches balance changes made elsewhere, such as after an offer
        // completes. Comparing against the cache avoids rebuilding the tool tip text each frame.
        if (iCreditBalance != saveDataManager.Instance.PlayerData.GetCredits())
        {
            UpdateCreditsText();
        }

        // The second button is enabled only in frames where a video is available. WatchVideo
        // checks the same condition again before showing one.
        m_Buttons[1].Enable(tapjoyScript.Instance.HasVideo());
    }

    //-------------------------------
    private void UpdateCreditsText()
    {
        // Text Updates
        iCreditBalance = saveDataManager.Instance.PlayerData.GetCredits();
        SetToolTip("YOU HAVE " + iCreditBalance + " CREDITS");
    }

    //-------------------------
    public void EarnCredits()
    {
        if(MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.PlayFrontendMusic(false);
        }
        tapjoyScript.Instance.ShowOfferwall(tapjoyFinished);
    }

    //-------------------------
    public void WatchVideo()
    {
        if (tapjoyScript.Instance.HasVideo())
        {
            if (MusicPlayer.Instance != null)
            {
                MusicPlayer.Instance.PlayFrontendMusic(false);
            }
            tapjoyScript.Instance.ShowVideo(tapjoyFinished);
        }
    }

    //-------------------------
    public void tapjoyFinished()
    {
        if(MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.PlayFrontendMusic(true);   
        }
    }
}
