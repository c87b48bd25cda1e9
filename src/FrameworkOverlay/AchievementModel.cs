/*
 * Pairs an achievement's data with the player's progress on it and orders achievements for
 * display. SetData records whether the achievement belongs to the game in GameSettings, and
 * CompareTo sorts on that flag.
 */
using System;
using CoreFramework;
using UnityEngine;

namespace FrameworkOverlay
{
    public sealed class AchievementModel : IComparable
    {
        public AchievementData m_achievementData { get; private set; }

        public int m_currentRepetitions;

        public int m_currentValue;

        public bool m_unlocked;

        public bool m_currentGame;

        public void SetData(AchievementData data)
        {
            m_achievementData = data;
            m_currentGame = m_achievementData.m_gameID == GameSettings.Instance().m_gameID;
        }

        /// <summary>
        /// Returns the model progress percentage.
        /// </summary>
        public float GetProgressPercentage()
        {
            if (m_unlocked)
            {
                return 1f;
            }

            // A single-repetition achievement with a target value measures progress by value, e.g.
            // 30 of a ValueInt of 120 gives 0.25; otherwise progress is completed repetitions over
            // the repetition count, clamped to 0 to 1.
            if (m_achievementData.m_repetition == 1 && m_achievementData.m_valueInt > 0)
            {
                return Mathf.Clamp01((float)m_currentValue / m_achievementData.m_valueInt);
            }

            return Mathf.Clamp01((float)m_currentRepetitions / m_achievementData.m_repetition);
        }

        /// <summary>
        /// Achievements of the same game sort by index; otherwise the current game's achievements
        /// come first, and the rest sort by string comparison of game IDs.
        /// </summary>
        public int CompareTo(object obj)
        {
            AchievementModel model = obj as AchievementModel;

            // If same game
            if (m_achievementData.m_gameID == model.m_achievementData.m_gameID)
            {
                // Return index comparison
                return m_achievementData.m_index.CompareTo(model.m_achievementData.m_index);
            }

            // Return game comparison
            if (m_currentGame)
            {
                return -1;
            }
            if (model.m_currentGame)
            {
                return 1;
            }

            return m_achievementData.m_gameID.CompareTo(model.m_achievementData.m_gameID);
        }
    }
}
