/*
 * Connects the game to the Tapjoy SDK through a single object that survives scene loads. Connect
 * subscribes to SDK events once and starts the connection; a successful connection creates the
 * video and offerwall placements and requests their content. The show methods store one completion
 * callback, which the dismiss, video-complete, video-error and request-failure handlers run once
 * and then clear. Closing content re-requests offerwall content and queries the currency balance.
 * A positive balance is spent in full and credited to the player when the spend succeeds, while a
 * zero balance starts a short polling loop.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Timers;
using TapjoyUnity;

public class tapjoyScript : MonoBehaviour
{
	/// <summary>
	/// Holds one pending completion callback; a later show call replaces any earlier callback that
	/// has not yet run.
	/// </summary>
	private Action m_finishedCallback;
	static tapjoyScript instance;
	/// <summary>
	/// Creates a new GameObject with this component on first access, so callers never need one
	/// placed in a scene.
	/// </summary>
	public static tapjoyScript Instance
	{
        get 
		{ 
			if(instance == null)
			{
				GameObject go = new GameObject();
				instance = go.AddComponent<tapjoyScript>();
			}
			return instance; 
		}
	}
	
	void Awake() 
	{
		// Keeps the object, along with its subscribed SDK handlers and pending callback, alive
		// across scene loads.
		DontDestroyOnLoad(this);
	}

	// TJPlacement will be a reference to a placement
	
	//offerwall
	TJPlacement tjWall;
	
	/// <summary>
	/// Set while a spend request is outstanding, so later balance responses do not start a second
	/// spend of the same points.
	/// </summary>
	private bool bSpendingTapPoints = false;
	/// <summary>
	/// The amount asked for in the pending spend; it is credited to the player when the spend
	/// succeeds.
	/// </summary>
	private int iTapPointsToAward = 0;
	/// <summary>
	/// True while the CheckCurrency coroutine is polling, which stops a second poll from starting.
	/// </summary>
	private bool bCheckCurrency = false;
	private int iNumCurrencyChecks = 0;
	private System.Timers.Timer currencyCheckTimer = null;
	
	//vid
	TJPlacement tjVid;
	private bool initialised = false;

    private string offerwallName = "Offerwall";
    private string videoName = "Video";
	
	public void Connect()
	{
        // Repeat calls return here, so the handlers below are added once and each SDK event
        // reaches them only once.
        if (initialised == true)
            return;

        string personalisedAds = "0";
        if (CoreFramework.GlobalDirector.Service<FrameworkOverlay.LegalService>().PersonalisedAdsEnabled == true)
            personalisedAds = "1";

        initialised = true;

	    bSpendingTapPoints = false;
		bCheckCurrency = false;
		iNumCurrencyChecks = 0;
		currencyCheckTimer = null;
		
		//add callbacks
		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
		Tapjoy.OnConnectFailure += HandleConnectFailure;
		
		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
		
		Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
		
		// You can set these callbacks on a TJPlacement
		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
		TJPlacement.OnContentReady += HandlePlacementContentReady;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
		// Callbacks for video placements
		TJPlacement.OnVideoStart += HandleVideoStart;
		TJPlacement.OnVideoError += HandleVideoError;
		TJPlacement.OnVideoComplete += HandleVideoComplete;
		
		Tapjoy.Connect();
	}
    /// <summary>
    /// Placements are created even when not connected, but content is requested only while
    /// connected.
    /// </summary>
    public void initalisePlacements()
    {
        tjVid = TJPlacement.CreatePlacement(videoName);
        if (Tapjoy.IsConnected == true)
            tjVid.RequestContent();
        
        tjWall = TJPlacement.CreatePlacement(offerwallName);
        if (Tapjoy.IsConnected == true)
            tjWall.RequestContent();
    }
	
    // Callback for when TJPlacement successfully returns content
    public void HandlePlacementRequestSuccess(TJPlacement placement)
    {
        // isContentAvailable() returns true if there is content available, false otherwise
        if (placement.IsContentAvailable()) {
            Debug.Log("C#: Content available for " + placement.GetName());
        }
        else
        {
            Debug.Log("C#: No content available for " + placement.GetName());
        }
    }

    // Callback for when TJPlacement content is ready to be shown
    public void HandlePlacementContentReady(TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementContentReady");
        if (placement.IsContentAvailable())
        {
        }
        else
        {
            Debug.Log("C#: no content");
        }
    }

    // Callback for when TJPlacement failed to return content
    public void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
        Debug.Log("C#: HandlePlacementRequestFailure");
        Debug.Log("C#: Request for " + placement.GetName() + " has failed because: " + error);

        // A failed request for either placement ends the pending show, so the caller is not left
        // waiting.
        CallFinishedCallback();
    }
	
	public bool HasOfferwall()
	{
		if (tjWall == null)
			return false;

		if(tjWall.IsContentReady())
		{
			return true;
		}
		return false;
	}
	
    public void ShowOfferwall(Action finishedCallback)
    {
        // When not connected, the callback runs at once and is never stored, so no SDK event is
        // needed to finish.
        if (Tapjoy.IsConnected == true)
        {
            m_finishedCallback = finishedCallback;
            //show offerwall
            tjWall.ShowContent();
        }
        else
        {
            finishedCallback();
        }
    }
	
    public bool HasVideo()
    {
        if (tjVid == null)
            return false;

        if(tjVid.IsContentReady())
        {
            return true;
        }
        return false;
    }
    public void ShowVideo(Action finishedCallback)
    {
        m_finishedCallback = finishedCallback;
        // call showContent to show the placement content
        tjVid.ShowContent();
        
    }
	
	public void HandleConnectSuccess()
	{
		Debug.Log("C#: Handle Connect Success");
        initalisePlacements();
	}
	
	public void HandleConnectFailure()
	{
		Debug.Log("C#: Handle Connect Failure");
	}

	public void CheckBalance()
	{
		Tapjoy.GetCurrencyBalance();
	}

	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);
		
		// While a spend is pending, balance responses are ignored. A positive balance is spent in
		// full and stops any polling, and a zero balance starts polling unless it is already
		// running; a negative balance changes nothing.
		if(!bSpendingTapPoints)
		{
			if(balance > 0)
			{
				bSpendingTapPoints = true;
				iTapPointsToAward = balance;
				if(bCheckCurrency)
				{
					bCheckCurrency = false;
					StopCoroutine ("CheckCurrency");
				}
				Tapjoy.SpendCurrency(iTapPointsToAward);
			}
			else if (balance == 0 && !bCheckCurrency)
			{
				bCheckCurrency = true;
				iNumCurrencyChecks = 4;
				StartCoroutine ("CheckCurrency");
			}
		}
	}
	
	/// <summary>
	/// Polls the balance every five seconds. With the count set to 4, it drops to 3, 2 and 1 and
	/// requests the balance at 5, 10 and 15 seconds, then reaches 0 at 20 seconds and stops itself.
	/// Each response returns through HandleGetCurrencyBalanceResponse, which ends the poll early on
	/// a positive balance.
	/// </summary>
	private IEnumerator CheckCurrency()
	{
		while(true)
		{
			yield return new WaitForSeconds(5f);
			iNumCurrencyChecks -= 1;
			if(iNumCurrencyChecks <= 0)
			{
				StopCoroutine ("CheckCurrency");
				bCheckCurrency = false;
			}
			else
			{
				Tapjoy.GetCurrencyBalance();
			}
		}
	}
	
	public void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
	}
	
	public void HandleSpendCurrencyResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);
        // Credits the amount that was requested, not the balance the SDK reports back.
        saveDataManager.Instance.PlayerData.AddCredits(iTapPointsToAward);
		bSpendingTapPoints = false;
        CoreFramework.GlobalDirector.Service<FrameworkOverlay.MetricsService>().LogSourceCreditsEvent(iTapPointsToAward, FrameworkOverlay.MetricsIdentifiers.k_typeReward, FrameworkOverlay.MetricsIdentifiers.k_video);
		iTapPointsToAward = 0;
	}
	
	public void HandleSpendCurrencyResponseFailure(string error)
	{
		Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
		// Only the flag is cleared; iTapPointsToAward keeps its value until the next positive
		// balance overwrites it.
		bSpendingTapPoints = false;
	}

	
	// Callback for when TJPlacement content dismisses
    public void HandlePlacementContentDismiss(TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementContentDismiss");
		// After any placement closes, offerwall content is requested again and the balance is
		// checked, to pick up currency earned while it was open.
		tjWall.RequestContent();
		CheckBalance();
        CallFinishedCallback();
    }
	
	// Callback for when a video placement starts playing its video content to the user
    public void HandleVideoStart(TJPlacement placement)
    {
        Debug.Log("C#: HandleVideoStarted");
    }

    public void HandleVideoError(TJPlacement placement, string errorMessage)
    {
        Debug.Log("C#: HandleVideoError, status: " + errorMessage);
        CallFinishedCallback();
    }

    // Callback for when a video placement completes
    public void HandleVideoComplete(TJPlacement placement)
    {
        Debug.Log("C#: HandleVideoComplete for placement " + placement.GetName());
        // Request new content
        tjVid.RequestContent();

        CallFinishedCallback();
    }

    /// <summary>
    /// Runs the stored callback at most once. Clearing it afterwards means later events that also
    /// call this, such as a dismiss after a video completes, do nothing.
    /// </summary>
    public void CallFinishedCallback()
    {
        if (m_finishedCallback != null)
        {
            m_finishedCallback();

            //clear the current callback
            m_finishedCallback = null;
        }
    }
}
