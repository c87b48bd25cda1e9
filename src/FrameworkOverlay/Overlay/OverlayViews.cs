/*
 * Assembles the overlay's achievement UI in code. Each builder creates a root under the given
 * parent, adds the view component and child objects, and passes each child to OverlayBuilder.Bind
 * with a field name of the view. BuildAchievementGroup and BuildAchievementDetail reuse
 * BuildGameItem and BuildAchievementItem, so a group header holds a game item and a detail page
 * holds both an item view and a game item. The returned component is the caller's handle to the
 * whole built hierarchy.
 */
using CoreFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace FrameworkOverlay
{
    /// <summary>
    /// Builds the achievement views with the objects their scripts bind. Builders that add a view
    /// with an Awake do it under an inactive object and bind before it wakes.
    /// </summary>
    internal static class OverlayViews
    {
        public static AchievementItemView BuildAchievementItem(Transform parent)
        {
            GameObject go = OverlayBuilder.Create("AchievementItem", parent);
            AchievementItemView view = go.AddComponent<AchievementItemView>();
            go.AddComponent<Button>();
            ImageDownloadComponent picture = OverlayBuilder.Add<ImageDownloadComponent>("Picture", go.transform);
            // The Image goes on the Picture object next to the download component, because the Add
            // call only supplies the ImageDownloadComponent.
            picture.gameObject.AddComponent<Image>();
            OverlayBuilder.Bind(view, "m_picture", picture);
            OverlayBuilder.Bind(view, "m_progressImage", OverlayBuilder.Add<Image>("ProgressBar", go.transform));
            OverlayBuilder.Bind(view, "m_progressText", OverlayBuilder.Text("Progress", go.transform));
            OverlayBuilder.Bind(view, "m_nameText", OverlayBuilder.Text("Name", go.transform));
            OverlayBuilder.Bind(view, "m_descriptionText", OverlayBuilder.Text("Description", go.transform));
            OverlayBuilder.Bind(view, "m_rewardText", OverlayBuilder.Text("Reward", go.transform));
            StateComponent state = OverlayBuilder.Add<StateComponent>("State", go.transform);
            // These child names match state names, as in the group builder, where SetState takes a
            // child's name.
            OverlayBuilder.Create("locked", state.transform);
            OverlayBuilder.Create("unlocked", state.transform);
            OverlayBuilder.Bind(view, "m_stateComponent", state);
            return view;
        }

        public static GameItem BuildGameItem(Transform parent)
        {
            GameItem item = OverlayBuilder.Add<GameItem>("Game", parent);
            // The listener is attached here, so a press on the game entry calls
            // item.OnGamePressed.
            item.gameObject.AddComponent<Button>().onClick.AddListener(item.OnGamePressed);
            OverlayBuilder.Bind(item, "m_nameText", OverlayBuilder.Text("Name", item.transform));
            return item;
        }

        public static AchievementGroup BuildAchievementGroup(Transform parent, GameObject itemPrefab)
        {
            GameObject go = OverlayBuilder.Create("Group", parent);
            // The group is deactivated before AddComponent so that AchievementGroup does not wake
            // until every field below is bound. The SetActive(true) at the end wakes it.
            go.SetActive(false);
            AchievementGroup group = go.AddComponent<AchievementGroup>();
            Transform header = OverlayBuilder.Create("Header", go.transform).transform;
            OverlayBuilder.Bind(group, "m_header", header);
            OverlayBuilder.Bind(group, "m_gameItem", BuildGameItem(header));
            OverlayBuilder.Bind(group, "m_trophiesText", OverlayBuilder.Text("Trophies", header));
            StateComponent state = OverlayBuilder.Add<StateComponent>("State", header);
            // Each state's child is a button whose press asks the group for the opposite state:
            // collapsed expands, expanded collapses.
            OverlayBuilder.Button("collapsed", state.transform, group.OnExpandPressed);
            OverlayBuilder.Button("expanded", state.transform, group.OnCollapsePressed);
            // The group starts collapsed, so the header first shows the button that expands it.
            state.SetState("collapsed");
            OverlayBuilder.Bind(group, "m_stateComponent", state);
            Transform achievementsParent = OverlayBuilder.Create("Achievements", go.transform).transform;
            OverlayBuilder.Bind(group, "m_achievementsParent", achievementsParent);
            // The holder sits inside the achievements parent, and the two are bound as separate
            // fields.
            OverlayBuilder.Bind(group, "m_achievementsHolder", OverlayBuilder.Create("Holder", achievementsParent).transform);
            // The prefab is bound as given and is not instantiated here.
            OverlayBuilder.Bind(group, "m_achievementItemPrefab", itemPrefab);
            go.SetActive(true);
            return group;
        }

        public static PageView BuildAchievementDetail(GameObject page)
        {
            // The view goes on the caller's page object, and its item view and game item are built
            // as that page's children.
            AchievementDetailPageView view = page.AddComponent<AchievementDetailPageView>();
            OverlayBuilder.Bind(view, "m_achievementItemView", BuildAchievementItem(page.transform));
            OverlayBuilder.Bind(view, "m_gameItem", BuildGameItem(page.transform));
            return view;
        }
    }
}
