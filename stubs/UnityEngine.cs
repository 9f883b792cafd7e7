// Stand-in for the Unity engine (UnityEngine): not the engine, only the members that EzAds calls,
// so that the plug-in runs outside Unity. PlayerLoop.Run and the setter of
// Application.internetReachability exist only here, for the host that does Unity's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        internal static readonly List<Object> live = new List<Object>();
        private bool destroyed;

        public Object()
        {
            live.Add(this);
        }

        /// <summary>
        /// Removes the object at once; a GameObject takes its components with it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) {
                return;
            }
            obj.destroyed = true;
            live.Remove(obj);
            if (obj is GameObject gameObject) {
                foreach (Component component in gameObject.components) {
                    Destroy(component);
                }
            }
        }

        /// <summary>
        /// There are no scenes here, so every object already outlives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = ReferenceEquals(a, null) || a.destroyed;
            bool bIsNull = ReferenceEquals(b, null) || b.destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Calls a message method such as Awake by name, whatever its access, if the object has it.
        /// </summary>
        internal void SendMessage(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// Gives every null public field of a [Serializable] class or UnityEvent type a new instance,
        /// recursively, as Unity's serializer does.
        /// </summary>
        internal static void FillSerializedFields(object target)
        {
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                Type type = field.FieldType;
                if (!type.IsClass || !type.IsSerializable || type.IsArray || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) {
                    continue;
                }
                if (field.GetValue(target) == null) {
                    field.SetValue(target, Activator.CreateInstance(type));
                }
                FillSerializedFields(field.GetValue(target));
            }
        }
    }

    public class GameObject : Object
    {
        public string name;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Creates the component, fills its serialized fields and calls its Awake.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            FillSerializedFields(component);
            component.SendMessage("Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Calls the method, whatever its access, once the player loop has advanced by the given seconds.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add(new KeyValuePair<float, Action>(PlayerLoop.time + time, () => {
                if (this != null) {
                    SendMessage(methodName);
                }
            }));
        }
    }

    /// <summary>
    /// Stand-in only: does the part of Unity's player loop that EzAds relies on.
    /// </summary>
    public static class PlayerLoop
    {
        internal static float time;
        internal static readonly List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();

        /// <summary>
        /// Calls Start once on each live component not yet started, then advances the clock by the
        /// given seconds, running each Invoke as its time comes. An exception is logged as an error
        /// and the loop goes on.
        /// </summary>
        public static void Run(float seconds)
        {
            float end = time + seconds;
            foreach (MonoBehaviour behaviour in Object.live.OfType<MonoBehaviour>().Where(b => !b.started).ToList()) {
                behaviour.started = true;
                Call(() => behaviour.SendMessage("Start"));
            }
            while (invokes.Any(invoke => invoke.Key <= end)) {
                KeyValuePair<float, Action> next = invokes.Where(invoke => invoke.Key <= end).OrderBy(invoke => invoke.Key).First();
                invokes.Remove(next);
                time = next.Key;
                Call(next.Value);
            }
            time = end;
        }

        private static void Call(Action action)
        {
            try {
                action();
            }
            catch (Exception e) {
                Debug.LogError(e);
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Loads "path.json" from a folder named Resources under the current directory; null when
        /// there is none.
        /// </summary>
        public static T Load<T>(string path) where T : ScriptableObject
        {
            string file = Directory.GetDirectories(Directory.GetCurrentDirectory(), "Resources", SearchOption.AllDirectories)
                .OrderBy(folder => folder, StringComparer.Ordinal)
                .Select(folder => Path.Combine(folder, path + ".json"))
                .FirstOrDefault(File.Exists);
            if (file == null) {
                return null;
            }
            T asset = ScriptableObject.CreateInstance<T>();
            JsonConvert.PopulateObject(File.ReadAllText(file), asset);
            Object.FillSerializedFields(asset);
            return asset;
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// Settable here only, to take the device off line.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Calls OnApplicationQuit on every live component, then destroys every object.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Object.live.OfType<MonoBehaviour>().ToList()) {
                behaviour.SendMessage("OnApplicationQuit");
            }
            foreach (Object obj in Object.live.ToList()) {
                Object.Destroy(obj);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Min(Math.Max(value, min), max);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute { }
}
