namespace Dalralia.Ads.Internal
{
    /// <summary>
    /// Banner positions that can be chosen in the settings. Every member but Custom must be named as in AdMob's AdPosition.
    /// </summary>
    public enum EzAdMobAdPositionEnum
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center,
        Custom
    }
}
