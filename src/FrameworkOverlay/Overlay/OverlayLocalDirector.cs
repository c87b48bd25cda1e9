using System;
using CoreFramework;
using UnityEngine;

namespace FrameworkOverlay
{
    /// <summary>
    /// The overlay: one page at a time over the current scene. ShowOverlay opens it (or changes
    /// its page while open); closing it destroys it and runs the onClosed given when it opened.
    /// </summary>
    public class OverlayLocalDirector : LocalDirector
    {
        private static OverlayLocalDirector s_instance;

        private Action m_onClosed;
        private GameObject m_page;

        public PageController m_pageController { get; private set; }

        public static OverlayLocalDirector Instance()
        {
            return s_instance;
        }

        public static void ShowOverlay(PageType pageType, object data)
        {
            ShowOverlay(null, pageType, data);
        }

        public static void ShowOverlay(Action onClosed, PageType pageType, object data)
        {
            if (s_instance == null)
            {
                new GameObject("Overlay", typeof(RectTransform), typeof(OverlayLocalDirector));
            }
            if (onClosed != null)
            {
                s_instance.m_onClosed = onClosed;
            }
            s_instance.RequestPageChange(pageType, data);
        }

        protected override void Awake()
        {
            s_instance = this;
            base.Awake();
        }

        protected override void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
            base.OnDestroy();
        }

        public void RequestPageChange(PageType pageType, object data)
        {
            if (m_page != null)
            {
                Destroy(m_page);
            }
            m_page = OverlayBuilder.Create(pageType.ToString(), transform);
            m_page.SetActive(false);
            PageView pageView = BuildPage(pageType, m_page);
            m_page.SetActive(true);
            m_pageController = CreateController(pageType, pageView);

            PageController controller = m_pageController;
            controller.SetPageData(data);
            controller.Initialise(() =>
            {
                if (controller == m_pageController)
                {
                    controller.Refresh(null);
                }
            });
        }

        /// <summary>
        /// The page's back button.
        /// </summary>
        public void OnBackPressed()
        {
            m_pageController.BackButtonPressed();
        }

        public void CloseOverlay()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
            m_pageController = null;
            Destroy(gameObject);
            Action onClosed = m_onClosed;
            m_onClosed = null;
            onClosed.SafeInvoke();
        }

        private PageView BuildPage(PageType pageType, GameObject page)
        {
            OverlayBuilder.Button("Back", page.transform, OnBackPressed);
            switch (pageType)
            {
                case PageType.Achievements:
                    return AchievementsPageView.Build(page);
                case PageType.AchievementDetail:
                    return OverlayViews.BuildAchievementDetail(page);
                case PageType.GameDetail:
                    return GameDetailPageView.Build(page);
                default:
                    return FriendsPageView.Build(page);
            }
        }

        private PageController CreateController(PageType pageType, PageView view)
        {
            switch (pageType)
            {
                case PageType.Achievements:
                    return new AchievementsPageController(this, view);
                case PageType.AchievementDetail:
                    return new AchievementDetailPageController(this, view);
                case PageType.GameDetail:
                    return new GameDetailPageController(this, view);
                default:
                    return new FriendsPageController(this, view);
            }
        }
    }
}
