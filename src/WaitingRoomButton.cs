/*
 * Drives one player's panel in the multiplayer waiting room: a profile picture and name, plus one
 * of three status objects (waiting for opponent, opponent ready, press start). Awake fetches the
 * shared services and, for a friend challenge, fills in the friend's picture and name at once.
 * SetupFromProfileData can later replace them from a downloaded sprite. Each status method either
 * switches the visible objects or plays their intros, and records the choice in panelState.
 * AnimateOutro reads panelState to play the outro only on the status object that is showing.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class WaitingRoomButton : MonoBehaviour
{
	/// <summary>
	/// The status shown under the profile, stored in panelState.
	/// </summary>
	public enum PanelState
	{
		PanelState_WaitingOpponent,
		PanelState_OpponentReady,
		PanelState_PressStart
	}
	public FrontendAnimatable				m_profilePic;
	public FrontendAnimatable				m_profileName;
	public GameObject               		m_stateOpponentReady;
	public GameObject               		m_stateWaitingOpponent;
    public GameObject                       m_statePressStart;
	public TextMeshProUGUI					m_playerNameText;
	public Image							m_playerProfileImage;

    FrameworkOverlay.ProfileService         m_profileService;
    FrameworkOverlay.MultiplayerService     m_multiplayerService;
    FrameworkOverlay.FriendsService         m_friendsService;
    CoreFramework.ResourceDownloaderService m_resourceDownloaderService;

    PanelState                              panelState;

	void Awake()
	{
        m_profileService = CoreFramework.GlobalDirector.Service<FrameworkOverlay.ProfileService>();
        m_multiplayerService = CoreFramework.GlobalDirector.Service<FrameworkOverlay.MultiplayerService>();
        m_friendsService = CoreFramework.GlobalDirector.Service<FrameworkOverlay.FriendsService>();
        m_resourceDownloaderService = CoreFramework.GlobalDirector.Service<CoreFramework.ResourceDownloaderService>();

        if( m_multiplayerService.IsFriendChallenge() )
        {
            string friendID = m_multiplayerService.GetFriendChallengeID();
            FrameworkOverlay.ProfileData profile = m_friendsService.GetFriendProfile( friendID );

            // A Facebook picture takes priority over the in-game profile picture.
            if( profile.m_facebookPicture != null )
            {
                m_playerProfileImage.sprite = profile.m_facebookPicture;
            }
            else
            {
                m_playerProfileImage.sprite = profile.m_profilePicture;
            }

            m_playerNameText.text = profile.GetDisplayName();
        }


        // Each panel starts in the waiting state, before any intro is played.
        panelState = PanelState.PanelState_WaitingOpponent;
	}
	
	/// <summary>
	/// The sprite arrives through a callback, so the name and the optional "Joined" pulse only
	/// apply once the download finishes. On a null sprite the previous picture stays and only the
	/// name is set.
	/// </summary>
	public void SetupFromProfileData( FrameworkOverlay.ProfileData profile, bool pulseProfile = false )
	{
        m_resourceDownloaderService.RequestNewSprite(profile.m_pictureID, (Sprite sprite )=>{
            if( sprite != null )
            {
                m_playerProfileImage.sprite = sprite;
                m_playerNameText.text = profile.GetDisplayName();
            }
            else
            {
                m_playerNameText.text = profile.GetDisplayName();
            }

			if( pulseProfile )
				m_profilePic.PlayAnim("Joined");
        });
	}

	/// <summary>
	/// Shows only the ready object. panelState must follow so AnimateOutro picks the matching
	/// object.
	/// </summary>
	public void OpponentReady()
    {
		m_stateOpponentReady.SetActive(true);
		m_stateWaitingOpponent.SetActive(false);
        m_statePressStart.SetActive( false );

        panelState = PanelState.PanelState_OpponentReady;
	}
    public void StartToPlay()
    {
        m_stateOpponentReady.SetActive(false);
        m_stateWaitingOpponent.SetActive(false);
        m_statePressStart.SetActive(true);
        // The press-start object needs a frontendButton to pulse and a FrontendAnimatable for its
        // outro.
        m_statePressStart.GetComponent<frontendButton>().PlayAnim("Pulse");

        panelState = PanelState.PanelState_PressStart;
    }
    /// <summary>
    /// Plays intros without changing which objects are active; it only records the state.
    /// </summary>
    public void IntroWaiting()
    {
		m_profilePic.PlayIntro();
		m_profileName.PlayIntro();
        m_stateWaitingOpponent.GetComponent<FrontendAnimatable>().PlayIntro();

        panelState = PanelState.PanelState_WaitingOpponent;
    }
    public void IntroOpponentReady()
    {
		m_profilePic.PlayIntro();
		m_profileName.PlayIntro();
		m_stateOpponentReady.GetComponent<FrontendAnimatable>().PlayIntro();

        panelState = PanelState.PanelState_OpponentReady;
    }

    public void AnimateOutro()
    {
		m_profilePic.PlayOutro();
		m_profileName.PlayOutro();

		// Only the status object matching panelState gets an outro. The others are left as they
		// are.
		if( panelState == PanelState.PanelState_OpponentReady )
		{
			m_stateOpponentReady.GetComponent<FrontendAnimatable>().PlayOutro();
		}
        if( panelState == PanelState.PanelState_PressStart )
        {
            m_statePressStart.GetComponent<FrontendAnimatable>().PlayOutro();
        }
        if( panelState == PanelState.PanelState_WaitingOpponent )
        {
            m_stateWaitingOpponent.GetComponent<FrontendAnimatable>().PlayOutro();
        }
    }
}
