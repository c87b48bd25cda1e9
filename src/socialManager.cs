/*
 * Keeps one persistent component that loads a friend list on its first Init and picks profile
 * sprites from a picture index. The Instance getter builds a new GameObject with the component
 * when none is stored, and Awake keeps it across scene loads. Index -1 means no picture, 0 means
 * the social picture held in the friend list, and any other n means built-in picture n-1 from
 * globals. Init must run before the friend-list calls, and DeleteAllFriends clears the list so
 * that the next Init loads it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class socialManager : MonoBehaviour
{
    [SerializeField]
    public socialFriendList friendsList;
    private static socialManager instance;
    /// <summary>
    /// Guards Init so that a second call keeps the list already loaded; DeleteAllFriends sets it
    /// back to false.
    /// </summary>
    private bool hasInitialised = false;

    public static socialManager Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject();
                instance = go.AddComponent<socialManager>();
            }
            return instance;
        }
    }

    public void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void Init()
    {
        if (hasInitialised == true)
            return;

        hasInitialised = true;

        friendsList = new socialFriendList();

        friendsList.Load();
    }


    public void AddFriendFromFacebook(string userName, string facebookId, string pfId)
    {
        friendsList.AddFriendFromFacebook(userName, facebookId, pfId);
    }

    public void LoadProfilePic(string sURL, socialFriend friend)
    {
        StartCoroutine(LoadImage(sURL, friend));
    }

    public void AddRandomPlayer(string FacebookID)
    {
        friendsList.AddRandomPlayer(FacebookID);
    }

    private IEnumerator LoadImage(string sURL, socialFriend friend)
    {
        WWW www = new WWW(sURL);

        yield return www;

        // A null or empty error string counts as success, and on an error the friend's picture is
        // left as it was. The sprite covers the whole texture with its pivot at the bottom-left
        // corner.
        if (www.error == null || www.error == string.Empty)
        {
            friend.SetProfilePic(Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0)));
        }
    }

    public Sprite GetMyProfilePic()
    {
        int profilePicIndex = playfabManager.Instance.GetProfilePicIndex();

        if (profilePicIndex == -1)
        {
            return null;
        }

        if (profilePicIndex == 0)
        {
            // Index 0 gives a picture only when the login is through Facebook.
            if (!playfabManager.Instance.IsFacebookLogin())
            {
                return null;
            }

            return friendsList.GetMyProfilePic();
        }
        else
        {
            // Built-in pictures are numbered from 1 here, so index 3 reads picture 2 from globals.
            var tex = globals.GetProfilePic(profilePicIndex - 1);

            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
        }

    }


    public Sprite GetOpponentProfilePic(bool isFriendGame, string otherPlayerFBID, string otherPlayerID, int picIndex)
    {
        if (isFriendGame)
        {
            return GetFriendProfilePic(true, otherPlayerID, picIndex);
        }
        else
        {
            return GetRandomProfilePic(otherPlayerFBID, picIndex);
        }
    }

    // Profile picture
    private Sprite GetRandomProfilePic(string otherPlayerFBID, int picIndex)
    {
        if (picIndex == 0)
        {

            return friendsList.GetRandomPlayerPic(otherPlayerFBID);
        }
        else if (picIndex != -1)
        {
            var tex = globals.GetProfilePic(picIndex - 1);

            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
        }

        return null;
    }

    // Profile picture
    private Sprite GetFriendProfilePic(bool isFriendGame, string otherPlayerID, int picIndex)
    {
        // GetOpponentProfilePic passes true, so index -1 here also looks up the friend's list
        // picture instead of returning null as GetRandomProfilePic does.
        if ((picIndex == -1 && isFriendGame == true) || picIndex == 0)
        {
            if (friendsList == null)
            {
                return null;
            }

            var pic = friendsList.GetFriendProfilePic(otherPlayerID);

            return pic;
        }
        else if (picIndex != -1)
        {
            var tex = globals.GetProfilePic(picIndex - 1);

            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
        }

        return null;
    }

    public void DeleteAllFriends()
    {
        if (friendsList != null)
        {
            friendsList.Delete();
        }

        hasInitialised = false;
        friendsList = null;
    }
}
