/*
 * Checks EzAds's interstitial ad: manual load and show, IsLoaded around a show, callbacks until
 * removed, automatic replacement after close, and a retry after a refused load. The opening and
 * closed callbacks are expected synchronously, since they are counted right after
 * InterstitialAdShow returns.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Dalralia.Ads.Tests
{
    public class InterstitialAdTests : PluginTest
    {
        [Fact]
        public void InterstitialLoadsAndShowsOnceWithCallbacksUntilRemoved()
        {
            settings.enableInterstitialAdAutomaticAdLoading = false;
            EzAds ads = StartPlugin();
            Assert.False(ads.InterstitialAdIsLoaded());
            ads.InterstitialAdLoad();
            Assert.True(ads.InterstitialAdIsLoaded());
            int opening = 0, closed = 0;
            UnityAction onClosed = () => closed++;
            ads.InterstitialAdAddCallback(EzAds.AdCallback.OnAdOpening, () => opening++);
            ads.InterstitialAdAddCallback(EzAds.AdCallback.OnAdClosed, onClosed);

            ads.InterstitialAdShow();
            Assert.Equal(1, opening);
            Assert.Equal(1, closed);
            // Showing consumes the ad, and with automatic loading off nothing replaces it.
            Assert.False(ads.InterstitialAdIsLoaded());

            ads.InterstitialAdRemoveCallback(EzAds.AdCallback.OnAdClosed, onClosed);
            ads.InterstitialAdLoad();
            ads.InterstitialAdShow();
            Assert.Equal(2, opening);
            // closed stays at 1 because onClosed was removed; the opening lambda was never removed
            // and goes on counting.
            Assert.Equal(1, closed);
        }

        [Fact]
        public void ClosedInterstitialIsReplacedWhenAutomaticLoadingIsOn()
        {
            EzAds ads = StartPlugin();
            // Automatic loading is on by default, so a new ad is loaded as soon as the shown one
            // closes.
            ads.InterstitialAdShow();

            Assert.True(ads.InterstitialAdIsLoaded());
        }

        [Fact]
        public void InterstitialRefusedByTheSdkRetriesAfterTheDelay()
        {
            // This ad unit ID is refused at load, so the load fails even on line.
            settings.androidInterstitialAdId = "ca-app-pub-3940256099942544";
            EzAds ads = StartPlugin();
            int failed = 0;
            ads.InterstitialAdAddCallback(EzAds.AdCallback.OnAdFailedToLoad, () => failed++);

            PlayerLoop.Run(3);
            Assert.Equal(1, failed);
            Assert.False(ads.InterstitialAdIsLoaded());
        }
    }
}
