using System;
using System.Collections.Generic;
using CoreFramework;
using UnityEngine;

namespace FrameworkOverlay
{
    /// <summary>
    /// The player's friends, one button each named after the friend's ID.
    /// </summary>
    public sealed class FriendsPageView : PageView
    {
        [SerializeField]
        private Transform m_friendsParent;

        public event Action<ProfileData> OnFriendSelected;

        public static FriendsPageView Build(GameObject page)
        {
            FriendsPageView view = page.AddComponent<FriendsPageView>();
            OverlayBuilder.Bind(view, "m_friendsParent", OverlayBuilder.Create("Friends", page.transform).transform);
            return view;
        }

        public void RefreshView(List<ProfileData> friends)
        {
            foreach (Transform child in m_friendsParent)
            {
                Destroy(child.gameObject);
            }
            foreach (ProfileData friend in friends)
            {
                ProfileData selected = friend;
                GameObject button = OverlayBuilder.Button("Friend_" + friend.m_playFabID, m_friendsParent, () => OnFriendSelected.SafeInvoke(selected)).gameObject;
                OverlayBuilder.Text("Name", button.transform).text = friend.GetDisplayName();
            }
        }
    }

    /// <summary>
    /// Picking a friend sets the friend challenge and closes the overlay.
    /// </summary>
    public sealed class FriendsPageController : PageController
    {
        private FriendsPageView m_friendsPageView;
        private List<ProfileData> m_friends = new List<ProfileData>();

        public FriendsPageController(LocalDirector localDirector, PageView pageView) : base(localDirector, pageView)
        {
            m_friendsPageView = pageView as FriendsPageView;
            m_friendsPageView.OnFriendSelected += OnFriendSelected;
        }

        public override void SetPageData(object data)
        {
        }

        protected override void InitialiseInternal(Action callback)
        {
            GlobalDirector.Service<FriendsService>().RetrieveFriends(friends =>
            {
                m_friends = friends;
                callback.SafeInvoke();
            });
        }

        protected override void RefreshInternal(Action callback)
        {
            m_friendsPageView.RefreshView(m_friends);
            callback.SafeInvoke();
        }

        private void OnFriendSelected(ProfileData friend)
        {
            GlobalDirector.Service<MultiplayerService>().SetFriendChallenge(friend.m_playFabID);
            m_overlayDirector.CloseOverlay();
        }
    }
}
