using System;
using QuickEngine.Core;
using UnityEngine;

namespace Dalralia.Ads.Internal
{
    /// <summary>
    /// This class is a singleton-like ScriptableObject that holds the EzAds' settings for your project.
    /// </summary>
    [Serializable]
    public class AdsSettings : ScriptableObject
    {
        /// <summary>
        /// Serializable so it is stored inline inside the settings asset.
        /// </summary>
        [Serializable]
        public class UnityAdsSettings
        {
            /// <summary>
            /// This flag tells Unity Ads SDK if test ads are enabled or not.
            /// </summary>
            public bool testMode = true;

            /// <summary>
            /// Whether to use Android platform ads or not. If true, androidGameID must be set.
            /// </summary>
            public bool useAndroid = true;

            /// <summary>
            /// Game ID from dashboard for Android platform.
            /// </summary>
            public string androidGameID = string.Empty;

            /// <summary>
            /// Whether to use iOS platform ads or not. If true, iOSGameID must be set.
            /// </summary>
            public bool useIOS = true;

            /// <summary>
            /// Game ID from dashboard for iOS platform.
            /// </summary>
            public string iOSGameID = string.Empty;
        }

        /// <summary>
        /// Stored inline in the AdsSettings asset. At runtime the banner code may write a clamped
        /// retry delay back into this object.
        /// </summary>
        [Serializable]
        public class AdMobSettings
        {
            /// <summary>
            /// Your AdMob App ID for Android. This should be in the form "ca-app-pub-XXXXXXXXXXXXXXXX~YYYYYYYYYY".
            /// </summary>
            public string androidAppId;

            /// <summary>
            /// Your AdMob App ID for iOS. This should be in the form "ca-app-pub-XXXXXXXXXXXXXXXX~ZZZZZZZZZZ".
            /// </summary>
            public string iosAppId;

            /// <summary>
            /// Enable testMode to retrieve test ads during development.
            /// </summary>
            public bool testMode = false;
            /// <summary>
            /// Starts as an empty array rather than null, and Reset restores that.
            /// </summary>
            public string[] testDevices = new string[] { };

            /// <summary>
            /// This flag tells whether the ads should be treated as child-directed or not.
            /// </summary>
            public TagForChildDirectedTreatment tagForChildDirectedTreatment;

            /// <summary>
            /// This flag customizes ads based on the user's  gender.
            /// </summary>
            public Gender gender;

            /// <summary>
            /// The user's birthday. Any value that is not set will default to DateTime.MinValue.
            /// </summary>
            public DateTime birthday = DateTime.MinValue;

            /// <summary>
            /// Optional key value pairs for more ad network specific configurations.
            /// </summary>
            public AdMobExtras[] extras = new AdMobExtras[0];

            /// <summary>
            /// This flag tells whether banner ads are enabled or not in the game.
            /// </summary>
            public bool enableBannerAds = true;

            /// <summary>
            /// Banner Ad configuration
            /// </summary>
            public string androidBannerAdId;
            public string iosBannerAdId;
            public EzAdMobAdSize bannerAdSize;
            public EzAdMobAdPosition bannerAdPosition;
            public bool enableBannerAdAutomaticAdLoading = true;
            /// <summary>
            /// Range limits only the Inspector slider. When automatic loading is on, the banner
            /// code clamps the value again to 2..30 at runtime; for example, 45 becomes 30.
            /// </summary>
            [Range(2, 30)]
            public float delayBetweenBannerAdLoadAttempts = 3.0f;
            /// <summary>
            /// When false, the banner is created hidden and stays hidden until Show is called.
            /// </summary>
            public bool showAdAfterLoading = true;

            /// <summary>
            /// This flag tells whether interstitial ads are enabled or not in the game.
            /// </summary>
            public bool enableInterstitialAds = true;

            /// <summary>
            /// Interstitial Ad configuration
            /// </summary>
            public string androidInterstitialAdId;
            public string iosInterstitialAdId;
            public bool enableInterstitialAdAutomaticAdLoading = true;
            /// <summary>
            /// Same 2 to 30 second Inspector limit as the banner delay.
            /// </summary>
            [Range(2, 30)]
            public float delayBetweenInterstitialAdLoadAttempts = 3.0f;

            /// <summary>
            /// This flag tells whether rewarded video ads are enabled or not in the game.
            /// </summary>
            public bool enableRewardedVideoAds = true;

            /// <summary>
            /// Rewarded Video Ad configuration
            /// </summary>
            public string androidRewardedVideoAdId;
            public string iosRewardedVideoAdId;
            public bool enableRewardedVideoAdAutomaticAdLoading = true;
            [Range(2, 30)]
            public float delayBetweenRewardedVideoAdLoadAttempts = 3.0f;

            /// <summary>
            /// Keywords used for ad targeting.
            /// </summary>
            public string[] keyWords = new string[] { };

            /// <summary>
            /// This method resets the settings to their default values in case user clicks on "reset settings" button.
            /// </summary>
            public void Reset()
            {
                // Unlike the field defaults, a reset turns all three ad types off. Ad unit IDs,
                // app IDs, size, position, delays and the automatic loading flags keep their
                // values.
                enableBannerAds = false;
                enableInterstitialAds = false;
                enableRewardedVideoAds = false;
                testMode = false;
                testDevices = new string[] { };
                tagForChildDirectedTreatment = TagForChildDirectedTreatment.Unkown;
                gender = Gender.Unknown;
                // DateTime.MinValue marks a birthday that is not set.
                birthday = DateTime.MinValue;
                extras = new AdMobExtras[] { };
                keyWords = new string[] { };
            }
        }

        private static AdsSettings _instance;

        /// <summary>
        /// Single instance getter of the plugin settings.
        /// NOTE: This is a regular instance getter, not a singleton one as it loads the existing settings resource but does not create it.
        /// </summary>
        public static AdsSettings Instance
        {
            get
            {
                // Loaded on the first access and cached after that. This getter only loads the
                // existing asset and never creates one.
                if (_instance == null)
                {
                    // The folder and file name must match where the settings asset is stored.
                    _instance = Q.GetResource<AdsSettings>("EZT/Ads/Settings/", "AdsSettings");
                }
                return _instance;
            }
        }

        /// <summary>
        /// For general Unity Ads settings.
        /// </summary>
        public UnityAdsSettings unityAdsSettings;

        /// <summary>
        /// For general AdMob settings.
        /// </summary>
        public AdMobSettings adMobSettings;
    }
}
