// Stand-in for the ad network SDK behind the framework's AdService: no fill, so no banner or
// interstitial shows, unless a test's own call (GiveInterstitialFill) gives one.
using System;
using UnityEngine;

namespace Ads
{
    public static class AdNetwork
    {
        public static int s_interstitialFill;
        public static int s_interstitialsShown;

        public static void GiveInterstitialFill()
        {
            s_interstitialFill++;
        }

        public static void ShowBanner()
        {
        }

        public static void HideBanner()
        {
        }

        public static bool IsInterstitialLoaded()
        {
            return s_interstitialFill > 0;
        }

        /// <summary>
        /// Shows a loaded interstitial, which the player closes on the next frame. False when none is loaded.
        /// </summary>
        public static bool ShowInterstitial(Action onClosed)
        {
            if (s_interstitialFill <= 0)
            {
                return false;
            }
            s_interstitialFill--;
            s_interstitialsShown++;
            Engine.Post(() =>
            {
                if (onClosed != null)
                {
                    onClosed();
                }
            });
            return true;
        }

        public static void Reset()
        {
            s_interstitialFill = 0;
            s_interstitialsShown = 0;
        }
    }
}
