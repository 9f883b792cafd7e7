using System;

namespace Dalralia.Ads.Internal
{
    /// <summary>
    /// A key value pair used as an extra parameter for ad network specific configurations.
    /// </summary>
    [Serializable]
    public class AdMobExtras
    {
        /// <summary>
        /// Defaults to empty strings, so a new entry starts with non-null values.
        /// </summary>
        public string key = string.Empty;
        public string value = string.Empty;
    }
}
