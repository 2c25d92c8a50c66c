// A stand-in for Unity's engine, not Unity: the small types and static classes that the scripts call.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Quaternion { }

    public enum KeyCode { Escape = 27 }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class HideInInspector : Attribute { }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // max is excluded; min when max <= min.
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => PlayerLoop.keys.Contains(key);
    }

    public static class Application
    {
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        /// <summary>
        /// This only sets PlayerLoop.quit for the host to read, whereas Unity's Application.Quit
        /// shuts the player down.
        /// </summary>
        public static void Quit() => PlayerLoop.quit = true;
    }
}
