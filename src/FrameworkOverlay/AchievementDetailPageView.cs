/*
 * Shows one achievement together with the game it belongs to. RefreshView fills the achievement
 * item at once. It then waits for the game metadata loader to report loaded before looking up the
 * game by the achievement's game ID. A tap on the game item plays a click sound and raises
 * OnGameSelected for the controller.
 */
using System;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;

namespace FrameworkOverlay
{
    public sealed class AchievementDetailPageView : PageView
    {
        [SerializeField]
        private AchievementItemView m_achievementItemView;

        [SerializeField]
        private GameItem m_gameItem;

        private AchievementModel m_achievementModel;

        public event Action<GameData> OnGameSelected;


        private GameDataLoader m_gameDataLoader;
        private void Awake()
        {
            m_gameItem.OnSelected += OnGamePressed;
        }

        public void RefreshView(AchievementModel achievementModel)
        {
            m_achievementModel = achievementModel;

            m_achievementItemView.Initialise(m_achievementModel);

            if (m_gameDataLoader == null)
            {
                // The loader is fetched from the metadata service on the first refresh and reused
                // afterwards.
                m_gameDataLoader = GlobalDirector.Service<MetadataService>().GetLoader<GameData>() as GameDataLoader;
            }

            m_gameDataLoader.OnDataLoaded.CallWhenTriggered(OnDataLoaded);
        }


        private void OnGamePressed(GameData gameData)
        {
            GlobalDirector.Service<AudioService>().PlaySFX(AudioIdentifiers.k_buttonPressed);
            this.OnGameSelected.SafeInvoke(gameData);
        }

        private void OnDataLoaded()
        {
            // This reads the model stored by the latest RefreshView, so it shows the game for the
            // most recently displayed achievement.
            GameData gameData = m_gameDataLoader.GetItem(m_achievementModel.m_achievementData.m_gameID);
            // If no game is loaded for that ID, the game item keeps whatever it showed before.
            if (gameData != null)
            {
                m_gameItem.Initialise(gameData);
            }
        }
    }
}
