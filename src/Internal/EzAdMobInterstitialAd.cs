using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;

namespace Dalralia.Ads.Internal
{
    /// <summary>
    /// This class contains all necessary methods to manage AdMob interstitial ads.
    /// </summary>
    [Serializable]
    public class EzAdMobInterstitialAd
    {
        public UnityEvent OnInterstitialAdLoaded;
        public UnityEvent OnInterstitialAdFailedToLoad;
        public UnityEvent OnInterstitialAdOpening;
        public UnityEvent OnInterstitialAdClosed;
        public UnityEvent OnInterstitialAdLeavingApplication;

        /// <summary>
        /// Stays empty if Initialize returns early; interstitialAd also stays null until a load creates it.
        /// </summary>
        private string adUnitId = string.Empty;
        private AdRequest adReq;
        private InterstitialAd interstitialAd;

        /// <summary>
        /// Called by the EzAds to initailize the interstitial ads on the device.
        /// </summary>
        public void Initialize(AdRequest request)
        {
            // Check if set up is correct or not
            if (AdsSettings.Instance.adMobSettings.enableInterstitialAdAutomaticAdLoading) {
                AdsSettings.Instance.adMobSettings.delayBetweenInterstitialAdLoadAttempts = Mathf.Clamp(AdsSettings.Instance.adMobSettings.delayBetweenInterstitialAdLoadAttempts, 2.0f, 30.0f);
            }

            // Check Ad Unit ID
            if (String.IsNullOrEmpty(AdsSettings.Instance.adMobSettings.androidInterstitialAdId)) {
                EzAds.Instance.ErrorMessage("No Ad unit ID has been configured for the Android interstitial ad!");
                return;
            }
            adUnitId = AdsSettings.Instance.adMobSettings.androidInterstitialAdId;
            adReq = request;

            // Request interstitial ad
            if (AdsSettings.Instance.adMobSettings.enableInterstitialAdAutomaticAdLoading) {
                LoadInterstitialAdImmediately();
            }
        }

        /// <summary>
        /// Load an interstitial ad with no delay.
        /// </summary>
        public void LoadInterstitialAdImmediately()
        {
            EzAds.Instance.DebugMessage("Attempting to load an interstitial ad.");

            // When offline, the failure is raised here without calling the SDK.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                AdFailedToLoadEventArgs eventArgs = new AdFailedToLoadEventArgs();
                eventArgs.Message = "No internet connection.";
                InterstitialAd_OnAdFailedToLoad(null, eventArgs);
                return;
            }

            // An interstitial ad object can load only once, so the previous one is destroyed first
            if (interstitialAd != null) {
                interstitialAd.OnAdLoaded -= InterstitialAd_OnAdLoaded;
                interstitialAd.OnAdFailedToLoad -= InterstitialAd_OnAdFailedToLoad;
                interstitialAd.OnAdOpening -= InterstitialAd_OnAdOpening;
                interstitialAd.OnAdClosed -= InterstitialAd_OnAdClosed;
                interstitialAd.OnAdLeavingApplication -= InterstitialAd_OnAdLeavingApplication;

                interstitialAd.Destroy();
            }

            interstitialAd = new InterstitialAd(adUnitId);

            // Add callbacks
            interstitialAd.OnAdLoaded += InterstitialAd_OnAdLoaded;
            interstitialAd.OnAdFailedToLoad += InterstitialAd_OnAdFailedToLoad;
            interstitialAd.OnAdOpening += InterstitialAd_OnAdOpening;
            interstitialAd.OnAdClosed += InterstitialAd_OnAdClosed;
            interstitialAd.OnAdLeavingApplication += InterstitialAd_OnAdLeavingApplication;

            interstitialAd.LoadAd(adReq);
        }

        #region Misc.Callbacks

        /// <summary>
        /// False until a load has succeeded, and again once the ad has been shown.
        /// </summary>
        public bool IsLoaded()
        {
            return interstitialAd != null && interstitialAd.IsLoaded();
        }

        /// <summary>
        /// Requires an interstitial ad from an earlier load; before that, interstitialAd is null.
        /// </summary>
        public void Show()
        {
            EzAds.Instance.DebugMessage("Showing the interstitial ad.");
            interstitialAd.Show();
        }

        #region AdMob Callbacks

        private void InterstitialAd_OnAdLoaded(object sender, EventArgs e)
        {
            EzAds.Instance.DebugMessage("Interstitial ad callback: ad loaded.");

            OnInterstitialAdLoaded.Invoke();
        }

        /// <summary>
        /// Also called directly with a null sender for the offline case.
        /// </summary>
        private void InterstitialAd_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            EzAds.Instance.DebugMessage("Interstitial ad callback: ad failed to load. Reason: " + e.Message);

            OnInterstitialAdFailedToLoad.Invoke();

            // EzAds invokes the retry, because this class is not a MonoBehaviour and cannot call Invoke itself.
            if (AdsSettings.Instance.adMobSettings.enableInterstitialAdAutomaticAdLoading) {
                EzAds.Instance.Invoke("InterstitialAdLoad", AdsSettings.Instance.adMobSettings.delayBetweenInterstitialAdLoadAttempts);
            }
        }

        private void InterstitialAd_OnAdOpening(object sender, EventArgs e)
        {
            EzAds.Instance.DebugMessage("Interstitial ad callback: ad opening.");

            OnInterstitialAdOpening.Invoke();
        }

        /// <summary>
        /// An interstitial ad shows only once, so with automatic loading the next one loads now.
        /// </summary>
        private void InterstitialAd_OnAdClosed(object sender, EventArgs e)
        {
            EzAds.Instance.DebugMessage("Interstitial ad callback: ad closed.");

            OnInterstitialAdClosed.Invoke();

            if (AdsSettings.Instance.adMobSettings.enableInterstitialAdAutomaticAdLoading) {
                LoadInterstitialAdImmediately();
            }
        }

        private void InterstitialAd_OnAdLeavingApplication(object sender, EventArgs e)
        {
            EzAds.Instance.DebugMessage("Interstitial ad callback: ad leaving application.");

            OnInterstitialAdLeavingApplication.Invoke();
        }
        #endregion
        #endregion
    }
}
