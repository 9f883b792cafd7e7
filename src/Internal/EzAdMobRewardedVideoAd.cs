using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;

namespace Dalralia.Ads.Internal
{
    /// <summary>
    /// This class contains all necessary methods to manage AdMob rewarded video ads.
    /// </summary>
    [Serializable]
    public class EzAdMobRewardedVideoAd
    {
        public UnityEvent OnRewardedVideoAdLoaded;
        public UnityEvent OnRewardedVideoAdFailedToLoad;
        public UnityEvent OnRewardedVideoAdOpening;
        public UnityEvent OnRewardedVideoAdStarted;
        public UnityEvent OnRewardedVideoAdRewarded;
        public UnityEvent OnRewardedVideoAdClosed;
        public UnityEvent OnRewardedVideoAdLeavingApplication;

        /// <summary>
        /// Stays empty if Initialize returns early.
        /// </summary>
        private string adUnitId = string.Empty;
        private AdRequest adReq;
        /// <summary>
        /// The SDK has one rewarded video ad for the whole app, so its events are hooked only once.
        /// </summary>
        private bool callbacksAdded = false;

        /// <summary>
        /// Called by the EzAds to initailize the rewarded video ads on the device.
        /// </summary>
        public void Initialize(AdRequest request)
        {
            // Check if set up is correct or not
            if (AdsSettings.Instance.adMobSettings.enableRewardedVideoAdAutomaticAdLoading) {
                AdsSettings.Instance.adMobSettings.delayBetweenRewardedVideoAdLoadAttempts = Mathf.Clamp(AdsSettings.Instance.adMobSettings.delayBetweenRewardedVideoAdLoadAttempts, 2.0f, 30.0f);
            }

            // Check Ad Unit ID
            if (String.IsNullOrEmpty(AdsSettings.Instance.adMobSettings.androidRewardedVideoAdId)) {
                EzAds.Instance.ErrorMessage("No Ad unit ID has been configured for the Android rewarded video ad!");
                return;
            }
            adUnitId = AdsSettings.Instance.adMobSettings.androidRewardedVideoAdId;
            adReq = request;

            // Add callbacks
            if (!callbacksAdded) {
                RewardBasedVideoAd.Instance.OnAdLoaded += RewardedVideoAd_OnAdLoaded;
                RewardBasedVideoAd.Instance.OnAdFailedToLoad += RewardedVideoAd_OnAdFailedToLoad;
                RewardBasedVideoAd.Instance.OnAdOpening += RewardedVideoAd_OnAdOpening;
                RewardBasedVideoAd.Instance.OnAdStarted += RewardedVideoAd_OnAdStarted;
                RewardBasedVideoAd.Instance.OnAdRewarded += RewardedVideoAd_OnAdRewarded;
                RewardBasedVideoAd.Instance.OnAdClosed += RewardedVideoAd_OnAdClosed;
                RewardBasedVideoAd.Instance.OnAdLeavingApplication += RewardedVideoAd_OnAdLeavingApplication;
                callbacksAdded = true;
            }

            // Request rewarded video ad
            if (AdsSettings.Instance.adMobSettings.enableRewardedVideoAdAutomaticAdLoading) {
                LoadRewardedVideoAdImmediately();
            }
        }

        /// <summary>
        /// Load a rewarded video ad with no delay.
        /// </summary>
        public void LoadRewardedVideoAdImmediately()
        {
            EzAds.Instance.DebugMessage("Attempting to load a rewarded video ad.");

            // When offline, the failure is raised here without calling the SDK.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                AdFailedToLoadEventArgs eventArgs = new AdFailedToLoadEventArgs();
                eventArgs.Message = "No internet connection.";
                RewardedVideoAd_OnAdFailedToLoad(null, eventArgs);
                return;
            }

            RewardBasedVideoAd.Instance.LoadAd(adReq, adUnitId);
        }

        #region Misc.Callbacks

        public bool IsLoaded()
        {
            return RewardBasedVideoAd.Instance.IsLoaded();
        }

        public void Show()
        {
            EzAds.Instance.DebugMessage("Showing the rewarded video ad.");
            RewardBasedVideoAd.Instance.Show();
        }

        #region AdMob Callbacks

        private void RewardedVideoAd_OnAdLoaded(object sender, EventArgs e)
        {
            EzAds.Instance.DebugMessage("Rewarded video ad callback: ad loaded.");

            OnRewardedVideoAdLoaded.Invoke();
        }

        /// <summary>
        /// Also called directly with a null sender for the offline case.
        /// </summary>
        private void RewardedVideoAd_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            EzAds.Instance.DebugMessage("Rewarded video ad callback: ad failed to load. Reason: " + e.Message);

            OnRewardedVideoAdFailedToLoad.Invoke();

            // EzAds invokes the retry, because this class is not a MonoBehaviour and cannot call Invoke itself.
            if (AdsSettings.Instance.adMobSettings.enableRewardedVideoAdAutomaticAdLoading) {
                EzAds.Instance.Invoke("RewardedVideoAdLoad", AdsSettings.Instance.adMobSettings.delayBetweenRewardedVideoAdLoadAttempts);
            }
        }

        private void RewardedVideoAd_OnAdOpening(object sender, EventArgs e)
        {
            EzAds.Instance.DebugMessage("Rewarded video ad callback: ad opening.");

            OnRewardedVideoAdOpening.Invoke();
        }

        private void RewardedVideoAd_OnAdStarted(object sender, EventArgs e)
        {
            EzAds.Instance.DebugMessage("Rewarded video ad callback: ad started.");

            OnRewardedVideoAdStarted.Invoke();
        }

        private void RewardedVideoAd_OnAdRewarded(object sender, Reward e)
        {
            EzAds.Instance.DebugMessage("Rewarded video ad callback: ad rewarded " + e.Amount + " " + e.Type + ".");

            OnRewardedVideoAdRewarded.Invoke();
        }

        /// <summary>
        /// A rewarded video shows only once, so with automatic loading the next one loads now.
        /// </summary>
        private void RewardedVideoAd_OnAdClosed(object sender, EventArgs e)
        {
            EzAds.Instance.DebugMessage("Rewarded video ad callback: ad closed.");

            OnRewardedVideoAdClosed.Invoke();

            if (AdsSettings.Instance.adMobSettings.enableRewardedVideoAdAutomaticAdLoading) {
                LoadRewardedVideoAdImmediately();
            }
        }

        private void RewardedVideoAd_OnAdLeavingApplication(object sender, EventArgs e)
        {
            EzAds.Instance.DebugMessage("Rewarded video ad callback: ad leaving application.");

            OnRewardedVideoAdLeavingApplication.Invoke();
        }
        #endregion
        #endregion
    }
}
