namespace Dalralia.Ads.Internal
{
    /// <summary>
    /// Banner sizes that can be chosen in the settings. CustomSize uses the width and height of EzAdMobAdSize.
    /// </summary>
    public enum EzAdMobAdSizeEnum
    {
        Banner,
        MediumRectangle,
        IABBanner,
        Leaderboard,
        SmartBanner,
        CustomSize
    }
}
