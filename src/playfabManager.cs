/*
 * Wraps the PlayFab client API for one game as a single persistent Unity component: login by
 * device ID, username or Facebook, Facebook account linking and switching, display name and
 * profile picture, user and multiplayer data, cloud-script game actions, and store receipt
 * validation. Most calls are asynchronous. A public method stores the caller's callback in a field
 * or captures it in a lambda, then sends a request. A handler later maps the PlayFab result or
 * error to an int or bool code for that callback. Login type, PlayFab ID, display name, profile
 * picture index and store prices are cached in PlayerPrefs, loaded in Awake and rewritten as they
 * change. Most other requests use PlayFabId and the session set up by a login, so Login runs
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayFab;
using PlayFab.Json;
using PlayFab.Public;
using PlayFab.ClientModels;

public class playfabManager : MonoBehaviour
{
    /// <summary>
    /// Codes passed to the login callback. NEW and EXISTING come from LoginResult.NewlyCreated, and
    /// NO_CONNECTION is sent for ServiceUnavailable and Facebook login errors. DIFFERENT_ACCOUNT
    /// means a Facebook login reached a PlayFab ID other than the cached one. In the link flow, it
    /// means the Facebook ID already belongs to another account.
    /// </summary>
    public const int LOGIN_RESULT_NEW_ACCOUNT = 0;
    public const int LOGIN_RESULT_EXISTING_ACCOUNT = 1;
    public const int LOGIN_RESULT_NO_CONNECTION = 2;
    public const int LOGIN_RESULT_DIFFERENT_ACCOUNT = 3;

    /// <summary>
    /// Codes passed to the CheckDeviceID callback. OK means the account's ID for this platform
    /// equals globals.m_UniqueDUID. CLASH means that ID is missing or differs. ERROR means account
    /// info could not be fetched.
    /// </summary>
    public const int DEVICE_ID_CHECK_RESULT_OK = 0;
    public const int DEVICE_ID_CHECK_RESULT_ERROR = 1;
    public const int DEVICE_ID_CHECK_RESULT_CLASH = 2;

    /// <summary>
    /// Backing field for Instance. Only the getter assigns it, so a component of this type added by
    /// other means is not the one Instance returns.
    /// </summary>
    private static playfabManager instance = null;
    public static playfabManager Instance
    {
        get
        {
            // On first access, creates a new GameObject carrying this component. AddComponent runs
            // Awake at once, so the cached PlayerPrefs values are loaded before the getter
            // returns.
            if(instance == null)
            {
                GameObject go = new GameObject();
                instance = go.AddComponent<playfabManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// One stored callback per asynchronous flow. A new call to the same flow overwrites it, so
    /// when two calls overlap, both replies go to the latest caller's callback. m_loginCallback is
    /// shared by Login, LoginWithFacebook and the Facebook retry path.
    /// </summary>
    private System.Action<int> m_loginCallback;
    private System.Action<int, int> m_loginWithFacebookResultCallback;
    private System.Action<int> m_displayNameSetCallback;
    private System.Action<bool> m_GetMPDataResultCallback;
    private System.Action<bool> m_GetAccountInfoCallback;
    private System.Action m_unlinkDeviceIDCallback;
    private System.Action<bool> m_RelinkAccountCallback;
    private System.Action<int> m_CheckDeviceIDCallback;

    /// <summary>
    /// Cached under PlayfabUserID. It serves as the identity in GetPlayerData, the account info
    /// requests, the multiplayer shared group ID and challenge room keys. Empty means no login has
    /// succeeded on this device yet. OnLoginSuccess compares against it to detect a different
    /// Facebook account.
    /// </summary>
    public string PlayFabId = "";
    /// <summary>
    /// Holds the PlayFab ID reached by a Facebook login that differed from PlayFabId; PlayFabId
    /// itself is left unchanged in that case.
    /// </summary>
    public string OtherPlayfabID = "";
    public string DisplayName = "";
    public bool DisplayNameSet = false;
    /// <summary>
    /// -1 means no picture has been chosen; Facebook login and HasProfile then set it to 0.
    /// Persisted under Player_ProfilePic.
    /// </summary>
    private int m_iProfilePic = -1;
    public byte LoginType = 0;

    /// <summary>
    /// Values of LoginType, stored as an int under playfab_login_type by SetLoginType and read back
    /// by GetLoginType.
    /// </summary>
    public const byte loginNotSet = 0;
    public const byte loginDeviceID = 1;
    public const byte loginFacebook = 2;
    public const byte loginUsername = 3;

    /// <summary>
    /// Values of m_iState. Login sets CONNECTING and only OnLoginSuccess sets CONNECTED. Within
    /// this class, nothing sets it back to DISCONNECTED after the constructor.
    /// </summary>
    public const int PLAYFAB_STATE_DISCONNECTED = 0;
    public const int PLAYFAB_STATE_CONNECTING = 1;
    public const int PLAYFAB_STATE_CONNECTED = 2;

    /// <summary>
    /// Result codes for the link flows' callback. Their numbers overlap the LOGIN_RESULT values:
    /// ERROR 0 equals NEW_ACCOUNT, SUCCESS 1 equals EXISTING_ACCOUNT, CANCELLED 2 equals
    /// NO_CONNECTION and CLASH 3 equals DIFFERENT_ACCOUNT. The link handlers pass constants from
    /// both sets.
    /// </summary>
    public const int FACEBOOK_LINK_ACCOUNT_ERROR = 0;
    public const int FACEBOOK_LINK_ACCOUNT_SUCCESS = 1;
    public const int FACEBOOK_LINK_ACCOUNT_CANCELLED = 2;
    public const int FACEBOOK_LINK_ACCOUNT_CLASH = 3;

    public int m_iState;

    public playfabManager()
    {
        m_iState = PLAYFAB_STATE_DISCONNECTED;
    }

    public void Awake()
    {
        // Keeps the manager and its pending callbacks alive across scene loads.
        DontDestroyOnLoad(this);

        // Restores the values cached by earlier sessions. A missing key leaves the field default,
        // such as -1 for the picture and an empty PlayFabId.
        if (PlayerPrefs.HasKey("Player_ProfilePic"))
        {
            m_iProfilePic = PlayerPrefs.GetInt("Player_ProfilePic");
        }

        if (PlayerPrefs.HasKey("PlayfabUserID"))
        {
            PlayFabId = PlayerPrefs.GetString("PlayfabUserID");
        }

        if (PlayerPrefs.HasKey("Playfab_DisplayName"))
        {
            DisplayName = PlayerPrefs.GetString("Playfab_DisplayName");
            DisplayNameSet = true;
        }

        LoginType = GetLoginType();

        // Fills storeItems from cached prices, so the receipt methods have prices before
        // GetGameStore returns.
        LoadStoreItemCache();
    }

    void Update()
    {
    }

    public bool HasLoginKey()
    {
        return PlayerPrefs.HasKey("playfab_login_type");
    }

    /// <summary>
    /// Starts a login using the method chosen by the stored login type; the result reaches
    /// loginCallback once a handler runs. Device ID login makes a new account when none exists for
    /// the ID. Username login uses credentials cached in PlayerPrefs. Facebook login first signs in
    /// to Facebook and continues in FBLoggedIn.
    /// </summary>
    public void Login(string titleId, System.Action<int> loginCallback)
    {
        m_iState = PLAYFAB_STATE_CONNECTING;
        m_loginCallback = loginCallback;

        // Set before any request, so later calls that read PlayFabSettings.TitleId use the same
        // title. These include LoginWithFacebook and the relink logins.
        PlayFabSettings.TitleId = titleId;

        LoginType = GetLoginType();
        // A stored Facebook login type falls back to device ID when Facebook is not supported
        // here. The fallback changes only the field and is not written to PlayerPrefs.
        if(!facebookManager.Instance.Supported() && LoginType == loginFacebook)
        {
            LoginType = loginDeviceID;
        }

        Debug.Log("loginType = " + LoginType);

        // loginNotSet is treated as device ID login; LoginType then becomes loginDeviceID in
        // memory only.
        if (LoginType == loginNotSet || LoginType == loginDeviceID)
        {
            // Android and iOS use their own device ID login calls, and any other platform uses a
            // custom ID. All three send globals.m_UniqueDUID, the same value CheckDeviceID
            // compares and LinkDeviceID links.
            if (Application.platform == RuntimePlatform.Android)
            {
                LoginWithAndroidDeviceIDRequest request = new LoginWithAndroidDeviceIDRequest();
                request.AndroidDeviceId = globals.m_UniqueDUID;
                request.TitleId = titleId;
                request.CreateAccount = true;

                PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginSuccess, OnLoginFailed, null, null);

                Debug.Log("LOGGING INTO PLAYFAB WITH DEVICE ID: " + globals.m_UniqueDUID);
                LoginType = loginDeviceID;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                LoginWithIOSDeviceIDRequest request = new LoginWithIOSDeviceIDRequest();
                request.DeviceId = globals.m_UniqueDUID;
                request.TitleId = titleId;
                request.CreateAccount = true;

                PlayFabClientAPI.LoginWithIOSDeviceID(request, OnLoginSuccess, OnLoginFailed, null, null);

                Debug.Log("LOGGING INTO PLAYFAB WITH DEVICE ID: " + globals.m_UniqueDUID);
                LoginType = loginDeviceID;
            }
            else
            {
                LoginType = loginDeviceID;
                LoginWithCustomIDRequest request = new LoginWithCustomIDRequest();
                request.CustomId = globals.m_UniqueDUID;
                request.TitleId = titleId;
                request.CreateAccount = true;

                PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFailed, null, null);
            }
            
        }
        else if (LoginType == loginUsername)
        {
            // Returns only when all three keys are missing. In that case no request is sent,
            // loginCallback is never called and m_iState stays at CONNECTING. When only some keys
            // are present, the missing ones read as empty strings.
            if (!PlayerPrefs.HasKey("playfab_login_un") && !PlayerPrefs.HasKey("playfab_login_pw") && !PlayerPrefs.HasKey("playfab_login_email"))
            {
                return;
            }

            string name = PlayerPrefs.GetString("playfab_login_un");
            string password = PlayerPrefs.GetString("playfab_login_pw");
            string email = PlayerPrefs.GetString("playfab_login_email");

            var request = new LoginWithPlayFabRequest { Username = name, Password = password, TitleId = titleId };
            PlayFabClientAPI.LoginWithPlayFab(request, OnLoginSuccess, OnLoginFailed, null, null);

        }
        else if (LoginType == loginFacebook)
        {
            Debug.Log("LOGGING INTO PLAYFAB WITH FACEBOOK");
            // The Facebook login continues asynchronously in FBLoggedIn, which calls
            // LoginWithFacebook on success.
            facebookManager.Instance.Login(FBLoggedIn, false);
        }
    }

    /// <summary>
    /// Sends the same request as LoginWithFacebook but leaves m_loginCallback as it was. The result
    /// therefore goes to whatever callback the last login stored.
    /// </summary>
    public void TestLoginFacebook()
    {
        var request = new LoginWithFacebookRequest();
        request.AccessToken = facebookManager.Instance.GetToken();
        request.CreateAccount = false;
        request.TitleId = PlayFabSettings.TitleId;

        PlayFabClientAPI.LoginWithFacebook(request, OnLoginSuccess, OnFBLoginFailed, null, null);
    }

    /// <summary>
    /// CreateAccount is false, so a Facebook token not linked to any PlayFab account fails instead
    /// of creating one. Uses the title ID already set in PlayFabSettings.
    /// </summary>
    public void LoginWithFacebook(System.Action<int> loginCallback)
    {
        m_loginCallback = loginCallback;

        var request = new LoginWithFacebookRequest();
        request.AccessToken = facebookManager.Instance.GetToken();
        request.CreateAccount = false;
        request.TitleId = PlayFabSettings.TitleId;

        PlayFabClientAPI.LoginWithFacebook(request, OnLoginSuccess, OnFBLoginFailed, null, null);
    }

    /// <summary>
    /// Links the current Facebook token to the logged-in account with ForceLink true, which takes
    /// the link over from any other account. Errors go straight to linkFailed.
    /// </summary>
    public void LinkFacebookAccount(System.Action<LinkFacebookAccountResult> linkCallback, System.Action<PlayFabError> linkFailed)
    {
        LinkFacebookAccountRequest request = new LinkFacebookAccountRequest();
        request.AccessToken = facebookManager.Instance.GetToken();
        request.ForceLink = true;
        
        // The login type becomes Facebook only once the link succeeds.
        PlayFabClientAPI.LinkFacebookAccount(request, (LinkFacebookAccountResult result) =>
        {
            SetLoginType(loginFacebook);
            linkCallback(result);
        }, linkFailed, null, null);
    }

    /// <summary>
    /// Handles every successful login started by Login, LoginWithFacebook or TestLoginFacebook.
    /// </summary>
    void OnLoginSuccess(LoginResult result)
    {
        Debug.Log("LOGIN SUCCESS");

        // A Facebook login that lands on a PlayFab ID other than the cached one is reported as
        // DIFFERENT_ACCOUNT. PlayFabId and m_iState are not changed, and the new ID is kept in
        // OtherPlayfabID. A first login, with PlayFabId empty, always takes the else branch.
        if (PlayFabId != "" && PlayFabId != result.PlayFabId && LoginType == loginFacebook)
        {
            OtherPlayfabID = result.PlayFabId;
            m_loginCallback(LOGIN_RESULT_DIFFERENT_ACCOUNT);
        }
        else
        {
            // Caches the ID for later sessions. PlayerPrefs.Save is not called here, so the value
            // reaches disk on the next PlayerPrefs save.
            PlayFabId = result.PlayFabId;
            PlayerPrefs.SetString("PlayfabUserID", PlayFabId);
            
            if (LoginType == loginFacebook)
            {
                socialManager.Instance.friendsList.AddMyProfile();

                // A Facebook account with no chosen picture gets index 0, so HasProfile treats it
                // as having one.
                if (m_iProfilePic == -1)
                {
                    SetProfilePicIndex(0);
                }
            }

            m_iState = PLAYFAB_STATE_CONNECTED;

            if (result.NewlyCreated)
            {
                m_loginCallback(LOGIN_RESULT_NEW_ACCOUNT);
            }
            else
            {
                m_loginCallback(LOGIN_RESULT_EXISTING_ACCOUNT);
            }
        }
    }

    private List<StoreBundle> storeItems;

    /// <summary>
    /// Fetches one store from catalog version 1 and rebuilds storeItems from it, taking each item's
    /// price in the RM currency. storeItems is emptied before the request is sent, so a receipt
    /// processed while the request is pending finds no price.
    /// </summary>
    public void GetGameStore(System.Action<bool> GetGameStoreCallback)
    {
        GetStoreItemsRequest req = new GetStoreItemsRequest();
        req.CatalogVersion = "1";
        req.StoreId = "credits_store_android";
        storeItems = new List<StoreBundle>();

        PlayFabClientAPI.GetStoreItems(req, (GetStoreItemsResult res) =>
       {
           if (res != null)
           {
               for (int i = 0; i < res.Store.Count; i++)
               {
                   StoreBundle newBundle = new StoreBundle();
                   newBundle.itemId = res.Store[i].ItemId;
                   // The dictionary indexer throws KeyNotFoundException for a store item without
                   // an RM price.
                   newBundle.cost = res.Store[i].VirtualCurrencyPrices["RM"];
                   storeItems.Add(newBundle);
               }
           }
           // Reports success before the cache is written. It also reports success when res is
           // null; storeItems then stays empty and the saved cache keeps its old entries.
           GetGameStoreCallback(true);
           SaveStoreItemCache();
       }, (PlayFabError error) =>
       {
           Debug.Log("Got error requesting friends: ");
           GetGameStoreCallback(false);
       });

    }

    /// <summary>
    /// Rebuilds storeItems for products the IAP store manager knows that also have a cached price
    /// under IAP_ plus the product ID. Other products get no entry until GetGameStore runs.
    /// </summary>
    public void LoadStoreItemCache()
    {
        storeItems = new List<StoreBundle>();

        UnityEngine.Purchasing.Product[] products = UnityEngine.Purchasing.IAPButton.IAPButtonStoreManager.Instance.GetProducts();

        for (int i = 0; i < products.Length; i++)
        {
            string itemId = products[i].definition.id;

            if (PlayerPrefs.HasKey("IAP_" + itemId))
            {
                // PlayerPrefs holds only ints, so the price is stored as int and cast back to uint
                // here. SaveStoreItemCache does the reverse cast.
                uint cost = (uint)PlayerPrefs.GetInt("IAP_" + itemId);

                StoreBundle newBundle = new StoreBundle();
                newBundle.itemId = itemId;
                newBundle.cost = cost;

                storeItems.Add(newBundle);
            }
        }
    }

    /// <summary>
    /// Writes every entry of storeItems but never deletes keys, so prices for items no longer in
    /// the store stay cached.
    /// </summary>
    public void SaveStoreItemCache()
    {
        for (int i = 0; i < storeItems.Count; i++)
        {
            PlayerPrefs.SetInt("IAP_" + storeItems[i].itemId, (int)storeItems[i].cost);
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Requests the friends list with Facebook friends included. Each friend is added to
    /// socialManager before the callback gets true.
    /// </summary>
    public void GetFriends(System.Action<bool> GetFriendsCallback)
    {
        PlayFabClientAPI.GetFriendsList(new GetFriendsListRequest
        {
            IncludeFacebookFriends = true
        },
        (GetFriendsListResult result) =>
        {
            Debug.Log("Successfully got friends: ");

            GetFriendsResult(result);

            GetFriendsCallback(true);
        },
        (PlayFabError error) =>
        {
            Debug.Log("Got error requesting friends: ");
            Debug.Log(error.ErrorDetails);

            GetFriendsCallback(false);
        });
    }

    /// <summary>
    /// Passes each friend's Facebook name, Facebook ID and PlayFab ID to socialManager. Repeated
    /// calls pass the same friends again.
    /// </summary>
    public void GetFriendsResult(GetFriendsListResult result)
    {
        for (int i = 0; i < result.Friends.Count; i++)
        {
            string Name = result.Friends[i].FacebookInfo.FullName;
            string FacebookId = result.Friends[i].FacebookInfo.FacebookId;
            string FriendPlayfabID = result.Friends[i].FriendPlayFabId;
            socialManager.Instance.friendsList.AddFriendFromFacebook(Name, FacebookId, FriendPlayfabID);
        }
    }

    /// <summary>
    /// Writes one key as title user data with Public permission, so other players can read it. The
    /// callback receives the key back, which lets a caller tell replies apart.
    /// </summary>
    public void UpdateUserData(string key, string value, System.Action<string, bool> callback)
    {
        UpdateUserDataRequest request = new UpdateUserDataRequest();
        request.Data = new Dictionary<string, string>()
        {
            {key,value}
        };

        request.Permission = UserDataPermission.Public;

        PlayFabClientAPI.UpdateUserData(request, (UpdateUserDataResult result) =>
        {
            Debug.Log("Successfully updated user data: " + key);

            callback(key, true);
        },
        (PlayFabError error) =>
        {
            Debug.Log("Got error setting user data: " + key);
            Debug.Log(error.ErrorDetails);

            callback(key, false);
        });
    }

    /// <summary>
    /// Works like UpdateUserData but writes the key to the player's publisher data and sets no
    /// permission.
    /// </summary>
    public void UpdatePubData(string key, string value, System.Action<string, bool> callback)
    {
        UpdateUserDataRequest request = new UpdateUserDataRequest();
        request.Data = new Dictionary<string, string>()
        {
            {key,value}
        };

        PlayFabClientAPI.UpdateUserPublisherData(request, (UpdateUserDataResult result) =>
        {
            Debug.Log("Successfully updated user data: " + key);

            callback(key, true);
        },
        (PlayFabError error) =>
        {
            Debug.Log("Got error setting user data: " + key);
            Debug.Log(error.ErrorDetails);

            callback(key, false);
        });
    }

    /// <summary>
    /// Reads the user data of PlayFabId with no key filter and passes the dictionary on. On error,
    /// the callback gets false and null.
    /// </summary>
    public void GetPlayerData(System.Action<bool, Dictionary<string, UserDataRecord>> callback)
    {
        GetUserDataRequest request = new GetUserDataRequest();
        request.PlayFabId = PlayFabId;
        request.Keys = null;

        PlayFabClientAPI.GetUserData(request, (GetUserDataResult result) =>
        {
            Debug.Log("Got user data:");

            callback(true, result.Data);
        },
        (PlayFabError error) =>
        {
            Debug.Log("Got error retrieving user data:");
            Debug.Log(error.ErrorMessage);

            callback(false, null);
        });
    }

    void friendsListResult(GetFriendsListResult result)
    {
        int stop = 0;
    }

    void OnPlayFabError(PlayFabError error)
    {
        m_loginCallback(LOGIN_RESULT_NEW_ACCOUNT);
    }

    /// <summary>
    /// Error handler for Facebook-token logins. An invalid token starts the Facebook login again,
    /// which returns here through FBLoggedIn and LoginWithFacebook. That chain repeats while
    /// PlayFab keeps rejecting the token. Other errors close the busy popup and show the message
    /// without calling the login callback.
    /// </summary>
    void OnFBLoginFailed(PlayFabError error)
    {
        if(error.Error == PlayFabErrorCode.ServiceUnavailable)
        {
            m_loginCallback(LOGIN_RESULT_NO_CONNECTION);
        }
        else if (error.Error == PlayFabErrorCode.InvalidFacebookToken)
        {
            facebookManager.Instance.Login(FBLoggedIn, false);
        }
        else
        {
            popupManager.Instance.PopupBusyDestroy();
            popupManager.Instance.PopupNotification(error.ErrorMessage, null);
        }
    }

    void FBLoggedIn(int result)
    {
        Debug.Log("FBLoggedIn result: " + result);
        // Facebook result 1 is an error and reports no connection. Result 2 is a cancel and calls
        // nothing back. Result 0 continues to the PlayFab login.
        if (result == facebookManager.FACEBOOK_LOGIN_RESULT_ERROR)
        {
            Debug.Log("FBLoggedIn error");
            m_loginCallback(LOGIN_RESULT_NO_CONNECTION);
        }
        else if (result == facebookManager.FACEBOOK_LOGIN_RESULT_CANCELLED)
        {
            Debug.Log("FBLoggedIn cancelled");
        }
        else if (result == facebookManager.FACEBOOK_LOGIN_RESULT_SUCCESS)
        {
            Debug.Log("FBLoggedIn success");

            LoginWithFacebook(m_loginCallback);
        }
    }

    /// <summary>
    /// ServiceUnavailable is reported as NO_CONNECTION. Any other error starts Login again with the
    /// same callback, so retries continue until a login succeeds or the service reports
    /// unavailable.
    /// </summary>
    void OnLoginFailed(PlayFabError error)
    {
        Debug.Log("LOGIN FAILED");
        Debug.Log("ERROR MESSAGE: " + error.ErrorMessage);

        if (error.Error == PlayFabErrorCode.ServiceUnavailable)
        {
            m_loginCallback(LOGIN_RESULT_NO_CONNECTION);
        }
        else
        {
            Instance.Login("YOUR_PLAYFAB_TITLE_ID", m_loginCallback);
        }
    }

    public void cs_cb(ExecuteCloudScriptResult value)
    {
        int stop = 0;
    }

    public void cs_error(object value)
    {
        int stop = 0;
    }

    /// <summary>
    /// Sets the title display name and hands the result or error straight to the caller. Unlike
    /// SetDisplayName, it does not touch DisplayName or PlayerPrefs.
    /// </summary>
    public void SaveDisplayName(string displayNameToSave, System.Action<UpdateUserTitleDisplayNameResult> saveResult, System.Action<PlayFabError> errorResult)
    {
        PlayFabClientAPI.UpdateUserTitleDisplayName(
            new UpdateUserTitleDisplayNameRequest { DisplayName = displayNameToSave },
            saveResult,
            errorResult);
    }

    /// <summary>
    /// Adds a username, password and email to the logged-in account. It neither caches them nor
    /// changes the login type, although Login's username path reads these values from PlayerPrefs.
    /// </summary>
    public void AddUsernamePassword(string username, string password, string email, System.Action<AddUsernamePasswordResult> addUsernameResult, System.Action<PlayFabError> errorResult)
    {
        PlayFabClientAPI.AddUsernamePassword(
            new AddUsernamePasswordRequest { Email = email, Password = password, Username = username },
            addUsernameResult, errorResult);
    }

    public void CreditCheck()
    {
    }

    /// <summary>
    /// Starts the link flow: Facebook login, then FacebookLoginToLink, then LinkFacebookAccount
    /// with forceLink false, then LinkAccountCallback or LinkAccountFailed. Each outcome reports a
    /// result code and an account level. The level is -1 unless another account was found.
    /// </summary>
    public void LoginAndLinkFacebook(System.Action<int, int> loginWithFacebookResultCallback, bool forceLogin = false)
    {
        m_loginWithFacebookResultCallback = loginWithFacebookResultCallback;
        facebookManager.Instance.Login(FacebookLoginToLink, forceLogin);
    }

    public void LinkFacebookAccount(System.Action<int,int> loginWithFacebookResultCallback, bool forceLink = false)
    {
        Debug.Log("LinkFacebookAccount");
        m_loginWithFacebookResultCallback = loginWithFacebookResultCallback;

        var request = new LinkFacebookAccountRequest();
        request.AccessToken = facebookManager.Instance.GetToken();
        request.ForceLink = forceLink;

        PlayFabClientAPI.LinkFacebookAccount(request, LinkAccountCallback, LinkAccountFailed, null, null);
    }

    /// <summary>
    /// With forceLink false, a Facebook ID already on another account fails with
    /// LinkedAccountAlreadyClaimed and goes to the account switch check in LinkAccountFailed. A
    /// cancel is reported as LOGIN_RESULT_NO_CONNECTION, which is 2, the same number as
    /// FACEBOOK_LINK_ACCOUNT_CANCELLED.
    /// </summary>
    void FacebookLoginToLink(int result)
    {
        Debug.Log("FacebookLoginToLink result: " + result);
        if (result == facebookManager.FACEBOOK_LOGIN_RESULT_SUCCESS)
        {
            LinkFacebookAccount(m_loginWithFacebookResultCallback, false);   
        }
        else if(result == facebookManager.FACEBOOK_LOGIN_RESULT_CANCELLED)
        {
            m_loginWithFacebookResultCallback(LOGIN_RESULT_NO_CONNECTION, -1);
        }
        else if (result == facebookManager.FACEBOOK_LOGIN_RESULT_ERROR)
        {
            m_loginWithFacebookResultCallback(FACEBOOK_LINK_ACCOUNT_ERROR, -1);
        }
    }

    /// <summary>
    /// After a link, the login type is saved as Facebook and the player logs in again with the
    /// token. LoginWithFacebook stores LinkFacebookAccountPlayfabLoginCallback, so m_loginCallback
    /// points at this link handler until the next login call.
    /// </summary>
    private void LinkAccountCallback(LinkFacebookAccountResult result)
    {
        Debug.Log("LinkAccountCallback Success");
        SetLoginType(loginFacebook);
        socialManager.Instance.friendsList.AddMyProfile();
        LoginWithFacebook(LinkFacebookAccountPlayfabLoginCallback);
    }

    /// <summary>
    /// Reports EXISTING_ACCOUNT with level -1, whatever login code it receives.
    /// </summary>
    private void LinkFacebookAccountPlayfabLoginCallback(int result)
    {
        m_loginWithFacebookResultCallback(LOGIN_RESULT_EXISTING_ACCOUNT, -1);
    }

    /// <summary>
    /// A Facebook ID already claimed by another account leads to a lookup of that account. Any
    /// other error, including AccountAlreadyLinked, is reported as FACEBOOK_LINK_ACCOUNT_ERROR.
    /// </summary>
    private void LinkAccountFailed(PlayFabError error)
    {
        Debug.Log("LinkAccountFailed: " + error.ErrorMessage);

        if(error.Error == PlayFabErrorCode.LinkedAccountAlreadyClaimed)
        {
            List<string> facebookIDs = new List<string>();
            facebookIDs.Add(facebookManager.Instance.GetFacebookID());
            GetPlayFabIDsFromFacebookIDsRequest req = new GetPlayFabIDsFromFacebookIDsRequest();
            req.FacebookIDs = facebookIDs;
            PlayFabClientAPI.GetPlayFabIDsFromFacebookIDs(req, GetPlayfabIDsFromFacebookResult, SwitchAccountError);
        }
        else if(error.Error == PlayFabErrorCode.AccountAlreadyLinked)
        {
            m_loginWithFacebookResultCallback(FACEBOOK_LINK_ACCOUNT_ERROR, -1);
        }
        else
        {
            m_loginWithFacebookResultCallback(FACEBOOK_LINK_ACCOUNT_ERROR, -1);
        }
    }

    /// <summary>
    /// Uses the first entry that has a PlayFab ID to fetch that account's LevelMapData. If no entry
    /// has one, the link is retried with forceLink true, which can bring control back to
    /// LinkAccountFailed.
    /// </summary>
    public void GetPlayfabIDsFromFacebookResult(GetPlayFabIDsFromFacebookIDsResult result)
    {
        for(int i = 0; i < result.Data.Count; i++)
        {
            if(result.Data[i].PlayFabId != null)
            {
                List<string> Keys = new List<string>();
                Keys.Add("LevelMapData");
                PlayFabClientAPI.GetUserData(new GetUserDataRequest() { PlayFabId = result.Data[i].PlayFabId, Keys = Keys }, GetUserDataForSwitchAccount, SwitchAccountError);
                return;
            }
        }

        LinkFacebookAccount(m_loginWithFacebookResultCallback, true);
    }

    /// <summary>
    /// Estimates the other account's progress from LevelMapData and reports DIFFERENT_ACCOUNT with
    /// it. helper.GetCommaSeperatedValue takes mapData by ref, and the loop then counts the nonzero
    /// characters in what remains. char.GetNumericValue gives -1 for non-digits, so those count
    /// too.
    /// </summary>
    public void GetUserDataForSwitchAccount(GetUserDataResult result)
    {
        int otherAccountLevel = -1;

        if(result.Data.Count > 0)
        {
            string mapData = result.Data["LevelMapData"].Value;
            int version = helper.GetCommaSeperatedValue(ref mapData, ",");

            for(int i = 0; i < mapData.Length; i++)
            {
                char itemStatus = mapData[i];
                int iStatus = (int)(char.GetNumericValue(itemStatus));

                if(iStatus != 0)
                {
                    otherAccountLevel++;
                }   
            }
        }

        // With n counted characters, the level is n when n > 0 and -1 otherwise. Example: a
        // remainder of 1120 has three nonzero digits, so the count runs -1 + 3 = 2 and the
        // reported level is 3.
        if(otherAccountLevel != -1)
        {
            otherAccountLevel++;
        }

        m_loginWithFacebookResultCallback(LOGIN_RESULT_DIFFERENT_ACCOUNT, otherAccountLevel);
    }

    /// <summary>
    /// Any lookup failure in the switch check ends the link flow with FACEBOOK_LINK_ACCOUNT_ERROR
    /// and level -1.
    /// </summary>
    public void SwitchAccountError(PlayFabError error)
    {
        m_loginWithFacebookResultCallback(FACEBOOK_LINK_ACCOUNT_ERROR, -1);
    }

    /// <summary>
    /// Reads the persisted login type, or loginNotSet when the key is missing. The cast to byte
    /// keeps only the low 8 bits of the stored int.
    /// </summary>
    public byte GetLoginType()
    {
        Debug.Log("GetLoginType");
        byte loginType = loginNotSet;

        if(PlayerPrefs.HasKey("playfab_login_type"))
        {
            loginType = (byte)PlayerPrefs.GetInt("playfab_login_type");
        }

        Debug.Log("GetLoginType = " + loginType.ToString());

        return loginType;
    }

    /// <summary>
    /// Updates DisplayName at once, before PlayFab confirms. On failure, the field keeps the new
    /// name but it is not persisted, and DisplayNameSet keeps its old value. The callback gets 1 on
    /// success and 0 on failure.
    /// </summary>
    public void SetDisplayName(string name, System.Action<int> displayNameSetCallback)
    {
        m_displayNameSetCallback = displayNameSetCallback;
        UpdateUserTitleDisplayNameRequest req = new UpdateUserTitleDisplayNameRequest();
        req.DisplayName = name;
        DisplayName = name;
        PlayFabClientAPI.UpdateUserTitleDisplayName(req, UpdateDisplayNameResult, UpdateDisplayNameError);
    }

    /// <summary>
    /// A Facebook login shows the Facebook username instead of the title display name. The check
    /// goes through the static instance field, not this.
    /// </summary>
    public string GetDisplayName()
    {
        Debug.Log("GetDisplayName");
        
        if (instance.IsFacebookLogin())
        {
            return facebookManager.Instance.GetUsername();
        }
        else
        {
            Debug.Log("return DisplayName");
            return DisplayName;
        }
    }

    void UpdateDisplayNameResult(UpdateUserTitleDisplayNameResult result)
    {
        PlayerPrefs.SetString("Playfab_DisplayName", DisplayName);
        PlayerPrefs.Save();

        DisplayNameSet = true;

        m_displayNameSetCallback(1);
    }

    void UpdateDisplayNameError(PlayFabError error)
    {
        m_displayNameSetCallback(0);
    }

    /// <summary>
    /// Sets LoginType and saves it at once, so the next Login and GetLoginType use the new value.
    /// </summary>
    public void SetLoginType(byte newLoginType)
    {
        LoginType = newLoginType;
        PlayerPrefs.SetInt("playfab_login_type", LoginType);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only switches the stored login type to device ID. Unlike UnlinkFacebook, it sends no request
    /// and does not log out of Facebook.
    /// </summary>
    public void LogoutFacebook()
    {
        SetLoginType(loginDeviceID);
    }

    /// <summary>
    /// Returns false only when the display name or picture is missing and the persisted login type
    /// is not Facebook. A Facebook login counts as having a profile whether connected or not. When
    /// connected, a missing picture is set to 0.
    /// </summary>
    public bool HasProfile()
    {
        Debug.Log("HAS PROFILE");
        if (GetDisplayName() == "" || m_iProfilePic == -1)
        {
            Debug.Log("1");
            if (instance.GetLoginType() == loginFacebook)
            {
                Debug.Log("2");
                if (facebookManager.Instance.Connected())
                {
                    Debug.Log("3");
                    if (m_iProfilePic == -1)
                    {
                        SetProfilePicIndex(0);
                    }

                    return true;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    public void SetProfilePicIndex(int index)
    {
        Debug.Log("SetProfilePicIndex");
        m_iProfilePic = index;
        PlayerPrefs.SetInt("Player_ProfilePic", m_iProfilePic);
        PlayerPrefs.Save();
    }

    public int GetProfilePicIndex()
    {
        return m_iProfilePic;
    }

    /// <summary>
    /// Checks the in-memory LoginType, which Login may have changed from the persisted value, for
    /// example to device ID when Facebook is not supported.
    /// </summary>
    public bool IsFacebookLogin()
    {
        Debug.Log("IsFacebookLogin");
        return (LoginType == loginFacebook);
    }

    /// <summary>
    /// Game settings parsed from the GetGameInformation cloud script. It stays null until
    /// GetGameDetails succeeds, and GetEstimatedServerTimestamp checks for that.
    /// </summary>
    public GameDetailData m_GameDetailData;

    public void GetGameDetails(System.Action<bool> GetGameDetailsCallback)
    {
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest()
        {
            FunctionName = "GetGameInformation",
            FunctionParameter = new { }
        }
        , (ExecuteCloudScriptResult result) =>
        {
            Debug.Log("Successfully got game details");

            // FunctionResult is a general object, so it is serialized back to JSON and then parsed
            // into GameDetailData.
            string rawJson = JsonWrapper.SerializeObject(result.FunctionResult);

            m_GameDetailData = JsonWrapper.DeserializeObject<GameDetailData>(rawJson);

            // Records the local time at which the server timestamp arrived, so later estimates can
            // add elapsed local time to it.
            SetupTimestamps();

            GetGameDetailsCallback(true);
         }, (PlayFabError error) =>
         {
             Debug.Log("got game details: ");
             Debug.Log(error.ErrorDetails);

             GetGameDetailsCallback(false);
         });
    }

    /// <summary>
    /// True while a GetSharedGroupData request is pending; both result handlers clear it.
    /// </summary>
    bool m_bGettingMultiplayerData = false;
    public Dictionary<string, SharedGroupDataRecord> m_MultiplayerData;

    /// <summary>
    /// Loads the shared group data for this player's active multiplayer games, with at most one
    /// request pending. A call made while one is pending sends nothing. With overrideCallback true,
    /// its callback replaces the stored one and receives the pending result; otherwise its callback
    /// is never called.
    /// </summary>
    public void GetMultiplayerData(System.Action<bool> GetMPDataResultCallback, bool overrideCallback = false)
    {
        if(m_bGettingMultiplayerData)
        {
            if(overrideCallback)
            {
                m_GetMPDataResultCallback = GetMPDataResultCallback;
            }
            
            return;
        }

        m_bGettingMultiplayerData = true;
        
        m_GetMPDataResultCallback = GetMPDataResultCallback;

        // Group ID example: PlayFabId ABC and title ID T1 give ABC_T1_active_mp_games_v2.
        PlayFabClientAPI.GetSharedGroupData(new GetSharedGroupDataRequest
        {
            SharedGroupId = PlayFabId + "_" + PlayFabSettings.TitleId + "_" + "active_mp_games_v2"
        },
        GetMultiplayerDataResult,
        GetMultiplayerDataError);
    }

    public void GetMultiplayerDataResult(GetSharedGroupDataResult result)
    {
        m_bGettingMultiplayerData = false;
        m_MultiplayerData = result.Data;

        m_GetMPDataResultCallback(true);
    }

    public void GetMultiplayerDataError(PlayFabError error)
    {
        m_bGettingMultiplayerData = false;

        m_GetMPDataResultCallback(false);
    }

    public void DeleteMultiplayerGames(System.Action<bool> deleteCallback)
    {
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest()
        {
            FunctionName = "DeleteMultiplayerGroup",
            FunctionParameter = new { }
        }, (ExecuteCloudScriptResult result) =>
        {
            Debug.Log("Successfully deleted group: ");

            deleteCallback(true);
        }, (PlayFabError error) =>
        {
            Debug.Log("Got error deleting group: ");
            Debug.Log(error.ErrorDetails);

            deleteCallback(false);
        });
    }

    /// <summary>
    /// On success, also logs out of Facebook and saves device ID as the login type. On error,
    /// nothing local changes.
    /// </summary>
    public void UnlinkFacebook(System.Action<bool> unlinkAccountCallback)
    {
        UnlinkFacebookAccountRequest request = new UnlinkFacebookAccountRequest();

        PlayFabClientAPI.UnlinkFacebookAccount(request
        ,(UnlinkFacebookAccountResult result) =>
        {
            Debug.Log("Successfully unlinked account: ");

            facebookManager.Instance.Logout();
            SetLoginType(loginDeviceID);
            PlayerPrefs.Save();
            unlinkAccountCallback(true);
        }
        ,(PlayFabError error) =>
        {
            Debug.Log("error unlinking account: ");
            Debug.Log(error.ErrorDetails);
            unlinkAccountCallback(false);

        });
    }

    /// <summary>
    /// Fetches account info and adopts the title display name when one is set, without caching it
    /// in PlayerPrefs.
    /// </summary>
    public void GetPlayerAccount(System.Action<bool> GetAccountInfoCallback)
    {
        m_GetAccountInfoCallback = GetAccountInfoCallback;

        GetAccountInfoRequest request = new GetAccountInfoRequest();
        request.PlayFabId = PlayFabId;
        PlayFabClientAPI.GetAccountInfo(request, AccountInfoResult, OnGetAccountInfoError);
    }

    private void AccountInfoResult(GetAccountInfoResult result)
    {
        if (result.AccountInfo.TitleInfo.DisplayName != null)
        {
            DisplayName = result.AccountInfo.TitleInfo.DisplayName;
            DisplayNameSet = true;
        }

        // Marks that account info was checked. It is not saved here, so it reaches disk on the
        // next PlayerPrefs save.
        PlayerPrefs.SetInt("checked_account_info", 1);

        m_GetAccountInfoCallback(true);
    }

    private void OnGetAccountInfoError(PlayFabError error)
    {
        m_GetAccountInfoCallback(false);
    }

    /// <summary>
    /// Writes all given key-value pairs in one request with Public permission; the callback gets
    /// only true or false.
    /// </summary>
    public void UploadGameData(Dictionary<string, string> saveData, System.Action<bool> saveDataCallback)
    {
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest
        {
            Data = saveData,
            Permission = UserDataPermission.Public
        }, (UpdateUserDataResult result) =>
        {
            Debug.Log("Successfully updated user data: ");
            saveDataCallback(true);
        },
        (PlayFabError error) =>
        {
            Debug.Log("Got error setting user data: ");
            Debug.Log(error.ErrorDetails);
            saveDataCallback(false);
        });
    }

    /// <summary>
    /// Builds a room key from PlayFabId, a random number and the seed, sends it to the
    /// CreateChallenge cloud script, and returns it before the script replies. Random.Range(0,
    /// 1000) gives 0 to 999, and D4 pads the number to four digits. For example, PlayFabId ABC,
    /// number 7 and seed 42 give ABC-0007-42.
    /// </summary>
    public string CreateChallengeRoom(string seed, string friendId, string myName, int myProfilePic, string friendName, int timeBonus, int livesBonus, System.Action<ExecuteCloudScriptResult> resultCallback, System.Action<PlayFabError> errorCallback)
    {
        string dataKey = PlayFabId + "-" + Random.Range(0, 1000).ToString("D4") + "-" + seed;
        Debug.Log("CreateChallengeRoom() will create: " + dataKey);

        PlayFabClientAPI.ExecuteCloudScript(
        new ExecuteCloudScriptRequest()
        {
            FunctionName = "CreateChallenge",
            FunctionParameter = new
            {
                room = dataKey,
                friendID = friendId,
                myName = myName,
                profilePic = myProfilePic,
                friendName = friendName,
                timeBonus = timeBonus,
                livesBonus = livesBonus
            }
        }, resultCallback, errorCallback);

        return dataKey;
    }

    /// <summary>
    /// Reports a won round for the room to the playerWonRound cloud script. A null opponent ID is
    /// sent as an empty string.
    /// </summary>
    public void playerWon(string dataKey, int timeBonus, int livesBonus, int roundNumber, string otherPlayerId, int myProfilePic, System.Action<ExecuteCloudScriptResult> resultCallback, System.Action<PlayFabError> errorCallback)
    {
        Debug.Log("Player Won Event");

        if (otherPlayerId == null)
        {
            otherPlayerId = string.Empty;
        }

        PlayFabClientAPI.ExecuteCloudScript(
        new ExecuteCloudScriptRequest()
        {
            FunctionName = "playerWonRound",
            FunctionParameter = new
            {
                room = dataKey,
                timeBonus = timeBonus,
                livesBonus = livesBonus,
                profilePic = myProfilePic,
                roundNum = roundNumber,
                otherPlayerId = otherPlayerId
            }
        }, resultCallback, errorCallback);
    }

    /// <summary>
    /// Same as playerWon for a lost round, without the profile picture.
    /// </summary>
    public void playerLost(string dataKey, int timeBonus, int livesBonus, int roundNumber, string otherPlayerId, System.Action<ExecuteCloudScriptResult> resultCallback, System.Action<PlayFabError> errorCallback)
    {
        Debug.Log("Player Lost Event");

        if (otherPlayerId == null)
        {
            otherPlayerId = string.Empty;
        }

        PlayFabClientAPI.ExecuteCloudScript(
        new ExecuteCloudScriptRequest()
        {
            FunctionName = "playerLostRound",
            FunctionParameter = new
            {
                room = dataKey,
                timeBonus = timeBonus,
                livesBonus = livesBonus,
                roundNum = roundNumber,
                otherPlayerId = otherPlayerId
            }
        }, resultCallback, errorCallback);
    }

    /// <summary>
    /// Sends both room keys to the deleteGame cloud script, replacing any null with an empty
    /// string.
    /// </summary>
    public void deleteGame(string DataKey1, string DataKey2, System.Action<ExecuteCloudScriptResult> resultCallback, System.Action<PlayFabError> errorCallback)
    {
        Debug.Log("Player Won Event");

        if(DataKey1 == null)
        {
            DataKey1 = string.Empty;
        }

        if(DataKey2 == null)
        {
            DataKey2 = string.Empty;
        }

        PlayFabClientAPI.ExecuteCloudScript(
        new ExecuteCloudScriptRequest()
        {
            FunctionName = "deleteGame",
            FunctionParameter = new
            {
                room = DataKey1,
                dataKey2 = DataKey2
            }
        }, resultCallback, errorCallback);
    }

    /// <summary>
    /// Sends the room and opponent ID unchanged to forfeitGame. declineGame below does the same for
    /// the declineGame script.
    /// </summary>
    public void forfeitGame(string roomId, string opponentPlayerId, System.Action<ExecuteCloudScriptResult> resultCallback, System.Action<PlayFabError> errorCallback)
    {
        Debug.Log("Player Won Event");

        PlayFabClientAPI.ExecuteCloudScript(
        new ExecuteCloudScriptRequest()
        {
            FunctionName = "forfeitGame",
            FunctionParameter = new
            {
                room = roomId,
                opponentId = opponentPlayerId
            }
        }, resultCallback, errorCallback);
    }

    public void declineGame(string roomId, string opponentPlayerId, System.Action<ExecuteCloudScriptResult> resultCallback, System.Action<PlayFabError> errorCallback)
    {
        Debug.Log("Player Won Event");

        PlayFabClientAPI.ExecuteCloudScript(
        new ExecuteCloudScriptRequest()
        {
            FunctionName = "declineGame",
            FunctionParameter = new
            {
                room = roomId,
                opponentId = opponentPlayerId
            }
        }, resultCallback, errorCallback);
    }

    /// <summary>
    /// Local timestamp taken when game details arrived; 0 until then.
    /// </summary>
    private int m_StartupTimestamp;

    public void SetupTimestamps()
    {
        m_StartupTimestamp = helper.GetCurrentTimestamp();
    }

    /// <summary>
    /// Estimates server time as the server timestamp from game details plus the local time elapsed
    /// since they arrived. Example: server 1000, local 5000 at arrival and local 5030 now give
    /// 1030. Without game details, it returns local time.
    /// </summary>
    public int GetEstimatedServerTimestamp()
    {
        if(m_GameDetailData == null)
        {
            return helper.GetCurrentTimestamp();
        }

        int currTimestamp = helper.GetCurrentTimestamp();
        int estimatedServerTimestamp = m_GameDetailData.timestamp + (currTimestamp - m_StartupTimestamp);

        return estimatedServerTimestamp;
    }

    //----------------------------------------------DEVICE ID STUFF----------------------------------------------------

    public void CheckDeviceID(System.Action<int> CheckDeviceIDCallback)
    {
        // GetDeviceIDResult compares the account's ID for this platform with globals.m_UniqueDUID.
        m_CheckDeviceIDCallback = CheckDeviceIDCallback;

        GetAccountInfoRequest request = new GetAccountInfoRequest();
        request.PlayFabId = PlayFabId;

        PlayFabClientAPI.GetAccountInfo(request, GetDeviceIDResult, OnGetDeviceIDError);
    }

    /// <summary>
    /// Checks only the ID type this platform logs in with, matching the choice in Login. A missing
    /// info block counts as a clash, the same as a different ID.
    /// </summary>
    private void GetDeviceIDResult(GetAccountInfoResult result)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            if(result.AccountInfo.AndroidDeviceInfo == null || result.AccountInfo.AndroidDeviceInfo.AndroidDeviceId != globals.m_UniqueDUID)
            {
                m_CheckDeviceIDCallback(DEVICE_ID_CHECK_RESULT_CLASH);
            }
            else
            {
                m_CheckDeviceIDCallback(DEVICE_ID_CHECK_RESULT_OK);
            }
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (result.AccountInfo.IosDeviceInfo == null || result.AccountInfo.IosDeviceInfo.IosDeviceId != globals.m_UniqueDUID)
            {
                m_CheckDeviceIDCallback(DEVICE_ID_CHECK_RESULT_CLASH);
            }
            else
            {
                m_CheckDeviceIDCallback(DEVICE_ID_CHECK_RESULT_OK);
            }
        }
        else
        {
            if (result.AccountInfo.CustomIdInfo == null || result.AccountInfo.CustomIdInfo.CustomId != globals.m_UniqueDUID)
            {
                m_CheckDeviceIDCallback(DEVICE_ID_CHECK_RESULT_CLASH);
            }
            else
            {
                m_CheckDeviceIDCallback(DEVICE_ID_CHECK_RESULT_OK);
            }
        }
    }

    private void OnGetDeviceIDError(PlayFabError error)
    {
        m_CheckDeviceIDCallback(DEVICE_ID_CHECK_RESULT_ERROR);
    }

    /// <summary>
    /// Re-attaches the current device to the logged-in account in three steps. It unlinks one
    /// existing device or custom ID, links globals.m_UniqueDUID with ForceLink, then logs in with
    /// it. The callback gets true only after that login succeeds.
    /// </summary>
    public void RelinkAccount(System.Action<bool> RelinkAccountCallback)
    {
        m_RelinkAccountCallback = RelinkAccountCallback;

        GetAccountInfoRequest request = new GetAccountInfoRequest();
        request.PlayFabId = PlayFabId;

        PlayFabClientAPI.GetAccountInfo(request, GetDeviceInfoResult, OnGetDeviceInfoError);
    }

    public void OnGetDeviceInfoError(PlayFabError error)
    {
        m_RelinkAccountCallback(false);
    }

    /// <summary>
    /// Unlinks only the first ID found, checking custom, then Android, then iOS. With none found,
    /// it links straight away.
    /// </summary>
    public void GetDeviceInfoResult(GetAccountInfoResult result)
    {
        if (result.AccountInfo.CustomIdInfo != null)
        {
            UnlinkCustomID(result.AccountInfo.CustomIdInfo.CustomId);
        }
        else if (result.AccountInfo.AndroidDeviceInfo != null)
        {
            UnlinkAndroidID(result.AccountInfo.AndroidDeviceInfo.AndroidDeviceId);
        }
        else
        {
            if(result.AccountInfo.IosDeviceInfo != null)
            {
                UnlinkIosID(result.AccountInfo.IosDeviceInfo.IosDeviceId);
            }
            else
            {
                LinkDeviceID();
            }
        }
    }

    /// <summary>
    /// Each unlink method removes one ID and continues in LinkDeviceID through its callback.
    /// </summary>
    public void UnlinkAndroidID(string ID)
    {
        UnlinkAndroidDeviceIDRequest request = new UnlinkAndroidDeviceIDRequest();
        request.AndroidDeviceId = ID;

        PlayFabClientAPI.UnlinkAndroidDeviceID(request, UnlinkAndroidDeviceIDCallback, OnUnlinkDeviceIDError);
    }

    public void UnlinkCustomID(string ID)
    {
        UnlinkCustomIDRequest request = new UnlinkCustomIDRequest();
        request.CustomId = ID;

        PlayFabClientAPI.UnlinkCustomID(request, UnlinkCustomIDCallback, OnUnlinkDeviceIDError);
    }

    public void UnlinkIosID(string ID)
    {
        UnlinkIOSDeviceIDRequest request = new UnlinkIOSDeviceIDRequest();
        request.DeviceId = ID;

        PlayFabClientAPI.UnlinkIOSDeviceID(request, UnlinkIosDeviceIDCallback, OnUnlinkDeviceIDError);
    }

    public void UnlinkAndroidDeviceIDCallback(UnlinkAndroidDeviceIDResult result)
    {
        LinkDeviceID();
    }

    public void UnlinkCustomIDCallback(UnlinkCustomIDResult result)
    {
        LinkDeviceID();
    }

    public void UnlinkIosDeviceIDCallback(UnlinkIOSDeviceIDResult result)
    {
        LinkDeviceID();
    }

    /// <summary>
    /// An unlink error still goes on to linking, so relinking proceeds even if the old ID stays
    /// attached.
    /// </summary>
    public void OnUnlinkDeviceIDError(PlayFabError error)
    {
        LinkDeviceID();
    }

    /// <summary>
    /// ForceLink true takes the ID over from any other account it is linked to. The request type
    /// follows the platform, as in Login.
    /// </summary>
    public void LinkDeviceID()
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            LinkAndroidDeviceIDRequest linkRequest = new LinkAndroidDeviceIDRequest();
            linkRequest.ForceLink = true;
            linkRequest.AndroidDeviceId = globals.m_UniqueDUID;
            PlayFabClientAPI.LinkAndroidDeviceID(linkRequest, UpdateAndroidLinkResult, UpdateLinkFail);
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            LinkIOSDeviceIDRequest linkRequest = new LinkIOSDeviceIDRequest();
            linkRequest.ForceLink = true;
            linkRequest.DeviceId = globals.m_UniqueDUID;
            PlayFabClientAPI.LinkIOSDeviceID(linkRequest, UpdateIosLinkResult, UpdateLinkFail);
        }
        else
        {
            LinkCustomIDRequest linkRequest = new LinkCustomIDRequest();
            linkRequest.ForceLink = true;
            linkRequest.CustomId = globals.m_UniqueDUID;
            PlayFabClientAPI.LinkCustomID(linkRequest, UpdateCustomLinkResult, UpdateLinkFail);
        }
    }

    /// <summary>
    /// Logs in again with the ID just linked, under the title ID in PlayFabSettings.
    /// RelinkOnLoginSuccess does not update PlayFabId.
    /// </summary>
    public void UpdateAndroidLinkResult(LinkAndroidDeviceIDResult result)
    {
        PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest() { AndroidDeviceId = globals.m_UniqueDUID, TitleId = PlayFabSettings.TitleId, CreateAccount = true },
                                                    RelinkOnLoginSuccess, UpdateLinkFail, null, null);
    }

    public void UpdateIosLinkResult(LinkIOSDeviceIDResult result)
    {
        PlayFabClientAPI.LoginWithIOSDeviceID(new LoginWithIOSDeviceIDRequest() { DeviceId = globals.m_UniqueDUID, TitleId = PlayFabSettings.TitleId, CreateAccount = true },
                                                            RelinkOnLoginSuccess, UpdateLinkFail, null, null);
    }

    public void UpdateCustomLinkResult(LinkCustomIDResult result)
    {
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest() { CustomId = globals.m_UniqueDUID, TitleId = PlayFabSettings.TitleId, CreateAccount = true },
                                                    RelinkOnLoginSuccess, UpdateLinkFail, null, null);
    }

    public void RelinkOnLoginSuccess(LoginResult result)
    {
        m_RelinkAccountCallback(true);
    }

    /// <summary>
    /// Shared failure handler for the link and relogin steps.
    /// </summary>
    public void UpdateLinkFail(PlayFabError error)
    {
        m_RelinkAccountCallback(false);
    }

    /// <summary>
    /// Validates an App Store receipt in currency RM. The price comes from storeItems: the last
    /// entry matching itemId wins, and with no match PurchasePrice keeps its default. The callback
    /// gets 0 on success and 1 on failure.
    /// </summary>
    public void processIOSReceipt(string itemId, string receiptData, System.Action<int> ValidateIOSReceiptCallback)
    {
        Debug.Log("ItemID = " + itemId);
        Debug.Log(receiptData);
        ValidateIOSReceiptRequest rq = new ValidateIOSReceiptRequest();
        rq.CurrencyCode = "RM";
        rq.ReceiptData = receiptData;

        for (int i = 0; i < storeItems.Count; i++)
        {
            Debug.Log("itemId - " + storeItems[i].itemId);
            if (storeItems[i].itemId == itemId)
            {
                Debug.Log("itemId found");
                // storeItems holds uint costs and this request takes an int. The Google request
                // below takes the uint as is.
                rq.PurchasePrice = (int)storeItems[i].cost;
                Debug.Log("rq.PurchasePrice = " + rq.PurchasePrice);
            }

        }

        PlayFabClientAPI.ValidateIOSReceipt(rq, (ValidateIOSReceiptResult res) =>
        {
            ValidateIOSReceiptCallback(0);
        }, (PlayFabError error) =>
        {
            Debug.Log("ValidateGooglePlayPurchase Error - " + error.ToString());
            ValidateIOSReceiptCallback(1);
        });
    }

    /// <summary>
    /// Same price lookup as processIOSReceipt, for a Google Play receipt with its signature; 0 on
    /// success, 1 on failure.
    /// </summary>
    public void processGoogleReceipt(string itemId, string ReceiptJson, string signature, System.Action<int> ValidateAndroidReceiptCallback)
    {
        Debug.Log("ItemID = " + itemId);
        Debug.Log(ReceiptJson);
        Debug.Log(signature);

        ValidateGooglePlayPurchaseRequest rq = new ValidateGooglePlayPurchaseRequest();
        rq.CurrencyCode = "RM";
        rq.ReceiptJson = ReceiptJson;
        rq.Signature = signature;

        Debug.Log("HERE");
        Debug.Log("storeItems" + storeItems.Count.ToString());
        for (int i = 0; i < storeItems.Count; i++)
        {
            Debug.Log("itemId - " + storeItems[i].itemId);
            if (storeItems[i].itemId == itemId)
            {
                Debug.Log("itemId found");
                rq.PurchasePrice = storeItems[i].cost;
                Debug.Log("rq.PurchasePrice = " + rq.PurchasePrice);
            }

        }
        Debug.Log("rq.CurrencyCode = " + rq.CurrencyCode);
        Debug.Log("rq.ReceiptJson = " + rq.ReceiptJson);
        Debug.Log("rq.Signature = " + rq.Signature);
        Debug.Log("rq = " + rq.ToString());
        PlayFabClientAPI.ValidateGooglePlayPurchase(rq, (ValidateGooglePlayPurchaseResult res) =>
        {
            Debug.Log("ValidateGooglePlayPurchase Success");
            ValidateAndroidReceiptCallback(0);
        }, (PlayFabError error) =>
        {
            Debug.Log("ValidateGooglePlayPurchase Error - " + error.ToString());
            ValidateAndroidReceiptCallback(1);
        });
    }

    /// <summary>
    /// Same price lookup for an Amazon receipt, identified by receipt ID and user ID.
    /// </summary>
    public void processAmazonReceipt(string itemId, string ReceiptId, string UserId, System.Action<int> ValidateAmazonReceiptCallback)
    {
        Debug.Log("Process Amazon Receipt");
        ValidateAmazonReceiptRequest rq = new ValidateAmazonReceiptRequest();
        rq.CurrencyCode = "RM";
        rq.ReceiptId = ReceiptId;
        rq.UserId = UserId;

        for (int i = 0; i < storeItems.Count; i++)
        {
            if (storeItems[i].itemId == itemId)
            {
                rq.PurchasePrice = (int)storeItems[i].cost;
            }
        }

        PlayFabClientAPI.ValidateAmazonIAPReceipt(rq, (ValidateAmazonReceiptResult res) => {
            Debug.Log("Process Amazon Receipt Success");
            ValidateAmazonReceiptCallback(0);

        }, (PlayFabError error) =>
        {
            Debug.Log("Process Amazon Receipt Error");
            ValidateAmazonReceiptCallback(1);
        });
    }

    /// <summary>
    /// Runs the convertVirtualCurrency cloud script and passes the currency field of its result to
    /// resultCallback. Errors go to errorCallback with the PlayFabError.
    /// </summary>
    public void convertVirtualCurrency(System.Action<int> resultCallback, System.Action<PlayFabError> errorCallback)
    {
        Debug.Log("convertVirtualCurrency");
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest()
        {
            FunctionName = "convertVirtualCurrency"
        }
        , (ExecuteCloudScriptResult result) =>
        {
            // Same JSON round trip as in GetGameDetails, here into CurrencyConvertResult.
            string rawJson = JsonWrapper.SerializeObject(result.FunctionResult);

            CurrencyConvertResult parsedResult = JsonWrapper.DeserializeObject<CurrencyConvertResult>(rawJson);

            resultCallback(parsedResult.currency);
        }, (PlayFabError error) =>
        {
            Debug.Log("got game details: ");
            Debug.Log(error.ErrorDetails);

            errorCallback(error);
        }
        );
    }
}
