// Stand-in for the Unity engine: the frame loop, time, randomness, the log and the keyboard, for a
// host that builds a scene and runs its frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's frame loop, one fixed step a frame. Messages such as Awake and FixedUpdate are
    /// private in scripts, so they are found by name on the type and its bases.
    /// </summary>
    public static class Engine
    {
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Component> added = new List<Component>();
        private static readonly List<Component> live = new List<Component>();
        private static readonly List<GameObject> destroyed = new List<GameObject>();

        internal static int Scene { get; private set; }

        /// <summary>
        /// Drops the last scene's objects; time and keys start again.
        /// </summary>
        public static void NewScene()
        {
            added.Clear();
            live.Clear();
            destroyed.Clear();
            Scene++;
            Time.time = 0f;
            Input.ReleaseAll();
        }

        public static void Frame()
        {
            while (added.Count > 0)
            {
                Component[] starting = added.ToArray();
                added.Clear();
                foreach (Component component in starting)
                {
                    Send(component, "OnEnable");
                }
                foreach (Component component in starting)
                {
                    Send(component, "Start");
                }
                live.AddRange(starting);
            }

            Time.time += Time.fixedDeltaTime;
            Component[] running = live.ToArray();
            foreach (Component component in running)
            {
                Send(component, "FixedUpdate");
            }
            foreach (Component component in running)
            {
                Send(component, "Update");
            }

            foreach (GameObject obj in destroyed)
            {
                obj.transform.parent = null;
                MarkDestroyed(obj.transform);
            }
            destroyed.Clear();
            live.RemoveAll(component => component.gameObject.destroyed);
            added.RemoveAll(component => component.gameObject.destroyed);
        }

        internal static void Add(Component component)
        {
            Send(component, "Awake");
            added.Add(component);
        }

        internal static void Destroy(GameObject obj)
        {
            destroyed.Add(obj);
        }

        private static void MarkDestroyed(Transform node)
        {
            node.gameObject.destroyed = true;
            foreach (Transform child in node)
            {
                MarkDestroyed(child);
            }
        }

        private static void Send(Component component, string message)
        {
            Type type = component.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type owner = type; method == null && owner != null; owner = owner.BaseType)
                {
                    method = owner.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                messages[(type, message)] = method;
            }
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float fixedDeltaTime => 0.02f;
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// From min up to, but not including, max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        A,
        D,
        S,
        W,
        Space,
        LeftArrow,
        RightArrow,
        DownArrow,
        UpArrow,
        Slash
    }

    /// <summary>
    /// The keyboard: the host presses a key, and GetKey reports it held until it has once answered
    /// true, so that one key press gives one action at the next decision.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static void Press(KeyCode key)
        {
            held.Add(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Remove(key);
        }

        internal static void ReleaseAll()
        {
            held.Clear();
        }
    }
}
