// Unity engine stand-in: Input (set by the host's commands through the Engine* methods, which are not
// Unity API), PlayerPrefs kept in a file under Application.persistentDataPath, and layers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds only None and Escape, at Unity's values 0 and 27; Unity's KeyCode names many more
    /// keys.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static Touch[] pendingTouches = new Touch[0], touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        // A phone has no axes and no mouse: the game walks by its joystick and turns by touches.
        public static float GetAxis(string axisName) { return 0f; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        // Host side: what the next frame sees.
        public static void EnginePressKey(KeyCode key) { pendingKeys.Add(key); }
        public static void EngineSetTouches(params Touch[] next) { pendingTouches = next; }

        internal static void BeginFrame()
        {
            keysDown.Clear();
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
            touches = pendingTouches;
            pendingTouches = new Touch[0];
        }

        internal static void Clear()
        {
            pendingKeys.Clear();
            keysDown.Clear();
            pendingTouches = touches = new Touch[0];
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        /// <summary>
        /// Each set rewrites the whole file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Set(string key, string typed)
        {
            Values[key] = typed;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        static string Get(string key, char type)
        {
            return Values.TryGetValue(key, out string v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, "i" + value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
        public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Set(key, "s" + value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
    }

    public struct LayerMask
    {
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "GUI", "Ground", "Wall", "PlayerRobot", "AIRobot", "PlayerBullet", "PlayerMissile", "PlayerLaser",
            "AIBullet", "AIMissile", "AILaser", "NPCBuilding",
        };

        public int value;

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
    }
}
