// Stand-in for the Unity engine: values, settings and services that FiBOT's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => FormattableString.Invariant($"({x}, {y})");
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Kept in PlayerPrefs.txt in the current folder, so what one run saves the next run reads.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string loadedFrom;

        static Dictionary<string, string> Prefs
        {
            get
            {
                var path = Path.GetFullPath("PlayerPrefs.txt");
                if (path != loadedFrom)
                {
                    loadedFrom = path;
                    prefs = File.Exists(path) ? File.ReadLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        /// <summary>
        /// A missing key makes the dictionary throw here (in GetString, GetInt and GetFloat alike),
        /// unlike Unity, where these give a default value.
        /// </summary>
        public static string GetString(string key) => Prefs[key];
        public static int GetInt(string key) => int.Parse(Prefs[key]);
        public static float GetFloat(string key) => float.Parse(Prefs[key], CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void SetInt(string key, int value) => Prefs[key] = value.ToString();
        public static void SetFloat(string key, float value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void Save() => File.WriteAllLines(Path.GetFullPath("PlayerPrefs.txt"), Prefs.Select(p => p.Key + "\t" + p.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        // The player's part: a key the user pressed, seen as down during the next frame.
        public static void Press(KeyCode key) => down.Add(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Application
    {
        /// <summary>
        /// A writable field that starts empty, unlike Unity, where version is read-only and comes
        /// from the build settings.
        /// </summary>
        public static string version = "";
        public static string dataPath => Path.Combine(Environment.CurrentDirectory, "FiBOT_Data");
    }

    public static class GUIUtility
    {
        /// <summary>
        /// A plain field, unlike Unity, where this reads and writes the system clipboard.
        /// </summary>
        public static string systemCopyBuffer;
    }
}
