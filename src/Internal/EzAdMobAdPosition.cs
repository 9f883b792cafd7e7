/*
 * Turns the serialized banner position setting into the AdMob SDK's AdPosition. It caches the
 * converted value in a private field and redoes the conversion only when the stored choice appears
 * to have changed. The banner code calls GetAdPositionForAdMob only for non-Custom positions.
 */
using System;
using GoogleMobileAds.Api;

namespace Dalralia.Ads.Internal
{
    /// <summary>
    /// This class contains all AdMob supported ad positions.
    /// </summary>
    [Serializable]
    public class EzAdMobAdPosition
    {
        public EzAdMobAdPositionEnum adPosition = EzAdMobAdPositionEnum.Bottom;

        /// <summary>
        /// Pixel offsets that the banner code passes straight to BannerView when adPosition is
        /// Custom. This class never reads them.
        /// </summary>
        public int x;
        public int y;

        private AdPosition _adPosition;
        public AdPosition GetAdPositionForAdMob()
        {
            // Compares enum names, not numeric values. For example, Top and Top match and skip the
            // switch. A value with no case, such as Custom, leaves the cached position unchanged.
            if (_adPosition.ToString() != adPosition.ToString())
            {
                switch (adPosition)
                {
                    case EzAdMobAdPositionEnum.Top:
                        _adPosition = AdPosition.Top;
                        break;
                    case EzAdMobAdPositionEnum.Bottom:
                        _adPosition = AdPosition.Bottom;
                        break;
                    case EzAdMobAdPositionEnum.TopLeft:
                        _adPosition = AdPosition.TopLeft;
                        break;
                    case EzAdMobAdPositionEnum.TopRight:
                        _adPosition = AdPosition.TopRight;
                        break;
                    case EzAdMobAdPositionEnum.BottomLeft:
                        _adPosition = AdPosition.BottomLeft;
                        break;
                    case EzAdMobAdPositionEnum.BottomRight:
                        _adPosition = AdPosition.BottomRight;
                        break;
                    case EzAdMobAdPositionEnum.Center:
                        _adPosition = AdPosition.Center;
                        break;
                }
            }
            return _adPosition;
        }
    }
}
