/*
 * Turns the serialized banner size setting into the AdMob SDK's AdSize, creating the object on the
 * first call and caching it. Also gives fixed pixel dimensions for the preset sizes through a
 * static lookup. The banner code calls GetAdSizeForAdMob each time it builds a BannerView.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Dalralia.Ads.Internal
{
    /// <summary>
    /// This class contains all AdMob supported banner sizes.
    /// </summary>
    [Serializable]
    public class EzAdMobAdSize
    {
        public EzAdMobAdSizeEnum adSize;

        /// <summary>
        /// Read only for CustomSize or an unmatched enum value, where they become the AdSize
        /// dimensions.
        /// </summary>
        public int width;
        public int height;

        private AdSize _adSize;
        public AdSize GetAdSizeForAdMob()
        {
            // Once the cache is set, the conversion never runs again. Later changes to adSize,
            // width or height have no effect on the returned object.
            if (_adSize == null) {
                switch (adSize)
                {
                    case EzAdMobAdSizeEnum.Banner:
                        _adSize = AdSize.Banner;
                        break;
                    case EzAdMobAdSizeEnum.MediumRectangle:
                        _adSize = AdSize.MediumRectangle;
                        break;
                    case EzAdMobAdSizeEnum.IABBanner:
                        _adSize = AdSize.IABBanner;
                        break;
                    case EzAdMobAdSizeEnum.Leaderboard:
                        _adSize = AdSize.Leaderboard;
                        break;
                    case EzAdMobAdSizeEnum.SmartBanner:
                        _adSize = AdSize.SmartBanner;
                        break;
                    case EzAdMobAdSizeEnum.CustomSize:
                        _adSize = new AdSize(width, height);
                        break;
                    default:
                        _adSize = new AdSize(width, height);
                        break;
                }
            }
            return _adSize;
        }
        /// <summary>
        /// Static and independent of any instance. Preset sizes map to fixed pairs, for example
        /// Leaderboard gives 728×90. SmartBanner, CustomSize and any other value all give (0, 0).
        /// </summary>
        public static Vector2 GetAdWidthAndHeight(EzAdMobAdSizeEnum adSize)
        {
            switch (adSize)
            {
                case EzAdMobAdSizeEnum.Banner:
                    return new Vector2(320, 50);
                case EzAdMobAdSizeEnum.MediumRectangle:
                    return new Vector2(300, 250);
                case EzAdMobAdSizeEnum.IABBanner:
                    return new Vector2(468, 60);
                case EzAdMobAdSizeEnum.Leaderboard:
                    return new Vector2(728, 90);
                case EzAdMobAdSizeEnum.SmartBanner:
                    return new Vector2(0, 0);
                case EzAdMobAdSizeEnum.CustomSize:
                    return new Vector2(0, 0);
                default:
                    return new Vector2(0, 0);
            }
        }
    }
}
