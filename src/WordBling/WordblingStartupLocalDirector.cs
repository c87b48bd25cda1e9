/*
 * Adds two one-time steps to startup, each remembered by a PlayerPrefs flag. Before the base
 * initialised state runs, a device not yet relinked logs into its existing PlayFab account without
 * creating one and links a second identifier to it; success or a final error sets the flag and
 * resumes startup. Once connected online without the Migrated flag, it checks the player's user
 * data, migrates if needed, then restarts the connection.
 */
using System;
using CoreFramework;
using CoreFramework.Json;
using FrameworkOverlay;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace WordBling
{
    public sealed class WordblingStartupLocalDirector : StartupLocalDirector
    {
        /// <summary>
        /// Checked both in PlayerPrefs and in the player's PlayFab user data; the PlayerPrefs value
        /// is set to 1 once migration succeeds or is found already done.
        /// </summary>
        const string k_keyMigrated = "Migrated";
        /// <summary>
        /// Set after the relink attempt ends, successful or not; while it is absent every startup
        /// tries the login and link again.
        /// </summary>
        const string k_keyRelinked = "Relinked_v02";

        ServerDataService m_serverDataService;
        MigrateAccountService m_migrateAccountService;
        LocalNotificationService m_localNotificationService;
        /// <summary>
        /// Stored by TryLinkingNewLogin and run by OnRelinked, because the PlayFab calls between
        /// them complete asynchronously.
        /// </summary>
        Action m_relinkAccountCallback;

        #region StartupLocalDirector overrides

        protected override void OnRegisteringLocalServices()
        {
            // register Wordbling local services
            m_migrateAccountService = m_serviceSupplier.RegisterService<MigrateAccountService>();
        }

        protected override void StartInitialisedState()
        {
            m_connectionService = GlobalDirector.Service<ConnectionService>();
            m_connectionService.m_allowOffline = PlayerPrefs.HasKey(k_keyMigrated);
            m_serverDataService = GlobalDirector.Service<ServerDataService>();
            m_localNotificationService = GlobalDirector.Service<LocalNotificationService>();

            // The base initialised state waits for the relink attempt, so later startup steps run
            // after any PlayFab login made here.
            TryLinkingNewLogin(() =>
            {
                base.StartInitialisedState();
            });
        }

        protected override void OnLanguageLoaded()
        {
            base.OnLanguageLoaded();

            m_localNotificationService.ScheduleAppRetention();
        }

        protected override void OnSuccessfullyConnected()
        {
            bool continueToBase = true;

            // migrate if online and the old account isn't migrated yet
            if (m_connectionService.m_isOnline && !PlayerPrefs.HasKey(k_keyMigrated))
            {
                // On this path the base handler is reached later from inside the asynchronous
                // callbacks instead of at the end of this method.
                continueToBase = false;

                // check PlayFab to see if non-migrated data exists for this account
                m_serverDataService.SetUserCacheDirty();
                m_serverDataService.RetrievePlayerUserData(dictionary =>
                {
                    // A Migrated key in the server user data counts as already migrated, so only
                    // the local flag is written.
                    if (!dictionary.ContainsKey(k_keyMigrated))
                    {
                        m_migrateAccountService.MigrateAccount(success =>
                        {
                            if (success)
                            {
                                Debug.LogError("Migrated account successfully");

                                // set the migrated data in persistent storage
                                PlayerPrefs.SetInt(k_keyMigrated, 1);
                                PlayerPrefs.Save();
                            }

                            // restart connection service
                            m_connectionService.Restart();
                            // Whether or not migration succeeded, the connection restarts and this
                            // method runs again on reconnect; after success the flag stops the
                            // loop, after failure migration is attempted again each time.
                            m_connectionService.CallWhenConnected(OnSuccessfullyConnected);
                        });
                    }
                    else // migrated data found; update local storage
                    {
                        PlayerPrefs.SetInt(k_keyMigrated, 1);
                        PlayerPrefs.Save();

                        // no difference in behaviour for the rest of the chain
                        base.OnSuccessfullyConnected();
                    }
                });
            }

            if (continueToBase)
                base.OnSuccessfullyConnected();
        }

        #endregion

        /// <summary>
        /// Runs callback at once if the relink flag exists; otherwise stores it for OnRelinked and
        /// starts a PlayFab login with CreateAccount false, choosing the login call by platform.
        /// </summary>
        void TryLinkingNewLogin(Action callback)
        {
            if (!PlayerPrefs.HasKey(k_keyRelinked))
            {
                m_relinkAccountCallback = callback;
                // Fills globals.m_UniqueDUID, the ID used by the iOS and custom-ID logins and by
                // the Android retry.
                globals.GenerateUniqueDeviceID();

                var deviceId = globals.m_UniqueDUID;
                var titleId = GameSettings.Instance().m_gameID;
                PlayFabSettings.TitleId = titleId;

                // device ID to use for logging in depends on the platform
                // link the device to the upgraded PlayFab account accordingly
                if (Application.platform == RuntimePlatform.Android)
                {
                    // Android first tries SystemInfo.deviceUniqueIdentifier; on failure
                    // OnAndroidError retries with the generated unique ID.
                    PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest
                    {
                        AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
                        TitleId = titleId,
                        CreateAccount = false
                    }, OnLoginSuccess, OnAndroidError);
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    PlayFabClientAPI.LoginWithIOSDeviceID(new LoginWithIOSDeviceIDRequest
                    {
                        DeviceId = deviceId,
                        TitleId = titleId,
                        CreateAccount = false
                    }, OnLoginSuccess, OnError);
                }
                else // WindowsEditor or OSXEditor
                {
                    PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest
                    {
                        CustomId = deviceId,
                        TitleId = titleId,
                        CreateAccount = false
                    }, OnLoginSuccess, OnError);
                }
            }
            else
            {
                callback.SafeInvoke();
            }
        }

        /// <summary>
        /// Links a second identifier to the logged-in account with ForceLink false: the advertising
        /// ID on Android, SystemInfo.deviceUniqueIdentifier on iOS and as the custom ID elsewhere.
        /// </summary>
        void OnLoginSuccess(LoginResult loginResult)
        {
            var deviceId = SystemInfo.deviceUniqueIdentifier;

            if (Application.platform == RuntimePlatform.Android)
            {
                DeviceUtils.RetrieveAdvertisingID(advertisingID =>
                    {
                        PlayFabClientAPI.LinkAndroidDeviceID(new LinkAndroidDeviceIDRequest
                        {
                            AndroidDeviceId = advertisingID,
                            ForceLink = false
                        }, linkResult =>
                        {
                            OnRelinked();
                        }, OnError);
                    }
                );
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                PlayFabClientAPI.LinkIOSDeviceID(new LinkIOSDeviceIDRequest
                {
                    DeviceId = deviceId,
                    ForceLink = false
                }, linkResult =>
                {
                    OnRelinked();
                }, OnError);
            }
            else // WindowsEditor or OSXEditor
            {
                PlayFabClientAPI.LinkCustomID(new LinkCustomIDRequest
                {
                    CustomId = deviceId,
                    ForceLink = false
                }, linkResult =>
                {
                    OnRelinked();
                }, OnError);
            }
        }

        // NOTE: PlayFab uses the advertising ID for an old Android identifier
        // This will handle the case where we fail to log-in using SystemInfo.deviceUniqueIdentifier
        // for this new method, we'll keep the Unity ID under the custom unique DUID
        void OnAndroidError(PlayFabError error)
        {
            var titleId = GameSettings.Instance().m_gameID;
            var deviceId = globals.m_UniqueDUID;
            // This retry fails straight to OnError, so Android makes at most two login attempts.
            PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest
            {
                AndroidDeviceId = deviceId,
                TitleId = titleId,
                CreateAccount = false
            }, OnLoginSuccess, OnError);
        }

        /// <summary>
        /// Every login and link failure ends here except the first Android login; the error is only
        /// logged and the relink is still marked done, so startup continues and the attempt is not
        /// repeated.
        /// </summary>
        void OnError(PlayFabError error)
        {
            Debug.LogErrorFormat("Relink account error: {0} - {1}", error.Error, error.ErrorMessage);

            OnRelinked();
        }

        void OnRelinked()
        {
            PlayerPrefs.SetInt(k_keyRelinked, 1);
            m_relinkAccountCallback.SafeInvoke();
        }
    }
}
