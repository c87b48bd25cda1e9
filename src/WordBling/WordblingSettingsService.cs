/*
 * Settings service that turns Facebook invites off when constructed and ignores any JSON passed to
 * LoadSettings.
 */
using CoreFramework.Json;
using FrameworkOverlay;
using System.Collections.Generic;

namespace WordBling
{
    public sealed class WordblingSettingsService : SettingsService
    {
        public WordblingSettingsService()
        {
            m_facebookInvitesEnabled = false;
        }

        protected override void LoadSettings(Dictionary<string, object> jsonData)
        {
        }

    }
}
