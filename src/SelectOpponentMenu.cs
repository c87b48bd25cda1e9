/*
 * Lets the player choose an opponent. Back returns to the main menu, while a random challenge and
 * a confirmed friend challenge both play the outro and load the room-joining scene. A friend
 * challenge opens the friends overlay. When it closes, the friend ID stored in the multiplayer
 * service decides whether to go on or to bring the back button back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectOpponentMenu : BaseMenu
{
	public GameObject closeButton;

    FrameworkOverlay.MultiplayerService m_multiplayerService;

    public override void Start()
    {
        base.Start();

        m_multiplayerService = CoreFramework.GlobalDirector.Service<FrameworkOverlay.MultiplayerService>();
        // Clears any earlier friend choice, so OnOverlayClosed only sees one picked during this
        // visit.
        m_multiplayerService.ResetFriendChallenge();
    }

    public void BackClicked()
    {
        PlayOutro(OnBackClicked);
    }

	public void ChallengeFriendClicked()
	{
		Animation_AnimateComponentOutro("BackButton");

		FrameworkOverlay.OverlayLocalDirector.ShowOverlay( OnOverlayClosed, FrameworkOverlay.PageType.Friends, null );
	}

	public void ChallengeRandomClicked()
    {
        PlayOutro(OnRandomChallenged);
    }

    public void OnBackClicked()
    {
        SceneManager.LoadScene("Menu_Main_Layout");
    }
	public void OnFriendChallenged()
    {
        SceneManager.LoadScene("Multiplayer_JoinRandomRoom");
    }

	public void OnRandomChallenged()
    {
        SceneManager.LoadScene("Multiplayer_JoinRandomRoom");
    }

	void OnOverlayClosed()
	{
		string friendID = m_multiplayerService.GetFriendChallengeID();

		if( friendID != string.Empty )
		{
			PlayOutro( OnFriendChallenged );
		}
		else
		{
			Animation_AnimateComponentIntro("BackButton");
		}
	}
}
