/*
 * String constants naming metrics parameters, user events, acquisition sources and ad channels,
 * plus a table mapping ad channels to acquisition sources. The fields are static readonly rather
 * than const, so their values are read at run time and cannot be used as switch case labels or
 * attribute arguments.
 */
using System.Collections.Generic;

namespace FrameworkOverlay
{
    public class MetricsIdentifiers
    {
        //metrics parameters
        public static readonly string k_typeAchievement = "Achievement";
        public static readonly string k_typeConversion = "Conversion";
        public static readonly string k_typeGameplay = "Gameplay";
        public static readonly string k_typePurchase = "Purchase";
        public static readonly string k_typeReward = "Reward";

        public static readonly string k_dailyReward = "DailyReward";
        public static readonly string k_dailyChallenge = "DailyChallenge";
        public static readonly string k_hint = "Hint";
        public static readonly string k_levelUnlock = "LevelUnlock";
        public static readonly string k_levelPack = "LevelPack";
        public static readonly string k_video = "Video";

        //metrics user events
        public static readonly string k_playerCrossPromoPlay = "player_crossPromo_play";
        public static readonly string k_finishedTutorial = "TutorialDone";

        //acquisition types
        public static readonly string k_acquisitionAdWords = "AdWords";
        public static readonly string k_acquisitionAppLike = "AppLike";
        public static readonly string k_acquisitionFacebook = "Facebook";
        public static readonly string k_acquisitionGoogleAds = "GoogleAds";

        //ad events - for acquisition tracking
        public static readonly string k_channelDisplay = "Display";
        public static readonly string k_channelYouTube = "YouTube";

        /// <summary>
        /// Display and YouTube both map to GoogleAds; indexing with any other channel throws
        /// KeyNotFoundException. readonly fixes only the reference, so entries can still be changed
        /// at run time.
        /// </summary>
        public static readonly Dictionary<string, string> k_channelsToAcquisition = new Dictionary<string, string>()
        {
            {k_channelDisplay, k_acquisitionGoogleAds},
            {k_channelYouTube, k_acquisitionGoogleAds}
        };
        
    }
}
