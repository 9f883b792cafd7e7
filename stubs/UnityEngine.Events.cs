// Stand-in for Unity's UnityEngine.Events: a parameterless UnityEvent and its UnityAction, only the
// members that EzAds calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        /// <summary>
        /// A listener added twice is called twice.
        /// </summary>
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.RemoveAll(listener => listener == call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray()) {
                listener();
            }
        }
    }
}
