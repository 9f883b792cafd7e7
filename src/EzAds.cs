using Dalralia.Ads.Internal;
using UnityEngine;
using UnityEngine.Events;

namespace Dalralia.Ads
{
    /// <summary>
    /// This is the main singleton class for EzAds plugin.
    /// </summary>
    [DisallowMultipleComponent]
    public class EzAds : MonoBehaviour
    {
        /// <summary>
        /// Enumeration which shows which ad platform to use.
        /// </summary>
        public enum SupportedAdPlatforms
        {
            /// <summary>
            /// Values are explicit so stored settings keep their meaning if members are reordered.
            /// Nothing in this class reads this enum; every call below goes to EzAdMobSupport
            /// whatever the platform.
            /// </summary>
            Disabled = 0,
            UnityAds = 1,
            HeyZap = 2,
            AdMob = 3
        }
        /// <summary>
        /// Enumeration which lists all banner ad positions supported by EzAds.
        /// </summary>
        public enum BannerAdPosition
        {
            /// <summary>
            /// Nothing in this class reads this enum; the banner position comes from
            /// AdMobSettings.bannerAdPosition.
            /// </summary>
            Top,
            Bottom
        }
        /// <summary>
        /// Enumeration which lists all possible callbacks you can set.
        /// </summary>
        public enum AdCallback
        {
            /// <summary>
            /// Shared by all three ad types. Only the rewarded video methods accept the RVideo_
            /// members. The banner and interstitial methods log an error for them and register
            /// nothing.
            /// </summary>
            OnAdLoaded,
            OnAdFailedToLoad,
            OnAdOpening,
            RVideo_OnAdStarted,
            RVideo_OnAdRewarded,
            OnAdClosed,
            OnAdLeavingApplication
        }
        #region SINGLETON
        // As this is a singleton, define the instance of the singletone as static and make it
        // retrievable only via its "Instance" property.
        private static EzAds _instance = null;
        /// <summary>
        /// Accessor that either returns an already initialized existing instance of EzAds or creates a new one.
        /// </summary>
        public static EzAds Instance
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed instance as missing, so a
                // new one is created after the old object is destroyed.
                if (_instance == null)
                {
                    // During shutdown this returns null, so OnDestroy or OnDisable code that
                    // touches Instance does not spawn a new GameObject while the scene is torn
                    // down. Callers must handle null here.
                    if (applicationIsQuitting)
                    {
                        return null;
                    }
                    GameObject go = new GameObject("(singleton) " + typeof(EzAds).ToString());
                    // AddComponent runs Awake immediately, and Awake already sets _instance, so
                    // this assigns the same component. The new object carries only EzAds, so ad
                    // calls also need an EzAdMobSupport added to it.
                    _instance = go.AddComponent<EzAds>();
                    DontDestroyOnLoad(go);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Protected so that game code goes through Instance instead of constructing the component.
        /// </summary>
        protected EzAds() { }

        /// <summary>
        /// Static and never reset by this class, so once it is set no later access creates an
        /// instance.
        /// </summary>
        private static bool applicationIsQuitting = false;
        #endregion
        /// <summary>
        /// Set this flag to true to be able to get Debug calls in the Unity Editor's Console.
        /// </summary>
        public bool enableDebug = false;
        /// <summary>
        /// Set this flag to true to initialize the plugin automatically on application launch.
        /// </summary>
        public bool autoInitialization = true;
        /// <summary>
        /// Marks the application as quitting so that no new instance of the singleton gets created.
        /// </summary>
        private void OnApplicationQuit()
        {
            applicationIsQuitting = true;
        }
        /// <summary>
        /// Assuring that there is only one instance of the singleton.
        /// </summary>
        private void Awake()
        {
            // A second EzAds, for example one placed in a scene loaded later, removes its whole
            // GameObject, including any other components on it. Destroy takes effect at the end of
            // the frame.
            if (_instance != null)
            {
                DebugMessage("There cannot be two EzAds GameObjects active at the same time. Destryoing this one!");
                Destroy(gameObject);
                return;
            }
            _instance = this;
            // Keeps the single instance, and the EzAdMobSupport on the same object, across scene
            // loads.
            DontDestroyOnLoad(gameObject);
        }
        /// <summary>
        /// Calls Debug.Log(), prefixes all messages with "[EZ][Ads]" and only prints them if "enableDebug" flag is set to true.
        /// </summary>
        /// <param name="message">message to show in Console</param>
        public void DebugMessage(string message)
        {
            // Errors go through ErrorMessage, which ignores this flag.
            if (enableDebug)
            {
                Debug.Log("[EZ][Ads] " + message);
            }
        }
        /// <summary>
        /// Calls Debug.LogError() and prefixes all messages with "[EZ][Ads]".
        /// </summary>
        /// <param name="message">message to show in Console</param>
        public void ErrorMessage(string message)
        {
            Debug.LogError("[EZ][Ads] " + message);
        }
        private AdsSettings.AdMobSettings _adMobSettings;
        public AdsSettings.AdMobSettings AdMobSettings
        {
            get {
                // Cached on the first read. Edits to fields of the same object are seen, but a
                // later replacement of AdsSettings.Instance.adMobSettings is not.
                if (_adMobSettings == null) {
                    _adMobSettings = AdsSettings.Instance.adMobSettings;
                }
                return _adMobSettings;
            }
        }

        private EzAdMobSupport _ezAdMobSupport;
        /// <summary>
        /// Accessor which returns the EzAdMobSupport component of this GameObject. If it is not found, an exception is thrown.
        /// </summary>
        private EzAdMobSupport EzAdMobSupport
        {
            get {
                // Looked up once and then cached. The component must sit on this same GameObject;
                // if it is absent, every public ad method below throws.
                if (_ezAdMobSupport == null) {
                    _ezAdMobSupport = GetComponent<EzAdMobSupport>();
                }
                else {
                    return _ezAdMobSupport;
                }

                if (_ezAdMobSupport == null) {
                    throw new UnityException("[Dalralia][Ads] Fatal exception. Please re-import EzAds from the Dalralia Control Panel.");
                }
                return _ezAdMobSupport;
            }
        }
        /// <summary>
        /// Unity's Start() hook. This is where EzAds will initialize itself automatically.
        /// </summary>
        private void Start()
        {
            // Initialization runs in Start, after every Awake. A script can clear
            // autoInitialization in its Awake and call Initialize itself later.
            if (autoInitialization) {
                Initialize();
            }
        }
        /// <summary>
        /// Manually intitialize EzAds.
        /// </summary>
        public void Initialize() {
            EzAdMobSupport.Initialize();
        }
        /// <summary>
        /// Flag which indicates whether EzAds was initialized already or not. If it is not initialized, showing ads will not work.
        /// </summary>
        /// <returns>Returns true if initialization is completed.</returns>
        public bool IsInitialized() {
            return EzAdMobSupport.IsInitialized();
        }

        // Banner ad functions and callbacks

        #region Banner
        /// <summary>
        /// Loads a banner ad.
        /// </summary>
        public void BannerAdLoad()
        {
            EzAdMobSupport.LoadBannerAd();
        }
        /// <summary>
        /// Shows the banner ad on the desired position.
        /// </summary>
        public void BannerAdShow()
        {
            EzAdMobSupport.ShowBannerAd();
        }
        /// <summary>
        /// Hides the banner ad from the screen.
        /// </summary>
        public void BannerAdHide()
        {
            EzAdMobSupport.HideBannerAd();
        }
        /// <summary>
        /// Add a callback which you want to get invoked whenever something happens with the banner ad in its lifecycle.
        /// </summary>
        /// <param name="callbackType">Callback type to add.</param>
        /// <param name="listener">Reference to the event handler which you want to get called.</param> 
        public void BannerAdAddCallback(AdCallback callbackType, UnityAction listener)
        {
            // Listeners go straight onto the banner's UnityEvents. Adding the same listener twice
            // makes it fire twice.
            switch (callbackType)
            {
                case AdCallback.OnAdLoaded:
                    EzAdMobSupport.bannerAd.OnBannerAdLoaded.AddListener(listener);
                    break;
                case AdCallback.OnAdFailedToLoad:
                    EzAdMobSupport.bannerAd.OnBannerAdFailedToLoad.AddListener(listener);
                    break;
                case AdCallback.OnAdOpening:
                    EzAdMobSupport.bannerAd.OnBannerAdOpening.AddListener(listener);
                    break;
                // Banners have no start or reward events. The listener is dropped after the error
                // is logged.
                case AdCallback.RVideo_OnAdStarted:
                    ErrorMessage("OnAdStarted callbacks can only be set for rewarded video ads!");
                    break;
                case AdCallback.RVideo_OnAdRewarded:
                    ErrorMessage("OnAdRewarded callbacks can only be set for rewarded video ads!");
                    break;
                case AdCallback.OnAdClosed:
                    EzAdMobSupport.bannerAd.OnBannerAdClosed.AddListener(listener);
                    break;
                case AdCallback.OnAdLeavingApplication:
                    EzAdMobSupport.bannerAd.OnBannerAdLeavingApplication.AddListener(listener);
                    break;
                // Reached only for a value cast from an int outside the enum.
                default:
                    ErrorMessage("Banner ad cannot add unknown callback type: " + callbackType.ToString());
                    break;
            }
        }
        /// <summary>
        /// Remove a callback which you do not want to get invoked whenever something happens with the banner ad in its lifecycle.
        /// </summary>
        /// <param name="callbackType">Callback type to remove.</param>
        /// <param name="listener">Reference to the event handler which you do not want to get called.</param>
        public void BannerAdRemoveCallback(AdCallback callbackType, UnityAction listener)
        {
            // Removing a listener that was never added is a no-op.
            switch (callbackType)
            {
                case AdCallback.OnAdLoaded:
                    EzAdMobSupport.bannerAd.OnBannerAdLoaded.RemoveListener(listener);
                    break;
                case AdCallback.OnAdFailedToLoad:
                    EzAdMobSupport.bannerAd.OnBannerAdFailedToLoad.RemoveListener(listener);
                    break;
                case AdCallback.OnAdOpening:
                    EzAdMobSupport.bannerAd.OnBannerAdOpening.RemoveListener(listener);
                    break;
                // Mirrors the add method, so a mismatched type logs the same error here too.
                case AdCallback.RVideo_OnAdStarted:
                    ErrorMessage("OnAdStarted callbacks can only be set for rewarded video ads!");
                    break;
                case AdCallback.RVideo_OnAdRewarded:
                    ErrorMessage("OnAdRewarded callbacks can only be set for rewarded video ads!");
                    break;
                case AdCallback.OnAdClosed:
                    EzAdMobSupport.bannerAd.OnBannerAdClosed.RemoveListener(listener);
                    break;
                case AdCallback.OnAdLeavingApplication:
                    EzAdMobSupport.bannerAd.OnBannerAdLeavingApplication.RemoveListener(listener);
                    break;
                default:
                    ErrorMessage("Banner ad cannot remove unknown callback type: " + callbackType.ToString());
                    break;
            }
        }
#endregion
        
        // Interstitial ad functions and callbacks        
        
        #region Interstitial
        /// <summary>
        /// Loads an interstitial ad from the used ad platform.
        /// </summary>
        public void InterstitialAdLoad()
        {
            EzAdMobSupport.LoadInterstitialAd();
        }

        /// <summary>
        /// Checks if there is an interstitial ad is loaded.
        /// </summary>
        public bool InterstitialAdIsLoaded()
        {
            return EzAdMobSupport.InterstitialAdIsLoaded();
        }
            
        /// <summary>
        /// Shows loaded interstitial ad in full screen.
        /// </summary>
        public void InterstitialAdShow()
        {
            EzAdMobSupport.ShowInterstitialAd();
        }
        /// <summary>
        /// Add a callback which you want to get invoked whenever something happens with the interstitial ad in its lifecycle.
        /// </summary>
        /// <param name="callbackType">Callback type to add.</param>
        /// <param name="listener">Reference to the event handler which you want to get called.</param>
        public void InterstitialAdAddCallback(AdCallback callbackType, UnityAction listener)
        {
            // Same mapping as the banner version, against the interstitial's events, and it
            // rejects the RVideo_ values in the same way.
            switch (callbackType)
            {
                case AdCallback.OnAdLoaded:
                    EzAdMobSupport.interstitialAd.OnInterstitialAdLoaded.AddListener(listener);
                    break;
                case AdCallback.OnAdFailedToLoad:
                    EzAdMobSupport.interstitialAd.OnInterstitialAdFailedToLoad.AddListener(listener);
                    break;
                case AdCallback.OnAdOpening:
                    EzAdMobSupport.interstitialAd.OnInterstitialAdOpening.AddListener(listener);
                    break;
                case AdCallback.RVideo_OnAdStarted:
                    ErrorMessage("OnAdStarted callbacks can only be set for rewarded video ads!");
                    break;
                case AdCallback.RVideo_OnAdRewarded:
                    ErrorMessage("OnAdRewarded callbacks can only be set for rewarded video ads!");
                    break;
                case AdCallback.OnAdClosed:
                    EzAdMobSupport.interstitialAd.OnInterstitialAdClosed.AddListener(listener);
                    break;
                case AdCallback.OnAdLeavingApplication:
                    EzAdMobSupport.interstitialAd.OnInterstitialAdLeavingApplication.AddListener(listener);
                    break;
                default:
                    ErrorMessage("Interstitial ad cannot add unknown callback type: " + callbackType.ToString());
                    break;
            }
        }
        /// <summary>
        /// Remove a callback which you do not want to get invoked whenever something happens with the interstitial ad in its lifecycle.
        /// </summary>
        /// <param name="callbackType">Callback type to remove.</param>
        /// <param name="listener">Reference to the event handler which you do not want to get called.</param>
        public void InterstitialAdRemoveCallback(AdCallback callbackType, UnityAction listener)
        {
            // Must stay in step with InterstitialAdAddCallback so that every listener that can be
            // added can also be removed.
            switch (callbackType)
            {
                case AdCallback.OnAdLoaded:
                    EzAdMobSupport.interstitialAd.OnInterstitialAdLoaded.RemoveListener(listener);
                    break;
                case AdCallback.OnAdFailedToLoad:
                    EzAdMobSupport.interstitialAd.OnInterstitialAdFailedToLoad.RemoveListener(listener);
                    break;
                case AdCallback.OnAdOpening:
                    EzAdMobSupport.interstitialAd.OnInterstitialAdOpening.RemoveListener(listener);
                    break;
                case AdCallback.RVideo_OnAdStarted:
                    ErrorMessage("OnAdStarted callbacks can only be set for rewarded video ads!");
                    break;
                case AdCallback.RVideo_OnAdRewarded:
                    ErrorMessage("OnAdRewarded callbacks can only be set for rewarded video ads!");
                    break;
                case AdCallback.OnAdClosed:
                    EzAdMobSupport.interstitialAd.OnInterstitialAdClosed.RemoveListener(listener);
                    break;
                case AdCallback.OnAdLeavingApplication:
                    EzAdMobSupport.interstitialAd.OnInterstitialAdLeavingApplication.RemoveListener(listener);
                    break;
                default:
                    ErrorMessage("Interstitial ad cannot remove unknown callback type: " + callbackType.ToString());
                    break;
            }
        }
        #endregion
        
        // Rewarded video ad functions and callbacks
        
        #region RewardedVideo
        /// <summary>
        /// Loads a rewarded video ad from the used ad platform.
        /// </summary>
        public void RewardedVideoAdLoad()
        {
            EzAdMobSupport.LoadRewardedVideoAd();
        }
        
        /// <summary>
        /// Checks if ther is a rewarded video loaded.
        /// </summary>
        public bool RewardedVideoAdIsLoaded()
        {
            return EzAdMobSupport.RewardedVideoAdIsLoaded();
        }
        
        /// <summary>
        /// Shows the loaded rewarded video.
        /// </summary>
        public void RewardedVideoAdShow()
        {
            EzAdMobSupport.ShowRewardedVideoAd();
        }
        /// <summary>
        /// Add a callback which you want to get invoked whenever something happens with the rewarded video ad in its lifecycle.
        /// </summary>
        /// <param name="callbackType">Callback type to add.</param>
        /// <param name="listener">Reference to the event handler which you want to get called.</param>
        public void RewardedVideoAdAddCallback(AdCallback callbackType, UnityAction listener)
        {
            // The only add method that accepts all seven callback types.
            switch (callbackType)
            {
                case AdCallback.OnAdLoaded:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdLoaded.AddListener(listener);
                    break;
                case AdCallback.OnAdFailedToLoad:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdFailedToLoad.AddListener(listener);
                    break;
                case AdCallback.OnAdOpening:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdOpening.AddListener(listener);
                    break;
                case AdCallback.RVideo_OnAdStarted:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdStarted.AddListener(listener);
                    break;
                case AdCallback.RVideo_OnAdRewarded:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdRewarded.AddListener(listener);
                    break;
                case AdCallback.OnAdClosed:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdClosed.AddListener(listener);
                    break;
                case AdCallback.OnAdLeavingApplication:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdLeavingApplication.AddListener(listener);
                    break;
                default:
                    ErrorMessage("RewardedVideo ad cannot add unknown callback type: " + callbackType.ToString());
                    break;
            }
        }
        /// <summary>
        /// Remove a callback which you do not want to get invoked whenever something happens with the rewarded video ad in its lifecycle.
        /// </summary>
        /// <param name="callbackType">Callback type to remove.</param>
        /// <param name="listener">Reference to the event handler which you do not want to get called.</param>
        public void RewardedVideoAdRemoveCallback(AdCallback callbackType, UnityAction listener)
        {
            // Keep in step with RewardedVideoAdAddCallback.
            switch (callbackType)
            {
                case AdCallback.OnAdLoaded:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdLoaded.RemoveListener(listener);
                    break;
                case AdCallback.OnAdFailedToLoad:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdFailedToLoad.RemoveListener(listener);
                    break;
                case AdCallback.OnAdOpening:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdOpening.RemoveListener(listener);
                    break;
                case AdCallback.RVideo_OnAdStarted:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdStarted.RemoveListener(listener);
                    break;
                case AdCallback.RVideo_OnAdRewarded:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdRewarded.RemoveListener(listener);
                    break;
                case AdCallback.OnAdClosed:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdClosed.RemoveListener(listener);
                    break;
                case AdCallback.OnAdLeavingApplication:
                    EzAdMobSupport.rewardedVideoAd.OnRewardedVideoAdLeavingApplication.RemoveListener(listener);
                    break;
                default:
                    ErrorMessage("RewardedVideo ad cannot remove unknown callback type: " + callbackType.ToString());
                    break;
            }
        }
#endregion
    }
}
