/*
 * Shows one game's header and its achievements in a panel that tweens open and closed.
 * RefreshAchievements rebuilds the item views and the trophy count. Whenever OnGUI has marked the
 * group dirty, Update sizes the header for the orientation and sizes the group to fit header plus
 * list. Update then runs any expand that a refresh has queued. Expand and collapse animate the
 * list parent's height and switch the state component when the tween completes; a request made
 * while a tween runs is ignored.
 */
using System;
using System.Collections.Generic;
using CoreFramework;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace FrameworkOverlay
{
    public sealed class AchievementGroup : PageView
    {
        public string m_gameID { get; private set; }

        /// <summary>
        /// When set, each RefreshAchievements queues an expand that the next Update performs.
        /// </summary>
        public bool m_expandOnRefresh;

        private const string k_stateCollapsed = "collapsed";

        private const string k_stateExpanded = "expanded";

        private const string k_trophiesFormat = "{0}/{1}";

        private const float k_headerHeightPortrait = 180f;

        private const float k_headerHeightLandscape = 125f;

        private const float k_tweenDuration = 0.5f;

        [SerializeField]
        private GameItem m_gameItem;

        [SerializeField]
        private TextMeshProUGUI m_trophiesText;

        [SerializeField]
        private RectTransform m_achievementsHolder;

        [SerializeField]
        private RectTransform m_achievementsParent;

        [SerializeField]
        private RectTransform m_header;

        [SerializeField]
        private GameObject m_achievementItemPrefab;

        [SerializeField]
        private StateComponent m_stateComponent;

        private Tweener m_anchorTween;

        private List<AchievementItemView> m_achievementItems = new List<AchievementItemView>();

        private bool m_tweening;

        private bool m_requestExpanded;

        /// <summary>
        /// Starts true so the first Update sizes the header and the group.
        /// </summary>
        private bool m_dirty = true;

        /// <summary>
        /// Called when an achievement has been selected.
        /// </summary>
        public event Action<AchievementModel> OnAchievementPressed;

        private void OnDestroy()
        {
            // Kills a running size tween without completing it; Stop accepts a tween that was
            // never started.
            m_anchorTween.Stop();
        }

        private void OnGUI()
        {
            // OnGUI can run several times per frame, so it only sets the flag and the resize
            // happens once in Update.
            m_dirty = true;
        }

        private void Update()
        {
            // A pending expand runs after any resize in the same Update, so it measures the
            // resized layout.
            if (m_dirty)
            {
                // Only LandscapeLeft counts as landscape here; every other orientation gets the
                // 180 portrait header height.
                if (ScreenUtils.GetOrientation() == ScreenOrientation.LandscapeLeft)
                {
                    m_header.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, k_headerHeightLandscape);
                }
                else
                {
                    m_header.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, k_headerHeightPortrait);
                }

                ((RectTransform)transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_achievementsParent.rect.height + m_header.rect.height);
                m_dirty = false;
            }
            if (m_requestExpanded)
            {
                // The flag is cleared before expanding so each request expands once.
                m_requestExpanded = false;
                OnExpandPressed();
            }
        }

        public void Initialise(GameData gameData)
        {
            this.m_gameID = gameData.m_id;
            m_gameItem.Initialise(gameData);
            m_gameItem.OnSelected += OnGameSelected;
        }

        public void RefreshAchievements(List<AchievementModel> achievements)
        {
            // Old item views are unsubscribed and destroyed before new ones are built, so items do
            // not pile up across refreshes.
            foreach (AchievementItemView view in m_achievementItems)
            {
                view.OnSelected -= OnAchievementPressed;
                GameObject.Destroy(view.gameObject);
            }

            m_achievementItems.Clear();
            int completed = 0;

            foreach (AchievementModel achievement in achievements)
            {
                AchievementItemView view = CreateAchievementItem(achievement);
                m_achievementItems.Add(view);

                if (achievement.m_unlocked)
                {
                    completed++;
                }
            }

            // E.g. 3 unlocked out of 8 achievements shows "3/8".
            m_trophiesText.text = string.Format(k_trophiesFormat, completed, achievements.Count);

            if (m_expandOnRefresh)
            {
                m_requestExpanded = true;
            }
        }

        public void OnCollapsePressed()
        {
            GlobalDirector.Service<AudioService>().PlaySFX(AudioIdentifiers.k_buttonPressed);
            ChangeAchievementsSize(0f, k_stateCollapsed);

        }
        public void OnExpandPressed()
        {
            GlobalDirector.Service<AudioService>().PlaySFX(AudioIdentifiers.k_buttonPressed);
            // The target is the holder's current height, so the expand depends on the holder
            // having been laid out with its items; collapse uses 0.
            ChangeAchievementsSize(m_achievementsHolder.rect.height, k_stateExpanded);
        }


        /// <summary>
        /// Creates the achievement item.
        /// </summary>
        private AchievementItemView CreateAchievementItem(AchievementModel achievement)
        {
            // Items are parented to the holder, whose height becomes the expanded size of the list
            // parent.
            GameObject go = GameObject.Instantiate(m_achievementItemPrefab, m_achievementsHolder);
            go.name = achievement.m_achievementData.m_id;

            AchievementItemView view = go.GetComponent<AchievementItemView>();
            view.Initialise(achievement);
            view.OnSelected += OnAchievementPressed;
            return view;
        }

        private void ChangeAchievementsSize(float height, string state)
        {
            // While a tween runs, m_tweening drops new requests, so pressing expand during a
            // collapse does nothing rather than reversing it.
            if (!m_tweening)
            {
                m_tweening = true;

                Vector2 newSize = m_achievementsParent.sizeDelta;
                newSize.y = height;

                m_anchorTween.Stop();
                // Only the vertical size changes; the state is set in OnComplete, so the state
                // component switches after the animation ends and m_tweening is released there.
                m_anchorTween = m_achievementsParent.DOSizeDelta(newSize, k_tweenDuration).OnComplete(() =>
                {
                    m_tweening = false;
                    m_stateComponent.SetState(state);
                });
            }

        }

        private void OnGameSelected(GameData gameData)
        {
            GlobalDirector.Service<AudioService>().PlaySFX(AudioIdentifiers.k_buttonPressed);
            // Tapping the header's game goes straight to the game detail overlay with that game's
            // data.
            OverlayLocalDirector.ShowOverlay(PageType.GameDetail, gameData);
        }
    }
}
