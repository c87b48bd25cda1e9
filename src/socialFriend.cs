/*
 * Holds one friend's name and ids under a PlayerPrefs key built from its index, plus a profile
 * picture sprite fetched through socialManager. The Setup methods fill it from the player's own
 * profile, a Facebook friend or a bare id. Only SetupFromFacebook and UpdateDetails write it to
 * storage.
 */
using UnityEngine;

public class socialFriend
{
	string dataVersion = string.Empty;
	string fullname = string.Empty;
	string forename = string.Empty;
	string surname = string.Empty;
	string facebookId = string.Empty;
	string playfabId = string.Empty;
	Sprite profilePic;
	int index;

	public socialFriend ()
	{

	}

	public void Load (int friendIndex)
	{
		index = friendIndex;
		// With no stored entry the fields stay empty strings, but the index is still set, so a
		// later Save or Delete uses it.
		if (PlayerPrefs.HasKey ("socialData_Friend_" + friendIndex.ToString ())) {
			string[] raw = PlayerPrefsX.GetStringArray ("socialData_Friend_" + friendIndex.ToString ());
			dataVersion = raw [0];
			fullname = raw [1];
			forename = raw [2];
			surname = raw [3];
			facebookId = raw [4];
			playfabId = raw [5];
			LoadProfilePic ();
		}
	}

	public void Save ()
	{
		dataVersion = "1";
		// Six fields in a fixed order; Load reads the same positions back.
		string[] raw = new string[6];
		raw [0] = dataVersion;
		raw [1] = fullname;
		raw [2] = forename;
		raw [3] = surname;
		raw [4] = facebookId;
		raw [5] = playfabId;
		PlayerPrefsX.SetStringArray ("socialData_Friend_" + index.ToString (), raw);
		PlayerPrefs.Save ();
	}

	public void Delete ()
	{
		PlayerPrefs.DeleteKey ("socialData_Friend_" + index);
	}

	public void SetupMyProfile (string userName, string id, string pfId)
	{
		fullname = userName;
		facebookId = id;
		playfabId = pfId;
		LoadProfilePic ();
	}

	public void SetupFromFacebook (int friendIndex, string userName, string id, string pfId)
	{
		index = friendIndex;
		fullname = userName;
		facebookId = id;
		playfabId = pfId;
		LoadProfilePic ();
		Save ();
	}

	public void SetupRandom (string id)
	{
		facebookId = id;
		LoadProfilePic ();
	}

	public void UpdateDetails (string userName, string pfId)
	{
		// Saves only when the name or the PlayFab id has changed.
		if (pfId != playfabId || fullname != userName) {
			playfabId = pfId;
			fullname = userName;
			Save ();
		}
	}

	public string GetFacebookId ()
	{
		return facebookId;
	}

	public string GetFullName ()
	{
		return fullname;
	}

	public string GetProfilePicURL ()
	{
		return "https://graph.facebook.com/v2.2/" + facebookId + "/picture?type=square";
	}

	public string GetPlayfabId ()
	{
		return playfabId;
	}

	public void LoadProfilePic ()
	{
		// Passes the Facebook Graph picture address and this object; the sprite stays null until
		// SetProfilePic is called.
		socialManager.Instance.LoadProfilePic ( GetProfilePicURL (), this);
	}

	public Sprite GetProfilePicSprite()
	{
		return profilePic;
	}

	public void SetProfilePic(Sprite sprite)
	{
		profilePic = sprite;
	}
}
