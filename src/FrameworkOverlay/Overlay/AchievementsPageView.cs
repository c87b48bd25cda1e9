using System;
using System.Collections.Generic;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;

namespace FrameworkOverlay
{
    /// <summary>
    /// The achievements list: one AchievementGroup per game, in the order the models sort.
    /// </summary>
    public sealed class AchievementsPageView : PageView
    {
        [SerializeField]
        private Transform m_groupsParent;

        [SerializeField]
        private GameObject m_achievementItemPrefab;

        private readonly List<AchievementGroup> m_groups = new List<AchievementGroup>();

        public event Action<AchievementModel> OnAchievementSelected;

        public static AchievementsPageView Build(GameObject page)
        {
            AchievementsPageView view = page.AddComponent<AchievementsPageView>();
            GameObject templates = OverlayBuilder.Create("Templates", page.transform);
            templates.SetActive(false);
            OverlayBuilder.Bind(view, "m_achievementItemPrefab", OverlayViews.BuildAchievementItem(templates.transform).gameObject);
            OverlayBuilder.Bind(view, "m_groupsParent", OverlayBuilder.Create("Groups", page.transform).transform);
            return view;
        }

        public void RefreshView(List<AchievementModel> achievements, Func<string, GameData> getGameData)
        {
            foreach (AchievementGroup group in m_groups)
            {
                group.OnAchievementPressed -= OnAchievementPressed;
                Destroy(group.gameObject);
            }
            m_groups.Clear();

            List<AchievementModel> sorted = new List<AchievementModel>(achievements);
            sorted.Sort();
            int start = 0;
            for (int i = 1; i <= sorted.Count; i++)
            {
                if (i == sorted.Count || sorted[i].m_achievementData.m_gameID != sorted[start].m_achievementData.m_gameID)
                {
                    AddGroup(sorted.GetRange(start, i - start), getGameData);
                    start = i;
                }
            }
        }

        private void AddGroup(List<AchievementModel> achievements, Func<string, GameData> getGameData)
        {
            string gameID = achievements[0].m_achievementData.m_gameID;
            GameData gameData = getGameData(gameID);
            if (gameData == null)
            {
                gameData = new GameData();
                gameData.m_id = gameID;
                gameData.m_name = gameID;
            }
            AchievementGroup group = OverlayViews.BuildAchievementGroup(m_groupsParent, m_achievementItemPrefab);
            group.name = "Group_" + gameID;
            group.Initialise(gameData);
            group.OnAchievementPressed += OnAchievementPressed;
            group.RefreshAchievements(achievements);
            foreach (AchievementItemView item in group.GetComponentsInChildren<AchievementItemView>())
            {
                item.GetComponent<Button>().onClick.AddListener(item.OnAchievementSelected);
            }
            m_groups.Add(group);
        }

        private void OnAchievementPressed(AchievementModel achievement)
        {
            OnAchievementSelected.SafeInvoke(achievement);
        }
    }
}
