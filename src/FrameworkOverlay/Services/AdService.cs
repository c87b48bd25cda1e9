using System;
using Ads;
using CoreFramework;
using UnityEngine;

namespace FrameworkOverlay
{
    /// <summary>
    /// Banner and interstitial ads from the ad network. Once ads are disabled nothing shows.
    /// </summary>
    public class AdService : Service
    {
        public bool m_adsDisabled { get; private set; }
        public bool m_bannerShown { get; private set; }

        public void ShowBanner()
        {
            if (m_adsDisabled)
            {
                return;
            }
            m_bannerShown = true;
            AdNetwork.ShowBanner();
        }

        public void HideBanner()
        {
            m_bannerShown = false;
            AdNetwork.HideBanner();
        }

        public void DisableAds()
        {
            HideBanner();
            m_adsDisabled = true;
        }

        public bool AreInterstitialAdsReady()
        {
            return !m_adsDisabled && AdNetwork.IsInterstitialLoaded();
        }

        /// <summary>
        /// onFinished runs when the ad closes, or on the next frame when none shows.
        /// </summary>
        public void ShowInterstitial(Action onFinished)
        {
            if (m_adsDisabled || !AdNetwork.ShowInterstitial(onFinished))
            {
                GlobalDirector.CallAfterSeconds(0f, onFinished);
            }
        }
    }
}
