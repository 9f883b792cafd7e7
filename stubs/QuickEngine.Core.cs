// Stand-in for QuickEngine.Core's resource helper: only the call that AdsSettings makes, handed on
// to Resources.Load.
using UnityEngine;

namespace QuickEngine.Core
{
    public static class Q
    {
        /// <summary>
        /// Loads the resource fileName from the folder resourcesPath, which ends with a slash.
        /// </summary>
        public static T GetResource<T>(string resourcesPath, string fileName) where T : ScriptableObject
        {
            return Resources.Load<T>(resourcesPath + fileName);
        }
    }
}
