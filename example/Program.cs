/*
 * Drives EzAds from the console. Main builds the GameObject with EzAdMobSupport and EzAds, then
 * reads standard input one line at a time until input ends or a line reads quit. Run handles wait,
 * offline and online itself. Any other first word is looked up as a public instance method
 * declared on EzAds and invoked on EzAds.Instance. When a second word is given, an AdCallback and
 * a cached listener are passed to it. An error on one line is printed and reading goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Dalralia.Ads.Internal;
using UnityEngine;
using UnityEngine.Events;

namespace Dalralia.Ads.Example
{
    /// <summary>
    /// Does Unity's part for EzAds: creates the plug-in's GameObject as its prefab would, runs the player loop and makes
    /// the game's calls that are typed on standard input, one a line.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The listener added for each "ad callback" pair, so that the same one is removed.
        /// </summary>
        private static readonly Dictionary<string, UnityAction> listeners = new Dictionary<string, UnityAction>();

        public static void Main()
        {
            GameObject gameObject = new GameObject("EzAds");
            gameObject.AddComponent<EzAdMobSupport>();
            gameObject.AddComponent<EzAds>().enableDebug = true;
            PlayerLoop.Run(0);

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
                try {
                    Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                }
                catch (Exception e) {
                    // MethodInfo.Invoke wraps what the called method throws in a
                    // TargetInvocationException, so the inner message is the useful one.
                    Console.WriteLine((e.InnerException ?? e).Message);
                }
            }
            Application.Quit();
            Console.WriteLine("EzAds.Instance is null: " + (EzAds.Instance == null));
        }

        private static void Run(string[] words)
        {
            if (words.Length == 0) {
                return;
            }
            switch (words[0]) {
                case "wait":
                    // A missing number or one that cannot be parsed throws, and Main prints it.
                    // The invariant culture makes "0.5" mean half a second whatever the machine's
                    // locale.
                    PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return;
                case "offline":
                    Application.internetReachability = NetworkReachability.NotReachable;
                    return;
                case "online":
                    Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                    return;
            }
            // Exactly two words select the overload taking an AdCallback and a UnityAction. One
            // word, or three or more, selects the overload without parameters, so extra words make
            // the lookup miss.
            Type[] parameters = words.Length == 2 ? new[] { typeof(EzAds.AdCallback), typeof(UnityAction) } : Type.EmptyTypes;
            MethodInfo method = typeof(EzAds).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, parameters, null);
            if (method == null) {
                throw new ArgumentException("Unknown call: " + string.Join(" ", words));
            }
            if (words.Length == 2) {
                // <X>AddCallback or <X>RemoveCallback <AdCallback>: the listener prints "<X> <AdCallback>".
                string name = words[0].Replace("AddCallback", string.Empty).Replace("RemoveCallback", string.Empty) + " " + words[1];
                UnityAction listener;
                if (!listeners.TryGetValue(name, out listener)) {
                    listener = () => Console.WriteLine(name);
                    listeners[name] = listener;
                }
                // Enum.Parse is case-sensitive and throws on an unknown callback name. The
                // listener is already cached by then.
                method.Invoke(EzAds.Instance, new object[] { Enum.Parse(typeof(EzAds.AdCallback), words[1]), listener });
                return;
            }
            object result = method.Invoke(EzAds.Instance, null);
            // Only methods with a result echo it; a bool prints as True or False after the method
            // name.
            if (method.ReturnType != typeof(void)) {
                Console.WriteLine(words[0] + ": " + result);
            }
        }
    }
}
