/*
 * Checks EzAds start-up: automatic and manual Initialize, the errors for a missing app ID or ad
 * unit ID, and the ad request built from the targeting settings. It also covers Reset's defaults,
 * the single-instance rule, debug and error logging, and Instance before and after quitting.
 * Settings are changed before StartPlugin so that Start sees them.
 */
using System;
using System.Reflection;
using System.Runtime.Loader;
using Dalralia.Ads.Internal;
using UnityEngine;
using Xunit;

namespace Dalralia.Ads.Tests
{
    public class StartTests : PluginTest
    {
        private const string BannerAdId = "ca-app-pub-3940256099942544/6300978111";

        [Fact]
        public void StartInitializesEveryAdTypeFromTheSettingsResource()
        {
            // With testMode off the device list does not reach the request, which logs "test
            // devices []"; compare the test below, where testMode gives [SIMULATOR, device-1].
            settings.testDevices = new[] { "device-1" };
            EzAds ads = StartPlugin();

            Assert.True(ads.IsInitialized());
            // MobileAds is initialized first; then the banner is created, loaded and shown, before
            // the interstitial and rewarded video loads.
            AssertLoggedInOrder(
                "MobileAds: initialized for app ca-app-pub-3940256099942544~3347511713",
                "Banner " + BannerAdId + ": created, 320x50 at Bottom",
                "Banner " + BannerAdId + ": loading with test devices [], keywords [], gender unset, birthday unset, child-directed unset, extras []",
                "Banner " + BannerAdId + ": shown",
                "Interstitial ca-app-pub-3940256099942544/1033173712: loading",
                "Rewarded video ca-app-pub-3940256099942544/5224354917: loading");
            Assert.True(ads.InterstitialAdIsLoaded());
            Assert.True(ads.RewardedVideoAdIsLoaded());
        }

        [Fact]
        public void InitializeWaitsForTheGameWhenAutoInitializationIsOff()
        {
            // With autoInitialization off, Start leaves initialization to an explicit Initialize
            // call.
            EzAds ads = StartPlugin(autoInitialization: false);
            Assert.False(ads.IsInitialized());

            ads.Initialize();
            Assert.True(ads.IsInitialized());
        }

        [Fact]
        public void InitializeWithoutAppIdLogsAnErrorAndInitializesNothing()
        {
            // An empty app ID stops initialization before any MobileAds step, so no line mentions
            // MobileAds.
            settings.androidAppId = string.Empty;
            EzAds ads = StartPlugin();

            Assert.False(ads.IsInitialized());
            Assert.Contains("Error: [EZ][Ads] No App ID has been configured for Android!", log.ToString());
            Assert.DoesNotContain("MobileAds", log.ToString());
        }

        [Fact]
        public void EachAdTypeWithoutAnAndroidAdUnitIdLogsAnErrorAndLoadsNothing()
        {
            // Each null ID gets its own error, and no ad type logs "loading".
            settings.androidBannerAdId = null;
            settings.androidInterstitialAdId = null;
            settings.androidRewardedVideoAdId = null;
            StartPlugin();

            Assert.Contains("Error: [EZ][Ads] No Ad unit ID has been configured for the Android banner ad!", log.ToString());
            Assert.Contains("Error: [EZ][Ads] No Ad unit ID has been configured for the Android interstitial ad!", log.ToString());
            Assert.Contains("Error: [EZ][Ads] No Ad unit ID has been configured for the Android rewarded video ad!", log.ToString());
            Assert.DoesNotContain("loading", log.ToString());
        }

        [Fact]
        public void EveryAdLoadUsesTheRequestBuiltFromTheSettings()
        {
            settings.testMode = true;
            settings.testDevices = new[] { "device-1" };
            settings.keyWords = new[] { "games", "puzzles" };
            settings.gender = Gender.Female;
            settings.birthday = new DateTime(2000, 1, 2);
            settings.tagForChildDirectedTreatment = TagForChildDirectedTreatment.NotChildDirected;
            settings.extras = new[] { new AdMobExtras { key = "max_ad_content_rating", value = "G" } };
            StartPlugin();

            // Test mode puts SIMULATOR before the configured device. The birthday prints as
            // yyyy-MM-dd, NotChildDirected as False, and each extra as key=value.
            string request = ": loading with test devices [SIMULATOR, device-1], keywords [games, puzzles], gender Female, birthday 2000-01-02, child-directed False, extras [max_ad_content_rating=G]";
            AssertLoggedInOrder(
                "Banner " + BannerAdId + request,
                "Interstitial ca-app-pub-3940256099942544/1033173712" + request,
                "Rewarded video ca-app-pub-3940256099942544/5224354917" + request);
        }

        [Fact]
        public void ResetTurnsEveryAdTypeOffAndClearsTheTargeting()
        {
            settings.testMode = true;
            settings.testDevices = new[] { "device-1" };
            settings.keyWords = new[] { "games" };
            settings.gender = Gender.Male;
            settings.birthday = new DateTime(2000, 1, 2);
            settings.tagForChildDirectedTreatment = TagForChildDirectedTreatment.ChildDirected;
            settings.extras = new[] { new AdMobExtras() };

            // Reset is called on the settings object directly, before any plug-in starts.
            settings.Reset();

            Assert.False(settings.enableBannerAds || settings.enableInterstitialAds || settings.enableRewardedVideoAds || settings.testMode);
            Assert.Empty(settings.testDevices);
            Assert.Empty(settings.keyWords);
            Assert.Empty(settings.extras);
            Assert.Equal(Gender.Unknown, settings.gender);
            Assert.Equal(DateTime.MinValue, settings.birthday);
            Assert.Equal(TagForChildDirectedTreatment.Unkown, settings.tagForChildDirectedTreatment);
            // The banner ad unit ID still holds its default after Reset, while every ad type is
            // turned off.
            Assert.Equal(BannerAdId, settings.androidBannerAdId);
            // With every ad type off, the plug-in still initializes but loads no ad.
            Assert.True(StartPlugin().IsInitialized());
            Assert.DoesNotContain("loading", log.ToString());
        }

        [Fact]
        public void SecondEzAdsDestroysItsOwnGameObject()
        {
            EzAds first = StartPlugin();
            GameObject second = new GameObject("EzAds");
            EzAdMobSupport support = second.AddComponent<EzAdMobSupport>();

            // AddComponent has already run Awake, and the returned EzAds compares equal to null:
            // it destroyed its GameObject, and with it the EzAdMobSupport added just before.
            Assert.True(second.AddComponent<EzAds>() == null);
            Assert.True(second == null);
            Assert.True(support == null);
            // Instance still refers to the first EzAds.
            Assert.Same(first, EzAds.Instance);
        }

        [Fact]
        public void DebugMessagePrintsOnlyWithEnableDebugAndErrorMessageAlways()
        {
            EzAds ads = StartPlugin(autoInitialization: false);
            ads.enableDebug = false;
            ads.DebugMessage("not printed");
            ads.ErrorMessage("printed without debug");
            ads.enableDebug = true;
            ads.DebugMessage("printed with debug");

            Assert.DoesNotContain("not printed", log.ToString());
            Assert.Contains("Error: [EZ][Ads] printed without debug", log.ToString());
            // A debug message has no "Error: " prefix, and the newline before it ties the check to
            // the start of a line.
            Assert.Contains(Environment.NewLine + "[EZ][Ads] printed with debug", log.ToString());
        }

        [Fact]
        public void InstanceWithoutEzAdsInTheSceneCreatesOneWhoseAdCallsThrow()
        {
            // No StartPlugin here: Instance builds its own GameObject, which is kept in gameObject
            // so that Dispose destroys it.
            EzAds ads = EzAds.Instance;
            gameObject = ads.gameObject;

            Assert.Equal("(singleton) Dalralia.Ads.EzAds", gameObject.name);
            // Unlike StartPlugin's object, this one is given no EzAdMobSupport by the test, and an
            // ad call throws a message to re-import.
            UnityException e = Assert.Throws<UnityException>(() => ads.BannerAdLoad());
            Assert.Contains("Please re-import EzAds", e.Message);
        }

        [Fact]
        public void AfterQuittingInstanceIsNullAndCreatesNothing()
        {
            // Quitting is never undone in a process, so it happens in a fresh copy of the plug-in and the engine.
            AssemblyLoadContext context = new AssemblyLoadContext("quit", true);
            // Both assemblies go into their own collectible context, so the static state of the
            // copies, such as Object.live, is apart from what the other tests use.
            Assembly engine = context.LoadFromAssemblyPath(typeof(GameObject).Assembly.Location);
            Assembly plugin = context.LoadFromAssemblyPath(typeof(EzAds).Assembly.Location);
            // Instance is reached by reflection because the copy's EzAds is a different type from
            // the one this file compiles against.
            PropertyInfo instance = plugin.GetType(typeof(EzAds).FullName).GetProperty("Instance");

            Assert.NotNull(instance.GetValue(null));
            engine.GetType(typeof(Application).FullName).GetMethod("Quit").Invoke(null, null);
            // After Quit, Instance gives null instead of creating a new object.
            Assert.Null(instance.GetValue(null));
            // Unloading lets the copied assemblies be collected.
            context.Unload();
        }
    }
}
