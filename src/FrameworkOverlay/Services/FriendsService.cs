/*
 * Fetches the player's friends list from PlayFab, Facebook friends included. Each friend is turned
 * into a ProfileData through ProfileService's static helpers, and its picture load is started. The
 * cached list is replaced on each successful fetch, and callers get a copy. GetFriendProfile looks
 * friends up in that cache and builds a new profile for anyone missing, without fetching.
 */
using System;
using System.Collections.Generic;
using CoreFramework;
using PlayFab;
using PlayFab.ClientModels;

namespace FrameworkOverlay
{
    /// <summary>
    /// The player's friends from the backend.
    /// </summary>
    public class FriendsService : Service
    {
        /// <summary>
        /// Replaced wholesale on success and left as it was on error, so an error returns the last
        /// list fetched.
        /// </summary>
        private readonly List<ProfileData> m_friends = new List<ProfileData>();

        /// <summary>
        /// Always calls back; on an error with the friends already known.
        /// </summary>
        public void RetrieveFriends(Action<List<ProfileData>> callback)
        {
            GetFriendsListRequest request = new GetFriendsListRequest();
            request.IncludeFacebookFriends = true;
            PlayFabClientAPI.GetFriendsList(request, result =>
            {
                m_friends.Clear();
                if (result.Friends != null)
                {
                    foreach (var friend in result.Friends)
                    {
                        // Names are chosen in order: title display name, then Facebook full name,
                        // then the PlayFab ID. A friend with no display name and no Facebook info
                        // is named by their ID.
                        string name = friend.TitleDisplayName;
                        if (string.IsNullOrEmpty(name) && friend.FacebookInfo != null)
                        {
                            name = friend.FacebookInfo.FullName;
                        }
                        ProfileData profile = ProfileService.CreateProfile(friend.FriendPlayFabId, string.IsNullOrEmpty(name) ? friend.FriendPlayFabId : name);
                        // The sprite is filled in by LoadPicture's callback and is not awaited
                        // before the list is returned.
                        ProfileService.LoadPicture(profile);
                        m_friends.Add(profile);
                    }
                }
                // Passes a copy, so the callback's list does not change when m_friends is later
                // cleared or refilled.
                callback.SafeInvoke(new List<ProfileData>(m_friends));
            }, error =>
            {
                callback.SafeInvoke(new List<ProfileData>(m_friends));
            });
        }

        /// <summary>
        /// A friend not in the list gets a profile named after the ID.
        /// </summary>
        public ProfileData GetFriendProfile(string friendID)
        {
            foreach (ProfileData friend in m_friends)
            {
                if (friend.m_playFabID == friendID)
                {
                    return friend;
                }
            }
            // The fallback profile is not added to m_friends, so each call for an unknown ID
            // creates a new profile.
            return ProfileService.CreateProfile(friendID, friendID);
        }
    }
}
