using CoreFramework;

namespace FrameworkOverlay
{
    /// <summary>
    /// The player's consent to personalised ads. Nothing asks for it here, so it stays off.
    /// </summary>
    public class LegalService : Service
    {
        bool m_personalisedAdsEnabled;

        public bool PersonalisedAdsEnabled
        {
            get { return m_personalisedAdsEnabled; }
        }
    }
}
