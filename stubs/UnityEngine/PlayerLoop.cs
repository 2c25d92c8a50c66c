// A stand-in for Unity's engine, not Unity: the player loop that a host calls to load scenes, run frames and press keys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Each Frame call adds this fixed step to Time.time, so 30 calls move it by one second,
        /// whereas Unity advances Time.time by real elapsed time.
        /// </summary>
        public const float Step = 1f / 30f;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly Dictionary<Object, float> destroys = new Dictionary<Object, float>(ReferenceEqualityComparer.Instance);
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static string next;

        public static bool quit { get; internal set; }
        public static IReadOnlyList<Transform> rootObjects => roots;

        public static void AddScene(string name, Action build) => scenes[name] = build;
        public static void Press(KeyCode key) => keys.Add(key);
        public static void Release(KeyCode key) => keys.Remove(key);

        // Runs a script's callback; an exception is written to standard error and the frame goes on, as in Unity.
        public static void Call(Action callback)
        {
            try { callback(); }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }

        public static void Frame()
        {
            if (next != null) Load();

            var live = new List<MonoBehaviour>();
            Collect(roots, live);
            foreach (MonoBehaviour b in live)
                if (!b.started && Ready(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in live)
                if (b.started && Ready(b)) Send(b, "Update");

            for (var due = Due(); due.Count > 0; due = Due())
                foreach (var i in due)
                {
                    invokes.Remove(i);
                    if (!i.target.destroyed) Send(i.target, i.method);
                }

            foreach (Object o in destroys.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList())
            {
                destroys.Remove(o);
                o.Kill();
            }
            Time.time += Step;
        }

        static List<(MonoBehaviour target, string method, float due)> Due() =>
            invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList();

        static void Load()
        {
            string name = next;
            next = null;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Console.Error.WriteLine($"Scene '{name}' couldn't be loaded: no scene of that name is registered.");
                return;
            }
            foreach (Transform t in roots.ToList()) t.gameObject.Kill();
            invokes.Clear();
            destroys.Clear();
            build();
        }

        static void Collect(List<Transform> list, List<MonoBehaviour> live)
        {
            foreach (Transform t in list)
                if (t.gameObject.activeSelf)
                {
                    live.AddRange(t.gameObject.components.OfType<MonoBehaviour>());
                    Collect(t.children, live);
                }
        }

        static bool Ready(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Send(MonoBehaviour b, string method)
        {
            // Only parameterless methods are found and any return value is dropped, so an
            // IEnumerator Start does not run as a coroutine here, as it would in Unity.
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m != null) Call(() => m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null));
        }
    }
}
