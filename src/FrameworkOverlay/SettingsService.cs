using System.Collections.Generic;
using CoreFramework;
using CoreFramework.Json;

namespace FrameworkOverlay
{
    /// <summary>
    /// Framework settings. There is no settings source here, so LoadSettings gets an empty
    /// dictionary at initialisation; a game's subclass reads its own entries there.
    /// </summary>
    public class SettingsService : Service
    {
        protected bool m_facebookInvitesEnabled = true;

        public SettingsService()
        {
        }

        public override void Initialise()
        {
            LoadSettings(new JsonDictionary());
        }

        protected virtual void LoadSettings(Dictionary<string, object> jsonData)
        {
        }
    }
}
