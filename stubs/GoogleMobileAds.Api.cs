// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api, its 3.x API): no ads are
// fetched or drawn. Each call writes one Debug.Log line saying what it did to which ad unit; a load
// succeeds when the ad unit ID has AdMob's form and fails otherwise. Events are raised at once, on
// the caller's thread. Only the members that EzAds calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            // Only logs in this stub, while the Google Mobile Ads plug-in starts its SDK with this
            // call.
            Debug.Log("MobileAds: initialized for app " + appId);
        }
    }

    public enum Gender
    {
        Unknown,
        Male,
        Female
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        private readonly Builder builder;

        private AdRequest(Builder builder)
        {
            this.builder = builder;
        }

        public override string ToString()
        {
            return "test devices [" + string.Join(", ", builder.testDevices) + "], keywords [" + string.Join(", ", builder.keywords)
                + "], gender " + (builder.gender?.ToString() ?? "unset")
                + ", birthday " + (builder.birthday?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ?? "unset")
                + ", child-directed " + (builder.childDirected?.ToString() ?? "unset")
                + ", extras [" + string.Join(", ", builder.extras.Select(extra => extra.Key + "=" + extra.Value)) + "]";
        }

        public class Builder
        {
            internal readonly List<string> testDevices = new List<string>();
            internal readonly List<string> keywords = new List<string>();
            internal readonly Dictionary<string, string> extras = new Dictionary<string, string>();
            internal Gender? gender;
            internal DateTime? birthday;
            internal bool? childDirected;

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public Builder AddKeyword(string keyword)
            {
                keywords.Add(keyword);
                return this;
            }

            public Builder SetGender(Gender gender)
            {
                this.gender = gender;
                return this;
            }

            public Builder SetBirthday(DateTime birthday)
            {
                this.birthday = birthday;
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                childDirected = tagForChildDirectedTreatment;
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                extras[key] = value;
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }

        private static readonly Regex AdUnitIdForm = new Regex(@"^ca-app-pub-\d+/\d+$");

        /// <summary>
        /// Logs a load and returns why it fails, or null when the ad unit ID has AdMob's form.
        /// </summary>
        internal string Load(string ad, string adUnitId)
        {
            Debug.Log(ad + " " + adUnitId + ": loading with " + this);
            return AdUnitIdForm.IsMatch(adUnitId ?? string.Empty) ? null : "Invalid ad unit ID: " + adUnitId;
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        /// <summary>
        /// Zero by zero: the width of the screen and a height that follows it.
        /// </summary>
        public static readonly AdSize SmartBanner = new AdSize(0, 0);

        private readonly int width;
        private readonly int height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            return this == SmartBanner ? "smart banner" : width + "x" + height;
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : this(adUnitId, adSize, position.ToString()) { }

        public BannerView(string adUnitId, AdSize adSize, int x, int y) : this(adUnitId, adSize, "(" + x + ", " + y + ")") { }

        private BannerView(string adUnitId, AdSize adSize, string position)
        {
            this.adUnitId = adUnitId;
            Debug.Log("Banner " + adUnitId + ": created, " + adSize + " at " + position);
        }

        public void LoadAd(AdRequest request)
        {
            string error = request.Load("Banner", adUnitId);
            if (error == null) {
                // This stub raises the event before LoadAd returns. In the Google Mobile Ads
                // plug-in, load events arrive later, once the ad request has been answered.
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error });
            }
        }

        public void Show()
        {
            Debug.Log("Banner " + adUnitId + ": shown");
        }

        public void Hide()
        {
            Debug.Log("Banner " + adUnitId + ": hidden");
        }

        public void Destroy()
        {
            Debug.Log("Banner " + adUnitId + ": destroyed");
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
            Debug.Log("Interstitial " + adUnitId + ": created");
        }

        public void LoadAd(AdRequest request)
        {
            string error = request.Load("Interstitial", adUnitId);
            loaded = error == null;
            if (loaded) {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error });
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// The person sees the ad and closes it; it is then used up.
        /// </summary>
        public void Show()
        {
            if (!loaded) {
                Debug.Log("Interstitial " + adUnitId + ": not shown, no ad is loaded");
                return;
            }
            Debug.Log("Interstitial " + adUnitId + ": shown and closed");
            loaded = false;
            // In this stub opening and closed follow at once, unlike the plug-in, where closed
            // comes only when the user dismisses the ad. This stub never raises
            // OnAdLeavingApplication.
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            Debug.Log("Interstitial " + adUnitId + ": destroyed");
            loaded = false;
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        /// <summary>
        /// One rewarded video ad for the whole app.
        /// </summary>
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private string loadedAdUnitId;

        private RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            string error = request.Load("Rewarded video", adUnitId);
            loadedAdUnitId = error == null ? adUnitId : null;
            if (error == null) {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error });
            }
        }

        public bool IsLoaded()
        {
            return loadedAdUnitId != null;
        }

        /// <summary>
        /// The person watches the video to the end and is rewarded with one unit; the video is then
        /// used up.
        /// </summary>
        public void Show()
        {
            if (loadedAdUnitId == null) {
                Debug.Log("Rewarded video: not shown, no video is loaded");
                return;
            }
            Debug.Log("Rewarded video " + loadedAdUnitId + ": shown, watched to the end and closed");
            loadedAdUnitId = null;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // This stub always reports a reward of amount 1 and type "reward". The plug-in reports
            // the reward that is set up for the ad unit.
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
