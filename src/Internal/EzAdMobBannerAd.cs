using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;

namespace Dalralia.Ads.Internal
{
    /// <summary>
    /// This class contains all necessary methods to manage AdMob banner ads.
    /// </summary>
    [Serializable]
    public class EzAdMobBannerAd
    {
        public UnityEvent OnBannerAdLoaded;
        public UnityEvent OnBannerAdFailedToLoad;
        public UnityEvent OnBannerAdOpening;
        public UnityEvent OnBannerAdClosed;
        public UnityEvent OnBannerAdLeavingApplication;

        /// <summary>
        /// Stays empty if Initialize returns early; bannerAd also stays null until a load creates
        /// it.
        /// </summary>
        private string adUnitId = string.Empty;
        private AdRequest adReq;
        private BannerView bannerAd;

        /// <summary>
        /// Called by the EzAds to initailize the banner ads on the device.
        /// </summary>
        public void Initialize(AdRequest request)
        {
            // Check if set up is correct or not
            if (AdsSettings.Instance.adMobSettings.enableBannerAdAutomaticAdLoading) {
                // Writes the clamped value back into the shared settings object, so later retries
                // use it. This is skipped when automatic loading is off.
                AdsSettings.Instance.adMobSettings.delayBetweenBannerAdLoadAttempts = Mathf.Clamp(AdsSettings.Instance.adMobSettings.delayBetweenBannerAdLoadAttempts, 2.0f, 30.0f);
            }

            // Check Ad Unit ID and banner ad type
            if (String.IsNullOrEmpty(AdsSettings.Instance.adMobSettings.androidBannerAdId)) {
                // Without an Android ad unit ID, Initialize stops here: no ID or request is stored
                // and nothing loads.
                EzAds.Instance.ErrorMessage("No Ad unit ID has been configured for the Android banner ad!");
                return;
            }
            // Both must be set before any load, because every later load reuses this ID and
            // request.
            adUnitId = AdsSettings.Instance.adMobSettings.androidBannerAdId;
            adReq = request;

            // Request banner ad
            if (AdsSettings.Instance.adMobSettings.enableBannerAdAutomaticAdLoading) {
                LoadBannerAdImmediately();
            }
        }

        /// <summary>
        /// Load a banner ad with no delay.
        /// </summary>
        public void LoadBannerAdImmediately()
        {
            EzAds.Instance.DebugMessage("Attempting to load a banner ad.");

            // When offline, the failure is raised here without calling the SDK. With automatic
            // loading on, this schedules the next attempt, so retries repeat every delay seconds
            // until a connection appears.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                AdFailedToLoadEventArgs eventArgs = new AdFailedToLoadEventArgs();
                eventArgs.Message = "No internet connection.";
                BannerAd_OnAdFailedToLoad(null, eventArgs);
                return;
            }
            
            // In case banner ad object was already created, destroy it first
            if (bannerAd != null) {
                // If we don't do this; AdMob SDK compains that we are trying to start a new banner ad instance when there is already an existing one.
                // It makes the app crash on iOS because of this.
                bannerAd.OnAdLoaded -= BannerAd_OnAdLoaded;
                bannerAd.OnAdFailedToLoad -= BannerAd_OnAdFailedToLoad;
                bannerAd.OnAdOpening -= BannerAd_OnAdOpening;
                bannerAd.OnAdClosed -= BannerAd_OnAdClosed;
                bannerAd.OnAdLeavingApplication -= BannerAd_OnAdLeavingApplication;

                // Destroy previous banner ad object
                bannerAd.Destroy();
            }

            // Custom uses the x and y from the settings. Every other option maps through
            // GetAdPositionForAdMob.
            if(AdsSettings.Instance.adMobSettings.bannerAdPosition.adPosition == EzAdMobAdPositionEnum.Custom)
            {
                bannerAd = new BannerView(adUnitId, AdsSettings.Instance.adMobSettings.bannerAdSize.GetAdSizeForAdMob(), AdsSettings.Instance.adMobSettings.bannerAdPosition.x, AdsSettings.Instance.adMobSettings.bannerAdPosition.y);
            }
            else {
                bannerAd = new BannerView(adUnitId, AdsSettings.Instance.adMobSettings.bannerAdSize.GetAdSizeForAdMob(), AdsSettings.Instance.adMobSettings.bannerAdPosition.GetAdPositionForAdMob());
            }

            // Add callbacks
            bannerAd.OnAdLoaded += BannerAd_OnAdLoaded;
            bannerAd.OnAdFailedToLoad += BannerAd_OnAdFailedToLoad;
            bannerAd.OnAdOpening += BannerAd_OnAdOpening;
            bannerAd.OnAdClosed += BannerAd_OnAdClosed;
            bannerAd.OnAdLeavingApplication += BannerAd_OnAdLeavingApplication;

            // Start loading the ad and show it if the user configured it so
            bannerAd.LoadAd(adReq);
            // Show or Hide runs right after LoadAd starts, before the load result arrives.
            if(AdsSettings.Instance.adMobSettings.showAdAfterLoading)
            {
                bannerAd.Show();
            }
            else
            {
                bannerAd.Hide();
            }
        }

        #region Misc.Callbacks

        /// <summary>
        /// A zero delay loads synchronously. Any other delay goes through EzAds, because this class
        /// is not a MonoBehaviour and cannot call Invoke itself.
        /// </summary>
        private void LoadBannerAdWithDelay(float delay = 0)
        {
            if (delay == 0) {
                LoadBannerAdImmediately();
            }
            else {
                // Invoke looks the method up by name, so renaming EzAds.BannerAdLoad stops retries
                // without a compile error. The retry runs through EzAdMobSupport.LoadBannerAd.
                EzAds.Instance.Invoke("BannerAdLoad", delay);
            }
        }

        /// <summary>
        /// Requires a banner view from an earlier load; before that, bannerAd is null.
        /// </summary>
        public void Show()
        {
            EzAds.Instance.DebugMessage("Showing the banner ad.");
            bannerAd.Show();
        }

        public void Hide()
        {
            EzAds.Instance.DebugMessage("Hiding the banner ad.");
            bannerAd.Hide();
        }

        #region AdMob Callbacks

        private void BannerAd_OnAdLoaded(object sender, EventArgs e)
        {
            EzAds.Instance.DebugMessage("Banner ad callback: ad loaded.");
            
            OnBannerAdLoaded.Invoke();
        }

        /// <summary>
        /// Also called directly with a null sender for the offline case.
        /// </summary>
        private void BannerAd_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            EzAds.Instance.DebugMessage("Banner ad callback: ad failed to load. Reason: " + e.Message);

            OnBannerAdFailedToLoad.Invoke();

            // For example, with a delay of 3, each failure waits 3 seconds and tries again, with
            // no limit on attempts.
            if (AdsSettings.Instance.adMobSettings.enableBannerAdAutomaticAdLoading) {
                LoadBannerAdWithDelay(AdsSettings.Instance.adMobSettings.delayBetweenBannerAdLoadAttempts);
            }
        }

        private void BannerAd_OnAdOpening(object sender, EventArgs e)
        {
            EzAds.Instance.DebugMessage("Banner ad callback: ad opening.");
            
            OnBannerAdOpening.Invoke();
        }

        private void BannerAd_OnAdClosed(object sender, EventArgs e)
        {
            EzAds.Instance.DebugMessage("Banner ad callback: ad closed.");
            
            OnBannerAdClosed.Invoke();
        }

        private void BannerAd_OnAdLeavingApplication(object sender, EventArgs e)
        {
            EzAds.Instance.DebugMessage("Banner ad callback: ad leaving application.");
            
            OnBannerAdLeavingApplication.Invoke();
        }
        #endregion
        #endregion
    }
}
