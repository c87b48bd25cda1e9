/*
 * Builds profile records and fetches account names from PlayFab. The local profile starts as a
 * placeholder with the default name and picture. It is replaced when login connects and the
 * account info returns, and the getters read whichever profile is current at the time.
 * FriendsService reuses the static CreateProfile and LoadPicture, so every profile made by
 * CreateProfile starts with the default picture ID.
 */
using System;
using CoreFramework;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace FrameworkOverlay
{
    public class ProfileData
    {
        /// <summary>
        /// Null for the local placeholder until the account info replaces it.
        /// </summary>
        public string m_playFabID;
        public string m_displayName;
        public string m_pictureID;
        /// <summary>
        /// Left null until LoadPicture's callback sets it.
        /// </summary>
        public Sprite m_profilePicture;
        public Sprite m_facebookPicture;

        public string GetDisplayName()
        {
            return m_displayName;
        }
    }

    /// <summary>
    /// Players' profiles from the backend: a display name, and a picture (one of the ProfilePictures
    /// resources). The local player's profile is read once logged in.
    /// </summary>
    public class ProfileService : Service
    {
        public const string k_defaultPictureID = "ProfilePictures/Picture_01.png";
        private const string k_defaultName = "Player";

        private ProfileData m_localProfile;

        public override void Initialise()
        {
            // A placeholder, with a null ID, so the getters have a profile before login.
            m_localProfile = CreateProfile(null, k_defaultName);
            LoadPicture(m_localProfile);
            GlobalDirector.Service<LoginService>().CallWhenConnected(() =>
            {
                RetrieveAccountInfo(GlobalDirector.Service<LoginService>().m_playFabID, profile =>
                {
                    // RetrieveAccountInfo names a player after their ID when no name is found; for
                    // the local player that case becomes the default name.
                    if (profile.m_displayName == profile.m_playFabID)
                    {
                        profile.m_displayName = k_defaultName;
                    }
                    // The replacement profile has no sprite yet, so GetProfilePicture returns null
                    // until LoadPicture's callback sets it.
                    m_localProfile = profile;
                    LoadPicture(profile);
                });
            });
        }

        public Sprite GetProfilePicture()
        {
            return m_localProfile.m_profilePicture;
        }

        public string GetDisplayName()
        {
            return m_localProfile.GetDisplayName();
        }

        /// <summary>
        /// Always calls back with a profile; an unknown player gets their ID as name.
        /// </summary>
        public void RetrieveAccountInfo(string playFabID, Action<ProfileData> callback)
        {
            GetAccountInfoRequest request = new GetAccountInfoRequest();
            request.PlayFabId = playFabID;
            PlayFabClientAPI.GetAccountInfo(request, result =>
            {
                string name = null;
                if (result.AccountInfo != null && result.AccountInfo.TitleInfo != null)
                {
                    name = result.AccountInfo.TitleInfo.DisplayName;
                }
                // An empty or missing title display name falls back to the ID.
                callback.SafeInvoke(CreateProfile(playFabID, string.IsNullOrEmpty(name) ? playFabID : name));
            }, error =>
            {
                // An error still produces a profile, named after the ID.
                callback.SafeInvoke(CreateProfile(playFabID, playFabID));
            });
        }

        internal static ProfileData CreateProfile(string playFabID, string displayName)
        {
            ProfileData profile = new ProfileData();
            profile.m_playFabID = playFabID;
            profile.m_displayName = displayName;
            profile.m_pictureID = k_defaultPictureID;
            return profile;
        }

        internal static void LoadPicture(ProfileData profile)
        {
            // The callback writes into the profile object passed in, so every holder of that
            // object sees the picture once it is set.
            GlobalDirector.Service<ResourceDownloaderService>().RequestNewSprite(profile.m_pictureID, sprite =>
            {
                profile.m_profilePicture = sprite;
            });
        }
    }
}
