namespace Dalralia.Ads.Internal
{
    /// <summary>
    /// The user's gender used for ad targeting. Unknown leaves it out of the ad request.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
