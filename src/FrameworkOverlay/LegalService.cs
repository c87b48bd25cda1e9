using CoreFramework;
using UnityEngine;

namespace FrameworkOverlay
{
    /// <summary>
    /// The player's consent to personalised ads, kept in PlayerPrefs; off until given.
    /// </summary>
    public class LegalService : Service
    {
        const string k_keyPersonalisedAds = "Legal_PersonalisedAds";

        public bool PersonalisedAdsEnabled
        {
            get { return PlayerPrefs.GetInt(k_keyPersonalisedAds, 0) == 1; }
        }
    }
}
