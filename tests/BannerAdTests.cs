/*
 * Checks the banner ad path of EzAds through the log that PluginTest captures. It covers how the
 * banner is created with its size and position, and the order of load, show and hide. It also
 * covers the retry timing of a failed load, which PlayerLoop.Run drives while reachability is off
 * line, and adding and removing callbacks. Each test edits the settings before StartPlugin,
 * because Start reads them.
 */
using Dalralia.Ads.Internal;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Dalralia.Ads.Tests
{
    public class BannerAdTests : PluginTest
    {
        /// <summary>
        /// Prefix of every banner log line; the same ad unit ID is what StartTests expects
        /// androidBannerAdId to hold after Reset.
        /// </summary>
        private const string Banner = "Banner ca-app-pub-3940256099942544/6300978111: ";

        [Fact]
        public void BannerLoadsHiddenThenShowsAndHidesWithCustomSizeAndPosition()
        {
            // With automatic loading and show-after-loading both off, Start must log nothing for
            // the banner, so the banner is first created by BannerAdLoad.
            settings.enableBannerAdAutomaticAdLoading = false;
            settings.showAdAfterLoading = false;
            settings.bannerAdSize = new EzAdMobAdSize { adSize = EzAdMobAdSizeEnum.CustomSize, width = 300, height = 100 };
            settings.bannerAdPosition = new EzAdMobAdPosition { adPosition = EzAdMobAdPositionEnum.Custom, x = 10, y = 20 };
            EzAds ads = StartPlugin();
            Assert.DoesNotContain(Banner, log.ToString());

            ads.BannerAdLoad();
            ads.BannerAdShow();
            ads.BannerAdHide();
            // The first "hidden" comes straight after "loading" because showAdAfterLoading is off;
            // the custom size and position are logged as 300x100 at (10, 20).
            AssertLoggedInOrder(Banner + "created, 300x100 at (10, 20)", Banner + "loading", Banner + "hidden", Banner + "shown", Banner + "hidden");
        }

        [Fact]
        public void PresetSizeAndPositionGoToTheBannerAndGetAdWidthAndHeightGivesTheirDimensions()
        {
            // Only the enum fields change here: a preset size is logged by its dimensions and a
            // preset position by its name, not by x and y.
            settings.bannerAdSize.adSize = EzAdMobAdSizeEnum.Leaderboard;
            settings.bannerAdPosition.adPosition = EzAdMobAdPositionEnum.TopRight;
            StartPlugin();

            Assert.Contains(Banner + "created, 728x90 at TopRight", log.ToString());
            Assert.Equal(new Vector2(728, 90), EzAdMobAdSize.GetAdWidthAndHeight(EzAdMobAdSizeEnum.Leaderboard));
            // CustomSize has no fixed dimensions, so GetAdWidthAndHeight gives zero for it.
            Assert.Equal(new Vector2(0, 0), EzAdMobAdSize.GetAdWidthAndHeight(EzAdMobAdSizeEnum.CustomSize));
        }

        [Fact]
        public void FailedBannerLoadRetriesAfterTheClampedDelay()
        {
            // 45 is above the allowed range, and the value held in settings after start is 30
            // (asserted below); off line, every load attempt fails.
            settings.delayBetweenBannerAdLoadAttempts = 45;
            Application.internetReachability = NetworkReachability.NotReachable;
            EzAds ads = StartPlugin();
            Assert.Equal(30, settings.delayBetweenBannerAdLoadAttempts);
            int failed = 0, loaded = 0;
            ads.BannerAdAddCallback(EzAds.AdCallback.OnAdFailedToLoad, () => failed++);
            ads.BannerAdAddCallback(EzAds.AdCallback.OnAdLoaded, () => loaded++);

            // No failure is counted by 29.5 s, and one is counted once the clock reaches 30 s, the
            // clamped delay.
            PlayerLoop.Run(29.5f);
            Assert.Equal(0, failed);
            PlayerLoop.Run(0.5f);
            Assert.Equal(1, failed);
            // Back on line, the next attempt, another 30 s later, loads.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerLoop.Run(30);
            Assert.Equal(1, loaded);
        }

        [Fact]
        public void BannerCallbacksFireUntilRemovedAndRewardedVideoOnesAreRefused()
        {
            EzAds ads = StartPlugin();
            int loaded = 0;
            // The same delegate instance is kept so that RemoveListener can match it; a second
            // lambda would not compare equal.
            UnityAction listener = () => loaded++;
            ads.BannerAdAddCallback(EzAds.AdCallback.OnAdLoaded, listener);
            ads.BannerAdLoad();
            ads.BannerAdRemoveCallback(EzAds.AdCallback.OnAdLoaded, listener);
            ads.BannerAdLoad();
            // Only the first load is counted, as the listener was removed before the second.
            Assert.Equal(1, loaded);

            // Rewarded video callback kinds are refused for a banner on both add and remove, and
            // each logs its own error.
            ads.BannerAdAddCallback(EzAds.AdCallback.RVideo_OnAdStarted, listener);
            ads.BannerAdRemoveCallback(EzAds.AdCallback.RVideo_OnAdRewarded, listener);
            Assert.Contains("Error: [EZ][Ads] OnAdStarted callbacks can only be set for rewarded video ads!", log.ToString());
            Assert.Contains("Error: [EZ][Ads] OnAdRewarded callbacks can only be set for rewarded video ads!", log.ToString());
        }
    }
}
