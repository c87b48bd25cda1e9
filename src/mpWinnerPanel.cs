/*
 * Shows the end-of-match result. SetWinner takes the 0, 1 or 2 code from MultiplayerGame.GetWinner
 * and fills in the picture and name of the winning side: the local player for a win or a draw, the
 * opponent for a loss. In a friend challenge the opponent's details come from the friend's
 * profile; otherwise they come from the matched or AI opponent's profile. ExitClick hides the
 * panel and hands control back through onExitClicked.
 */
using FrameworkOverlay;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;

public class mpWinnerPanel : MonoBehaviour
{
	/// <summary>
	/// Must be assigned before the exit button is used, because it is invoked without a null check.
	/// </summary>
	public System.Action onExitClicked;

	public Image playerImage;
	public Text playerName;
	public Text winningText;
	public GameObject background;

	// The panel's own winning text, put back for a win or loss after a draw has replaced it.
	string winText;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void ExitClick()
	{
		background.SetActive(false);
		gameObject.SetActive(false);

		onExitClicked.Invoke();
	}

	public void SetWinner(int index)
	{
		background.SetActive(true);
		winText = winText ?? winningText.text;
		winningText.text = winText;

		if(index == 0 || index == 2)
		{
			playerImage.sprite = GlobalDirector.Service<ProfileService>().GetProfilePicture();
			playerName.text = GlobalDirector.Service<ProfileService>().GetDisplayName();
			if(index == 2)
			{
				winningText.text = "DRAW";
			}
		}
		else
		{
			MultiplayerService multiplayerService = GlobalDirector.Service<MultiplayerService>();

			if(multiplayerService.IsFriendChallenge())
			{
				string friendId = multiplayerService.GetFriendChallengeID();
				ProfileData profile = GlobalDirector.Service<FriendsService>().GetFriendProfile(friendId);
				playerName.text = profile.GetDisplayName();

				///////////////// Picture
				if(profile.m_facebookPicture != null)
				{
					playerImage.sprite = profile.m_facebookPicture;
				}
				else
				{
					playerImage.sprite = profile.m_profilePicture;
				}
				/////////////////

			}
			else
			{
				ProfileData profile = multiplayerService.GetOpponentProfile();

				if(profile != null)
				{
					playerName.text = profile.GetDisplayName();

					// The opponent's picture is downloaded, so it can appear after the name, and a
					// null sprite leaves the previous image in place.
					GlobalDirector.Service<ResourceDownloaderService>().RequestNewSprite(profile.m_pictureID,
					(Sprite sprite) =>
					{
						if (sprite != null)
						{
							playerImage.sprite = sprite;
						}
					}
					);
				}
			}
		}
	}
}
