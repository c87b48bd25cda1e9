/*
 * Wraps Facebook login behind a lazily created facebookManager that survives scene loads and
 * forwards each call to a FacebookPlatformBase, here FacebookPlatformGamesRoom, which drives the
 * SDK's FB calls. Login reports through an int callback carrying a FACEBOOK_LOGIN_RESULT constant.
 * The platform caches the Facebook ID, token and user name in PlayerPrefs so Init can restore them
 * on a later launch, and a login requested before FB.Init completes is queued and replayed
 * afterwards.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using Facebook;

public class facebookManager : MonoBehaviour
{
	public const int FACEBOOK_LOGIN_RESULT_SUCCESS = 0;
	public const int FACEBOOK_LOGIN_RESULT_ERROR = 1;
	public const int FACEBOOK_LOGIN_RESULT_CANCELLED = 2;

    static private facebookManager instance;
    /// <summary>
    /// AddComponent runs Awake, which keeps the object across scene loads, before Init creates the
    /// platform wrapper.
    /// </summary>
    static public facebookManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject();
                instance = go.AddComponent<facebookManager>();
                instance.Init();
            }
            return instance;
        }
    }

	FacebookPlatformBase m_FacebookSDK = null;
	public void Init()
	{
		if(m_FacebookSDK== null)
		{
			m_FacebookSDK = new FacebookPlatformGamesRoom();
			m_FacebookSDK.Init();
        }
	}

	public bool Supported()
	{
		if(m_FacebookSDK!=null)
			return true;
		return false;
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void Awake() 
	{
		DontDestroyOnLoad(this);
	}

    /// <summary>
    /// Login and most forwarders below dereference m_FacebookSDK without a null check, relying on
    /// Init, which the Instance getter runs.
    /// </summary>
    public void Login(System.Action<int> LoginCallback, bool forceLogin = false)
    {
        m_FacebookSDK.Login(LoginCallback,forceLogin);
        
    }

	public void Logout()
	{
		m_FacebookSDK.Logout();
	}

	public string GetFacebookID()
    {
		return m_FacebookSDK.GetFacebookID();
    }

	public string GetToken()
	{
		return m_FacebookSDK.GetToken();
	}

	public string GetUsername()
	{
		if (m_FacebookSDK == null)
			return string.Empty;
		return m_FacebookSDK.GetUsername();
	}

	public void InviteFriends()
	{
		m_FacebookSDK.InviteFriends();
	}

    public bool Connected()
    {
		return m_FacebookSDK.Connected();
    }

	public void DeleteAccount()
	{
		if (m_FacebookSDK != null)
			m_FacebookSDK.DeleteAccount();
	}
}

public class FacebookPlatformBase
{
	protected System.Action<int> m_LoginCallback;
	protected string m_Username = string.Empty;
	
	protected string m_FacebookID;
	protected string m_AccessToken;
	protected bool connected;

	public virtual void Init()
	{
	}

	/// <summary>
	/// Both values go to PlayerPrefs without a Save call; Init reads them back on a later launch.
	/// </summary>
	protected void StoreFacebookID(string id, string token)
	{
		m_FacebookID = id;
		m_AccessToken = token;

		PlayerPrefs.SetString("FacebookID", m_FacebookID);
		PlayerPrefs.SetString("FacebookToken", m_AccessToken);
	}

	public virtual void Login(System.Action<int> LoginCallback, bool forceLogin = false)
	{

	}

	public virtual void Logout()
	{
	}

	public string GetFacebookID()
	{
		return m_FacebookID;
	}

	public string GetToken()
	{
		return m_AccessToken;
	}

	public string GetUsername()
	{
		return m_Username;
	}

	public virtual void InviteFriends()
	{
	}

	public bool Connected()
	{
		return connected;
	}

	public void DeleteAccount()
	{
		PlayerPrefs.DeleteKey("FacebookID");
		PlayerPrefs.DeleteKey("FacebookToken");
        // The name key is built from the current ID, so it is deleted before the ID is cleared
        // below.
        PlayerPrefs.DeleteKey(m_FacebookID + "_UserName");
        m_Username = string.Empty;

		m_FacebookID = string.Empty;
		m_AccessToken = string.Empty;

	}
}

public class FacebookPlatformGamesRoom : FacebookPlatformBase
{
	bool initialised = false;
	bool loginOnInit = false;
	bool forceLoginOnInit = false;

	public override void Init()
	{
		Debug.Log("Facebook Init");

		// The user name is stored per Facebook ID, so it is restored only when a saved ID exists.
		if (PlayerPrefs.HasKey("FacebookID"))
		{
			m_FacebookID = PlayerPrefs.GetString("FacebookID");
            if (PlayerPrefs.HasKey(m_FacebookID + "_UserName"))
            {
                m_Username = PlayerPrefs.GetString(m_FacebookID + "_UserName");
            }
        }

		if (PlayerPrefs.HasKey("FacebookToken"))
		{
			m_AccessToken = PlayerPrefs.GetString("FacebookToken");
		}
		Debug.Log("Facebook Start Init");
		FB.Init(onInitComplete);
    }

	/// <summary>
	/// Passed to FB.Init; replays a login that arrived before initialisation, with its saved
	/// callback and force flag.
	/// </summary>
	public void onInitComplete()
	{ 
		initialised = true;
        Debug.Log("Init Complete");
		if (loginOnInit)
		{
            Debug.Log("loginOnInit");
            loginOnInit = false;
			Login(m_LoginCallback, forceLoginOnInit);
		}
	}

	public override void Login(System.Action<int> LoginCallback, bool forceLogin=false)
	{
		Debug.Log("Attempting to log in");
		m_LoginCallback = LoginCallback;
		// Before initialisation the request is only recorded; a second call in that window
		// overwrites the saved callback and force flag.
		if (!initialised)
		{
			loginOnInit = true;
			forceLoginOnInit = forceLogin;
			return;
        }
        FB.LogInWithReadPermissions(null, result =>
        {
            if (result.Cancelled) { m_LoginCallback(facebookManager.FACEBOOK_LOGIN_RESULT_CANCELLED); return; }
            StoreFacebookID(result.AccessToken.UserId, result.AccessToken.TokenString);
            connected = true;
            // The name is read back from "<FacebookID>_UserName" in Init.
            FB.API("me?fields=name", HttpMethod.GET, me =>
            {
                // The name is kept only when the Graph request has no error and returns one; the
                // callback reports success either way.
                if (string.IsNullOrEmpty(me.Error) && me.ResultDictionary.ContainsKey("name"))
                {
                    m_Username = me.ResultDictionary["name"].ToString();
                    PlayerPrefs.SetString(m_FacebookID + "_UserName", m_Username);
                }
                m_LoginCallback(facebookManager.FACEBOOK_LOGIN_RESULT_SUCCESS);
            });
        });
	}

	/// <summary>
	/// Only the connected flag changes; the cached ID, token and name stay until DeleteAccount.
	/// </summary>
	public override void Logout()
	{
		FB.LogOut();
		connected = false;
	}
}
