/*
 * Controls the page that shows a single achievement. SetPageData stores the model, and
 * RefreshInternal passes it to the view. A game selected in the view leads to a request for the
 * game detail page, and the back button returns to the achievements overlay.
 */
using System;
using CoreFramework;
using UnityEngine;

namespace FrameworkOverlay
{
    public sealed class AchievementDetailPageController : PageController
    {
        private AchievementDetailPageView m_achievementDetailPageView;
        private AchievementModel m_achievementModel;

        public AchievementDetailPageController(LocalDirector localDirector, PageView pageView) : base(localDirector, pageView)
        {
            // The page view must be an AchievementDetailPageView, because the subscription on the
            // next line uses the cast result directly.
            m_achievementDetailPageView = pageView as AchievementDetailPageView;
            m_achievementDetailPageView.OnGameSelected += OnGameSelected;
        }

        public override void SetPageData(System.Object data)
        {
            // Null is accepted and clears the model; any other type is logged as an error and the
            // previous model is kept.
            if (data == null  || data is AchievementModel)
            {
                m_achievementModel = data as AchievementModel;
            }
            else
            {
                Debug.LogError("The data passed should be AchievementModel.");
            }
        }

        /// <summary>
        /// No setup is needed, so the callback is invoked straight away.
        /// </summary>
        protected override void InitialiseInternal(Action callback)
        {
            callback.SafeInvoke();
        }

        protected override void RefreshInternal(Action callback)
        {
            m_achievementDetailPageView.RefreshView(m_achievementModel);

            callback.SafeInvoke();
        }

        protected override void OnBackButtonPressed()
        {
            // Back leads to the achievements list overlay with no page data.
            OverlayLocalDirector.ShowOverlay(PageType.Achievements, null);
        }

        private void OnGameSelected(GameData gameData)
        {
            m_overlayDirector.RequestPageChange(PageType.GameDetail, gameData);
        }
    }
}
