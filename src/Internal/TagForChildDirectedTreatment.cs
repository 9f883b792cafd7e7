namespace Dalralia.Ads.Internal
{
    /// <summary>
    /// Whether ad requests are tagged as child-directed. Unkown leaves the tag out of the ad request.
    /// </summary>
    public enum TagForChildDirectedTreatment
    {
        Unkown,
        ChildDirected,
        NotChildDirected
    }
}
