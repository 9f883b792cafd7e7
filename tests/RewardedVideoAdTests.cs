/*
 * Checks EzAds's rewarded video ad. A manual load and show fire the started and rewarded
 * callbacks, and after both callbacks are removed nothing more is counted. A load that fails off
 * line succeeds once reachability returns. PlayerLoop.Run advances the clock that the retry waits
 * on.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Dalralia.Ads.Tests
{
    public class RewardedVideoAdTests : PluginTest
    {
        [Fact]
        public void RewardedVideoShowsWithStartedAndRewardedCallbacksUntilRemoved()
        {
            // Without automatic loading, only RewardedVideoAdLoad loads an ad, so IsLoaded being
            // false after the show proves the show consumed it.
            settings.enableRewardedVideoAdAutomaticAdLoading = false;
            EzAds ads = StartPlugin();
            ads.RewardedVideoAdLoad();
            Assert.True(ads.RewardedVideoAdIsLoaded());
            int started = 0, rewarded = 0;
            UnityAction onStarted = () => started++;
            UnityAction onRewarded = () => rewarded++;
            ads.RewardedVideoAdAddCallback(EzAds.AdCallback.RVideo_OnAdStarted, onStarted);
            ads.RewardedVideoAdAddCallback(EzAds.AdCallback.RVideo_OnAdRewarded, onRewarded);

            ads.RewardedVideoAdShow();
            Assert.Equal(1, started);
            Assert.Equal(1, rewarded);
            Assert.False(ads.RewardedVideoAdIsLoaded());

            ads.RewardedVideoAdRemoveCallback(EzAds.AdCallback.RVideo_OnAdStarted, onStarted);
            ads.RewardedVideoAdRemoveCallback(EzAds.AdCallback.RVideo_OnAdRewarded, onRewarded);
            ads.RewardedVideoAdLoad();
            ads.RewardedVideoAdShow();
            Assert.Equal(1, started);
            Assert.Equal(1, rewarded);
            // Unlike on the banner, the rewarded callback kinds are accepted here, so no error is
            // logged.
            Assert.DoesNotContain("Error", log.ToString());
        }

        [Fact]
        public void RewardedVideoFailedOfflineRetriesAfterTheDelay()
        {
            Application.internetReachability = NetworkReachability.NotReachable;
            EzAds ads = StartPlugin();
            int failed = 0, loaded = 0;
            ads.RewardedVideoAdAddCallback(EzAds.AdCallback.OnAdFailedToLoad, () => failed++);
            ads.RewardedVideoAdAddCallback(EzAds.AdCallback.OnAdLoaded, () => loaded++);

            // Off line, the first 3 seconds yield one failure; after reachability is restored, the
            // next 3 seconds yield one load.
            PlayerLoop.Run(3);
            Assert.Equal(1, failed);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerLoop.Run(3);
            Assert.Equal(1, loaded);
        }
    }
}
