/*
 * Friends screen. After initializing the social manager, it shows the empty state when there are
 * no friends. Otherwise it hides the no-friend button and spawns one tile per friend under the
 * first child, three per row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu_MultiplayerFriendsScript : MonoBehaviour {

	public GameObject friendButtonPrefab;

	List<Menu_MultiplayerFriendsButton> friendButtons;

	// Use this for initialization
	void Start () {
		socialManager.Instance.Init ();

		if ( socialManager.Instance.friendsList.GetNumFriends() == 0 ) {
			gameObject.transform.Find ("FriendsPanel").transform.Find ("FriendsPlaying").gameObject.SetActive (false);

		} else if( socialManager.Instance.friendsList.GetNumFriends() != 0 ) {
			gameObject.transform.Find ("FriendsPanel").transform.Find ("NoFriendButton").gameObject.SetActive (false);

			friendButtons = new List<Menu_MultiplayerFriendsButton> ();

			int new_x = 0;
			int new_y = 0;

			for (int i = 0; i < socialManager.Instance.friendsList.GetNumFriends (); i++) {
				GameObject newParent = gameObject.transform.GetChild (0).gameObject;
				// SetParent with false keeps the prefab's local position, which Init then offsets
				// by grid cell.
				GameObject newSlot = Instantiate (friendButtonPrefab);
				newSlot.transform.SetParent (newParent.transform, false);
				friendButtons.Add (newSlot.GetComponent<Menu_MultiplayerFriendsButton> ());
				friendButtons [i].Init (i, new_x, new_y);
				// The column wraps after 2, e.g. friends 0 to 2 fill row 0 and friend 3 starts row
				// 1 at column 0.
				new_x++;
				if (new_x > 2) {
					new_x = 0;
					new_y++;
				}

			}
		}
	}

	// Update is called once per frame
	void Update () {

	}

	public void InviteFriends() {

		facebookManager.Instance.InviteFriends ();

	}

	public void ExitClicked()
	{
		SceneManager.LoadScene ("Menu_MultiplayerOnline");
	}
}
