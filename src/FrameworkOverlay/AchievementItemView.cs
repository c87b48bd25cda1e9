/*
 * Shows one achievement with its localised name and description from the Achievements table and a
 * reward line. It also shows a locked or unlocked state, a progress bar with a percentage, and an
 * optional picture. Initialise stores the model, which SetProgress, the picture handler and
 * selection later read, so Initialise must run before any of them.
 */
using System;
using CoreFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace FrameworkOverlay
{

    // ---------------------------------------------------------------------------------------------

    public sealed class AchievementItemView : PageView
    {
        public event Action<AchievementModel> OnSelected;

        [SerializeField]
        private ImageDownloadComponent m_picture;

        [SerializeField]
        private Image m_progressImage;

        [SerializeField]
        private TextMeshProUGUI m_progressText;

        [SerializeField]
        private TextMeshProUGUI m_nameText;

        [SerializeField]
        private TextMeshProUGUI m_descriptionText;

        [SerializeField]
        private TextMeshProUGUI m_rewardText;

        [SerializeField]
        private StateComponent m_stateComponent;

        private AchievementModel m_model;
        private const string k_shaderEffectAmount = "_EffectAmount";

        private const string k_stateLocked = "locked";

        private const string k_stateUnlocked = "unlocked";

        private const string k_percentageFormat = "{0}%";

        public void Initialise(AchievementModel achievement)
        {
            m_model = achievement;
            LocalisationService localiser = GlobalDirector.Service<LocalisationService>();
            var name = localiser.GetText("Achievements", achievement.m_achievementData.m_nameID);
            m_nameText.SafeText(name);

            var description = localiser.GetText("Achievements", achievement.m_achievementData.m_descriptionID);
            m_descriptionText.SafeText(description);

            var reward = localiser.GetFrameworkText("AchievementRewardFormat");
            // The framework's reward format text receives the reward amount as its only argument.
            m_rewardText.SafeText(string.Format(reward, achievement.m_achievementData.m_rewardAmount));

            m_stateComponent.SetState(achievement.m_unlocked ? k_stateUnlocked : k_stateLocked);

            SetProgress();
            // The picture component is optional; without it no image is requested.
            if (m_picture != null)
            {
                // The loaded image gets its own copy of its material, so setting the effect amount
                // does not change other images that share the material; the amount is 1 minus
                // progress, e.g. progress 0.25 gives 0.75.
                m_picture.OnPictureLoaded += image =>
                {
                    image.material = new Material(image.material);
                    image.material.SetFloat(k_shaderEffectAmount,1f-m_model.GetProgressPercentage());
                };
                m_picture.Initialise(achievement.m_achievementData.m_pictureID);
            }
        }


        public void SetProgress()
        {
            float progress = m_model.GetProgressPercentage();
            m_progressImage.fillAmount = progress;
            // fillAmount takes the raw 0 to 1 value, while the text rounds, e.g. 0.333 shows
            // "33%".
            m_progressText.SafeText(string.Format(k_percentageFormat, Mathf.RoundToInt(progress * 100f)));
        }

        public void OnAchievementSelected()
        {
            GlobalDirector.Service<AudioService>().PlaySFX(AudioIdentifiers.k_buttonPressed);
            // Raises the model this view was initialised with.
            OnSelected.SafeInvoke(m_model);
        }
    }
}
