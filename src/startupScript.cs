/*
 * Runs the start-up login as a queue of step codes, where each step shows a loading text and
 * starts one async request whose callback moves the queue on. Start waits for the global
 * framework, sets up orientation, randomness and the game's managers, then waits for a connection.
 * OnConnected builds the queue: offline it holds only COMPLETE, and online it adds the relink,
 * download, store, purchase, upload, details, credit and match-data steps as the saved keys call
 * for. NextLoginState drops the finished head and runs the new head. A failed step stays at the
 * head so that a retry runs it again, and COMPLETE loads the next scene.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using FrameworkOverlay;
using CoreFramework;
using static UnityEngine.Purchasing.IAPButton;

public class startupScript : MonoBehaviour
{
    /// <summary>
    /// These are step codes held in m_LoginStates; the numbers only identify steps, and the run
    /// order comes from OnConnected.
    /// </summary>
    const int LOGINSTATE_NONE = -1;
    const int LOGINSTATE_LOGGING_IN = 0;
    const int LOGINSTATE_GET_ACCOUNT = 1;
    const int LOGINSTATE_GET_FRIENDS = 2;
    const int LOGINSTATE_UPLOAD_SAVEDATA = 3;
    const int LOGINSTATE_CREDIT_CHECK = 4;
    const int LOGINSTATE_MULTIPLAYER_DATA = 5;
    const int LOGINSTATE_GET_GAME_DATA = 6;
    const int LOGINSTATE_COMPLETE = 7;
    const int LOGINSTATE_RELINK_DEVICE_ID = 8;
    const int LOGINSTATE_CHECK_DEVICE_ID = 9;
    const int LOGINSTATE_GET_GAME_DETAILS = 10;
    const int LOGINSTATE_GET_IAP_STORE = 11;
    const int LOGINSTATE_GET_PURCHASES = 12;

    int m_iLoginState = LOGINSTATE_NONE;

    public string playfabGameId;
    public string m_VersionNumber;
    [SerializeField]
    FrameworkOverlay.StartupLocalDirector m_startupLocalDirector;

    /// <summary>
    /// Steps still to run, head first; the head is the step in progress until its callback calls
    /// NextLoginState.
    /// </summary>
    List<int> m_LoginStates;

    // Use this for initialization
    void Start()
    {
        CoreFramework.GlobalDirector.CallWhenReady(() =>
        {
            // Portrait and upside-down portrait are allowed and both landscape sides are barred,
            // so AutoRotation turns only between the two portrait sides.
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
            Screen.orientation = ScreenOrientation.AutoRotation;

            // Make sure we're always random each play
            UnityEngine.Random.InitState((int)DateTime.Now.Ticks);

            saveDataManager.Instance.SetGameActive(false);

            Input.multiTouchEnabled = false;

            IAPButtonStoreManager.Instance.HasProductInCatalog(string.Empty);


            globals.GenerateUniqueDeviceID();

            globals.initalise();

            globals.SetVersionNumber(m_VersionNumber);

            socialManager.Instance.Init();

            // Remove ads on load if purchased
            if (saveDataManager.Instance.PlayerData.HasPurchased())
            {
                GlobalDirector.Service<AdService>().DisableAds();
            }

            tapjoyScript.Instance.Connect();
            Inventory.Instance.Init();

            saveDataManager.Instance.Init();
            saveDataManager.Instance.SetupTimeDataLocal();
            AnalyticsManager.Instance.CreateUnityService();


            // The queue does not exist yet, so this step is started directly rather than through
            // NextLoginState.
            SetLoginState(LOGINSTATE_LOGGING_IN);
        });
    }

    void Awake()
    {

        // Logs the values in effect before this method sets vsync to every refresh and the target
        // to 60 frames a second.
        Debug.Log("VSYNC = " + QualitySettings.vSyncCount.ToString());
        Debug.Log("Target FPS = " + Application.targetFrameRate.ToString());
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 60;
    }

    void Update()
    {
    }

    void SetLoginState(int loginState)
    {
        Debug.Log("Set Login State = " + loginState.ToString());
        m_iLoginState = loginState;
        // Cases other than GET_PURCHASES with nothing pending and COMPLETE wait on a callback, and
        // the queue moves on only from that callback.
        switch (loginState)
        {
            case LOGINSTATE_LOGGING_IN:
                {
                    popupManager.Instance.PopupLoading_SetText("CONNECTING");
                    m_startupLocalDirector.CallWhenConnected(() =>
                    {
                        OnConnected();
                    });
                }
                break;
            case LOGINSTATE_CREDIT_CHECK:
                {
                    popupManager.Instance.PopupLoading_SetText("VALIDATING DATA");
                    saveDataManager.Instance.CheckCredits(creditCheckResult);
                }
                break;
            case LOGINSTATE_MULTIPLAYER_DATA:
                {
                    popupManager.Instance.PopupLoading_SetText("GETTING MATCH DATA");
                    playfabManager.Instance.GetMultiplayerData(mpDataResult, false);
                }
                break;
            case LOGINSTATE_GET_GAME_DETAILS:
                {
                    popupManager.Instance.PopupLoading_SetText("GETTING GAME DETAILS");
                    playfabManager.Instance.GetGameDetails(gameDetailsResult);
                }
                break;

            case LOGINSTATE_GET_IAP_STORE:
                {
                    popupManager.Instance.PopupLoading_SetText("GETTING GAME STORE");
                    // The store request shares gameDetailsResult, so a failure here gives the same
                    // retry or offline choice as the details step.
                    playfabManager.Instance.GetGameStore(gameDetailsResult);
                }
                break;

            case LOGINSTATE_GET_PURCHASES:
                {
                    if (IAPButtonStoreManager.Instance.HasPendingPurchases())
                    {
                        popupManager.Instance.PopupLoading_SetText("PROCESSING PURCHASES");
                        IAPButtonStoreManager.Instance.ProcessPendingPurchases(processPurchasesResult);
                    }
                    else
                    {
                        // With nothing pending the step ends at once, and the next step runs
                        // within this same call.
                        NextLoginState();
                    }
                }
                break;

            case LOGINSTATE_COMPLETE:
                {
                    // Only the main-menu branch marks the game active here; a new day goes to the
                    // daily reward scene instead.
                    if (saveDataManager.Instance.IsNewDay())
                    {
                        SceneManager.LoadScene("Menu_DailyReward");
                    }
                    else
                    {
                        SceneManager.LoadScene("Menu_Main_Layout");
                        saveDataManager.Instance.SetGameActive(true);
                    }
                }
                break;
            case LOGINSTATE_GET_ACCOUNT:
                {
                    popupManager.Instance.PopupLoading_SetText("GETTING ACCOUNT INFO");
                    playfabManager.Instance.GetPlayerAccount(accountInfoRecieved);
                }
                break;
            case LOGINSTATE_UPLOAD_SAVEDATA:
                {
                    popupManager.Instance.PopupLoading_SetText("UPLOADING GAME DATA");
                    saveDataManager.Instance.UploadAllGameData(uploadSaveDataCallback);
                }
                break;
            case LOGINSTATE_GET_GAME_DATA:
                {
                    popupManager.Instance.PopupLoading_SetText("GETTING GAME DATA");
                    saveDataManager.Instance.GetGameData(gameDataRecieved);
                }
                break;
            case LOGINSTATE_RELINK_DEVICE_ID:
                {
                    popupManager.Instance.PopupLoading_SetText("RELINKING ACCOUNT");
                    playfabManager.Instance.RelinkAccount(relinkAccountCallback);
                }
                break;
            case LOGINSTATE_GET_FRIENDS:
                {
                    popupManager.Instance.PopupLoading_SetText("GETTING FRIENDS");
                    playfabManager.Instance.GetFriends(friendsRecieved);
                }
                break;
            case LOGINSTATE_CHECK_DEVICE_ID:
                {
                    popupManager.Instance.PopupLoading_SetText("CHECKING ID");
                    playfabManager.Instance.CheckDeviceID(checkDeviceIDResult);
                }
                break;
        }
    }

    void checkDeviceIDResult(int result)
    {
        if (result == playfabManager.DEVICE_ID_CHECK_RESULT_OK)
        {
            NextLoginState();
        }
        else if (result == playfabManager.DEVICE_ID_CHECK_RESULT_ERROR)
        {
            ShowNoConnectionDialog();
        }
        else
        {
            // Any result other than OK or ERROR shows the device clash popup and leaves the queue
            // where it is.
            popupManager.Instance.PopupDeviceClash();
        }
    }

    void relinkAccountCallback(bool success)
    {
        // On failure the player is asked to retry or go on offline; the key stays so the next
        // launch retries the relink.
        if (success)
        {
            // Deleting the key stops OnConnected from queuing the relink step on later launches.
            PlayerPrefs.DeleteKey("relink_account");
            NextLoginState();
        }
        else
        {
            ShowNoConnectionDialog();
        }
    }

    void friendsRecieved(bool success)
    {
        // The step moves on whether or not the friend request worked.
        NextLoginState();
    }

    void gameDataRecieved(bool success)
    {
        if (!success)
        {
            // Passing true offers only a retry, never offline play, when the save download fails.
            ShowNoConnectionDialog(true);
        }
        else
        {
            NextLoginState();
        }
    }

    void uploadSaveDataCallback(bool success)
    {
        if (success)
        {
            saveDataManager.Instance.MarkDataUploaded();
        }
        else
        {
            // A failed upload takes the credit check out of the queue, but login still goes on.
            // Remove drops only the first matching entry and does nothing if the entry is absent.
            m_LoginStates.Remove(LOGINSTATE_CREDIT_CHECK);
        }
        NextLoginState();
    }

    void accountInfoRecieved(bool success)
    {
        if (!success)
        {
            ShowNoConnectionDialog(true);
        }
        else
        {
            NextLoginState();
        }
    }

    public void creditCheckResult(bool success)
    {
        // The result is ignored, and the credit step moves on either way.
        NextLoginState();
    }

    public void mpDataResult(bool success)
    {
        if (!success)
        {
            ShowNoConnectionDialog();
        }
        else
        {
            NextLoginState();
        }
    }

    public void gameDetailsResult(bool success)
    {
        if (!success)
        {
            ShowNoConnectionDialog();
        }
        else
        {
            NextLoginState();
        }
    }

    public void processPurchasesResult()
    {
        NextLoginState();
    }

    public void NextLoginState(bool removeFirst = true)
    {
        if (removeFirst)
        {
            // Removes the step that just finished. Callers pass false to run the current head
            // again or, as OnConnected does, to start the first entry. The list must not be empty
            // after this, and COMPLETE sits last and loads a scene instead of calling back.
            m_LoginStates.RemoveAt(0);
        }
        SetLoginState(m_LoginStates[0]);
    }

    public void OnConnected()
    {
        // Example: online with no relink key, data already synced and nothing pending, the queue
        // is IAP_STORE, PURCHASES, GAME_DETAILS, CREDIT_CHECK, MULTIPLAYER_DATA, COMPLETE, and the
        // call below starts IAP_STORE without removing it.
        m_LoginStates = new List<int>();

        if (GlobalDirector.Service<ConnectionService>().m_isOnline)
        {
            // The start's login holds this player's id; the game reads it here and at the next start.
            playfabManager.Instance.PlayFabId = GlobalDirector.Service<LoginService>().m_playFabID;
            PlayerPrefs.SetString("PlayfabUserID", playfabManager.Instance.PlayFabId);

            // If we have got to the stage where we are being asked to relink the device, do that
            if (PlayerPrefs.HasKey("relink_account"))
            {
                m_LoginStates.Add(LOGINSTATE_RELINK_DEVICE_ID);
            }

            // If we don't have any data downloaded from the server download it
            if (!PlayerPrefs.HasKey("savedata_synced_server"))
            {
                m_LoginStates.Add(LOGINSTATE_GET_GAME_DATA);
            }

            m_LoginStates.Add(LOGINSTATE_GET_IAP_STORE);
            m_LoginStates.Add(LOGINSTATE_GET_PURCHASES);

            // If we have some unsynced data upload it
            if (saveDataManager.Instance.HasPendingData())
            {
                m_LoginStates.Add(LOGINSTATE_UPLOAD_SAVEDATA);
            }

            m_LoginStates.Add(LOGINSTATE_GET_GAME_DETAILS);

            m_LoginStates.Add(LOGINSTATE_CREDIT_CHECK);
            m_LoginStates.Add(LOGINSTATE_MULTIPLAYER_DATA);
        }

        // COMPLETE is added last in every case, so offline the queue holds only this step and the
        // scene loads at once.
        m_LoginStates.Add(LOGINSTATE_COMPLETE);

        NextLoginState(false);
    }
    private void ShowNoConnectionDialog(bool noContinue = false)
    {
        // An empty id or noContinue gives a notice whose only action is a retry; otherwise the
        // player may also choose offline mode.
        if (playfabManager.Instance.PlayFabId == string.Empty || noContinue)
        {
            popupManager.Instance.PopupNotification("YOU DO NOT APPEAR TO HAVE A WORKING INTERNET CONNECTION, THIS IS REQUIRED THE FIRST TIME YOU LOG IN.", RetryLastState);
        }
        else
        {
            popupManager.Instance.PopupQuestion("YOU DO NOT APPEAR TO HAVE A WORKING INTERNET CONNECTION, DO YOU WISH TO CONTINUE IN OFFLINE MODE?", ContinueOffline, RetryLastState, "YES", "NO");
        }
    }

    private void ContinueOffline()
    {
        // COMPLETE goes ahead of the failed step and the remaining steps, so it runs next.
        m_LoginStates.Insert(0, LOGINSTATE_COMPLETE);
        // The failed step stays in the list behind COMPLETE, but COMPLETE loads a scene and starts
        // no step after it.
        NextLoginState(false);
    }

    private void RetryLastState()
    {
        // Nothing is removed, so the failed step still at the head is requested again.
        NextLoginState(false);
    }
}
