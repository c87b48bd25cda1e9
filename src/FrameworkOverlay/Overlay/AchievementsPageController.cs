using System;
using CoreFramework;

namespace FrameworkOverlay
{
    public sealed class AchievementsPageController : PageController
    {
        private AchievementsPageView m_achievementsPageView;

        public AchievementsPageController(LocalDirector localDirector, PageView pageView) : base(localDirector, pageView)
        {
            m_achievementsPageView = pageView as AchievementsPageView;
            m_achievementsPageView.OnAchievementSelected += OnAchievementSelected;
        }

        public override void SetPageData(object data)
        {
        }

        /// <summary>
        /// Waits for the achievements and the games' data.
        /// </summary>
        protected override void InitialiseInternal(Action callback)
        {
            GlobalDirector.Service<AchievementService>().CallWhenLoaded(() =>
            {
                GetGameDataLoader().OnDataLoaded.CallWhenTriggered(callback);
            });
        }

        protected override void RefreshInternal(Action callback)
        {
            GameDataLoader gameDataLoader = GetGameDataLoader();
            m_achievementsPageView.RefreshView(GlobalDirector.Service<AchievementService>().GetAchievementModels(), gameDataLoader.GetItem);
            callback.SafeInvoke();
        }

        private GameDataLoader GetGameDataLoader()
        {
            return GlobalDirector.Service<MetadataService>().GetLoader<GameData>() as GameDataLoader;
        }

        private void OnAchievementSelected(AchievementModel achievement)
        {
            m_overlayDirector.RequestPageChange(PageType.AchievementDetail, achievement);
        }
    }
}
