using System;
using System.IO;
using Dalralia.Ads.Internal;
using UnityEngine;
using Xunit;

// EzAds is a singleton, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalralia.Ads.Tests
{
    /// <summary>
    /// Each test starts on line, from the settings resource, with no EzAds in the scene, and reads what the plug-in
    /// and the stand-ins log.
    /// </summary>
    public abstract class PluginTest : IDisposable
    {
        protected readonly StringWriter log = new StringWriter();
        protected readonly AdsSettings.AdMobSettings settings;
        protected GameObject gameObject;

        protected PluginTest()
        {
            Console.SetOut(log);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            UnityEngine.Object.Destroy(AdsSettings.Instance);
            settings = AdsSettings.Instance.adMobSettings;
        }

        /// <summary>
        /// Creates the plug-in's GameObject as its prefab does, with debug messages on, and runs the player loop once
        /// so that Start runs.
        /// </summary>
        protected EzAds StartPlugin(bool autoInitialization = true)
        {
            gameObject = new GameObject("EzAds");
            gameObject.AddComponent<EzAdMobSupport>();
            EzAds ads = gameObject.AddComponent<EzAds>();
            ads.enableDebug = true;
            ads.autoInitialization = autoInitialization;
            PlayerLoop.Run(0);
            return ads;
        }

        protected void AssertLoggedInOrder(params string[] texts)
        {
            int at = 0;
            foreach (string text in texts) {
                at = log.ToString().IndexOf(text, at, StringComparison.Ordinal);
                Assert.True(at >= 0, "Not logged in this order: " + text + Environment.NewLine + log);
            }
        }

        public void Dispose()
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
