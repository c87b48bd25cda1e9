/*
 * One tile in the friends grid. Init fills the name and picture from the friend at the given index
 * and shifts the tile from its prefab position into column x, row y. Pressing it opens the
 * challenge popup, whose confirm callback opens the list-start popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_MultiplayerFriendsButton : MonoBehaviour {

	int friendIndex;
	Image friendPicture;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Init(int index, int x, int y)
	{
		friendIndex = index;

		socialFriend thisFriend = socialManager.Instance.friendsList.GetFriend (friendIndex);
		friendPicture = gameObject.transform.Find("FriendPicture").GetComponent<Image>();

		gameObject.transform.Find("FriendName").transform.Find("Text").GetComponent<Text>().text = thisFriend.GetFullName();

		float new_x = gameObject.transform.localPosition.x;
		float new_y = gameObject.transform.localPosition.y;
		// Columns are 350 units apart and rows step 400 units down, e.g. x=2, y=1 moves the tile
		// +700 across and -400 down.
		gameObject.transform.localPosition = new Vector3 ((new_x + 350*x), (new_y - 400*y) );

		friendPicture.sprite = thisFriend.GetProfilePicSprite ();
	}

	public void ChallengePlayer()
	{
		popupManager.Instance.PopupChallengeFriend (friendPicture.sprite, socialManager.Instance.friendsList.GetFriend (friendIndex).GetFullName (), okCallback);
	}

	public void okCallback() {
		popupManager.Instance.PopupListStart ();
	}
}
