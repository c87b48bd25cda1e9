using System;
using CoreFramework;
using TMPro;
using UnityEngine;

namespace FrameworkOverlay
{
    public sealed class GameDetailPageView : PageView
    {
        [SerializeField]
        private TextMeshProUGUI m_nameText;

        [SerializeField]
        private TextMeshProUGUI m_descriptionText;

        public static GameDetailPageView Build(GameObject page)
        {
            GameDetailPageView view = page.AddComponent<GameDetailPageView>();
            OverlayBuilder.Bind(view, "m_nameText", OverlayBuilder.Text("Name", page.transform));
            OverlayBuilder.Bind(view, "m_descriptionText", OverlayBuilder.Text("Description", page.transform));
            return view;
        }

        public void RefreshView(GameData gameData)
        {
            m_nameText.SafeText(gameData.m_name);
            m_descriptionText.SafeText(gameData.m_description);
        }
    }

    public sealed class GameDetailPageController : PageController
    {
        private GameDetailPageView m_gameDetailPageView;
        private GameData m_gameData;

        public GameDetailPageController(LocalDirector localDirector, PageView pageView) : base(localDirector, pageView)
        {
            m_gameDetailPageView = pageView as GameDetailPageView;
        }

        public override void SetPageData(object data)
        {
            m_gameData = data as GameData;
        }

        protected override void InitialiseInternal(Action callback)
        {
            callback.SafeInvoke();
        }

        protected override void RefreshInternal(Action callback)
        {
            if (m_gameData != null)
            {
                m_gameDetailPageView.RefreshView(m_gameData);
            }
            callback.SafeInvoke();
        }

        protected override void OnBackButtonPressed()
        {
            OverlayLocalDirector.ShowOverlay(PageType.Achievements, null);
        }
    }
}
