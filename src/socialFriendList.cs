/*
 * Manages the player's saved friend list, their own profile and a memory-only set of other
 * players. Load must run before friends or random players are added, because it creates both
 * lists. The friend count is stored under its own PlayerPrefs key and each friend under its index,
 * 0 to count−1. Delete clears the stored entries and nulls the list, so Load is needed again
 * before further adds.
 */
using System.Collections.Generic;
using UnityEngine;

public class socialFriendList
{
	int numFriends;
	List<socialFriend> friends;
	List<socialFriend> randomPlayers; 

	socialFriend myProfile;

	public socialFriendList ()
	{
	}

	public void Load ()
	{
		friends = new List<socialFriend>(); 
		randomPlayers = new List<socialFriend> ();

		if (PlayerPrefs.HasKey ("socialData_NumFriends")) {
			numFriends = PlayerPrefs.GetInt ("socialData_NumFriends");

			for (int i = 0; i < numFriends; i++) {
				friends.Add (LoadFriend (i));
			}
		}
	}

	public void Delete()
	{
		if (friends != null)
		{
			for (int i = 0; i < friends.Count; i++) {
				friends [i].Delete ();
			}
		}
		if (myProfile != null)
		{
			myProfile.Delete ();
		}
		myProfile = null;
		friends = null;
		numFriends = 0;
		PlayerPrefs.DeleteKey ("socialData_NumFriends");
	}

	public socialFriend LoadFriend (int friendIndex)
	{
		socialFriend friend = new socialFriend ();
		friend.Load (friendIndex);
		return friend;
	}

	public void AddMyProfile ()
	{
		myProfile = new socialFriend ();
		myProfile.SetupMyProfile (playfabManager.Instance.GetDisplayName(), facebookManager.Instance.GetFacebookID (), playfabManager.Instance.PlayFabId);
	}

	public void AddFriendFromFacebook (string userName, string facebookId, string playfabId)
	{
		//Check if they are already in our list
		for (int i = 0; i < numFriends; i++) {
			// Friends are matched by Facebook id, and a match only has its name and PlayFab id
			// refreshed, so no duplicate is added.
			if (friends [i].GetFacebookId () == facebookId) {
				friends [i].UpdateDetails (userName, playfabId);
				return;
			}
		}

		socialFriend friend = new socialFriend ();
		// The new friend takes the next index, which keeps the stored keys contiguous, and it
		// saves itself before the count is raised.
		friend.SetupFromFacebook (numFriends, userName, facebookId, playfabId);
		friends.Add (friend);
		numFriends++;
		PlayerPrefs.SetInt ("socialData_NumFriends", numFriends);
	}

	public int GetNumFriends ()
	{
		return numFriends;
	}

	public socialFriend GetFriend (int index)
	{
		return friends [index];
	}

	public Sprite GetFriendProfilePic(string playfabId)
	{
		socialFriend friend = GetFriendByPlayfabId (playfabId);
		if (friend != null) {
			return friend.GetProfilePicSprite ();
		}
		return null;
	}

	public Sprite GetMyProfilePic()
	{
		if (myProfile == null) {
			return null;
		}
		return myProfile.GetProfilePicSprite ();
	}

	public socialFriend GetFriendByPlayfabId (string playfabId)
	{
		// Linear search that returns the first friend with this PlayFab id, or null.
		for (int i = 0; i < numFriends; i++) {
			if (friends [i].GetPlayfabId () == playfabId)
				return friends [i];
		}
		return null;
	}

	public void AddRandomPlayer(string FacebookID)
	{
		//Before adding, check it is not already in our temp list. This doesn't get saved anywhere
		for( int i = 0; i < randomPlayers.Count; i++)
		{
			// Random players are deduplicated by Facebook id and never written to PlayerPrefs.
			if (randomPlayers [i].GetFacebookId () == FacebookID) {
				return;
			}
		}
		
		socialFriend randomFriend = new socialFriend (); 
		randomFriend.SetupRandom (FacebookID); 
		randomPlayers.Add (randomFriend); 
	}

	public Sprite GetRandomPlayerPic(string FacebookID)
	{
		for( int i = 0; i < randomPlayers.Count; i++)
		{
			if (randomPlayers [i].GetFacebookId () == FacebookID) {
				return randomPlayers [i].GetProfilePicSprite(); 
			}
		}
		return null; 
	}
}
