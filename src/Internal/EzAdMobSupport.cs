using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Dalralia.Ads.Internal
{
    /// <summary>
    /// This component initializes AdMob and hands every ad call of EzAds to the banner, interstitial or rewarded video ad.
    /// It must sit on the same GameObject as EzAds.
    /// </summary>
    [DisallowMultipleComponent]
    public class EzAdMobSupport : MonoBehaviour
    {
        public EzAdMobBannerAd bannerAd;
        public EzAdMobInterstitialAd interstitialAd;
        public EzAdMobRewardedVideoAd rewardedVideoAd;

        private bool isInitialized = false;

        /// <summary>
        /// Initializes the AdMob SDK and every ad type that is enabled in the settings, all with one ad request.
        /// </summary>
        public void Initialize()
        {
            AdsSettings.AdMobSettings settings = AdsSettings.Instance.adMobSettings;
            // Without an Android app ID nothing is initialized.
            if (String.IsNullOrEmpty(settings.androidAppId)) {
                EzAds.Instance.ErrorMessage("No App ID has been configured for Android!");
                return;
            }
            MobileAds.Initialize(settings.androidAppId);

            AdRequest request = CreateAdRequest(settings);
            if (settings.enableBannerAds) {
                bannerAd.Initialize(request);
            }
            if (settings.enableInterstitialAds) {
                interstitialAd.Initialize(request);
            }
            if (settings.enableRewardedVideoAds) {
                rewardedVideoAd.Initialize(request);
            }
            isInitialized = true;
        }

        /// <summary>
        /// Builds the ad request that every ad load uses from the targeting settings.
        /// </summary>
        private AdRequest CreateAdRequest(AdsSettings.AdMobSettings settings)
        {
            AdRequest.Builder builder = new AdRequest.Builder();
            if (settings.testMode) {
                builder.AddTestDevice(AdRequest.TestDeviceSimulator);
                foreach (string testDevice in settings.testDevices) {
                    builder.AddTestDevice(testDevice);
                }
            }
            foreach (string keyWord in settings.keyWords) {
                builder.AddKeyword(keyWord);
            }
            if (settings.gender != Gender.Unknown) {
                builder.SetGender(settings.gender == Gender.Male ? GoogleMobileAds.Api.Gender.Male : GoogleMobileAds.Api.Gender.Female);
            }
            // DateTime.MinValue marks a birthday that is not set.
            if (settings.birthday != DateTime.MinValue) {
                builder.SetBirthday(settings.birthday);
            }
            if (settings.tagForChildDirectedTreatment != TagForChildDirectedTreatment.Unkown) {
                builder.TagForChildDirectedTreatment(settings.tagForChildDirectedTreatment == TagForChildDirectedTreatment.ChildDirected);
            }
            foreach (AdMobExtras extra in settings.extras) {
                builder.AddExtra(extra.key, extra.value);
            }
            return builder.Build();
        }

        public bool IsInitialized()
        {
            return isInitialized;
        }

        #region Banner
        /// <summary>
        /// Loads a banner ad at once. This is also how the delayed retries of a failed load arrive.
        /// </summary>
        public void LoadBannerAd()
        {
            bannerAd.LoadBannerAdImmediately();
        }

        public void ShowBannerAd()
        {
            bannerAd.Show();
        }

        public void HideBannerAd()
        {
            bannerAd.Hide();
        }
        #endregion

        #region Interstitial
        public void LoadInterstitialAd()
        {
            interstitialAd.LoadInterstitialAdImmediately();
        }

        public bool InterstitialAdIsLoaded()
        {
            return interstitialAd.IsLoaded();
        }

        public void ShowInterstitialAd()
        {
            interstitialAd.Show();
        }
        #endregion

        #region RewardedVideo
        public void LoadRewardedVideoAd()
        {
            rewardedVideoAd.LoadRewardedVideoAdImmediately();
        }

        public bool RewardedVideoAdIsLoaded()
        {
            return rewardedVideoAd.IsLoaded();
        }

        public void ShowRewardedVideoAd()
        {
            rewardedVideoAd.Show();
        }
        #endregion
    }
}
