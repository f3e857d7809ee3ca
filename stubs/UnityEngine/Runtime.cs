// Stand-in for the Unity engine's static services (not Unity itself): time, input, saved prefs,
// application, screen, resources, log and the immediate-mode GUI, which draws nothing but records
// what each OnGUI pass showed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal static HashSet<string> down = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal static HashSet<string> up = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        public static bool GetKeyDown(string name) { return down.Contains(name); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString()); }
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Engine.buildOrder.IndexOf(Engine.sceneName); } }

        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.pendingScene = name; }
        public static void LoadLevel(int index)
        {
            if (index >= 0 && index < Engine.buildOrder.Count) LoadLevel(Engine.buildOrder[index]);
            else Debug.LogError("scene " + index + " is not in the build order");
        }
        /// <summary>
        /// Opens nothing, unlike Unity; the URL is only recorded.
        /// </summary>
        public static void OpenURL(string url) { Engine.Say("open URL " + url); }
        /// <summary>
        /// Ends nothing, unlike Unity's player; it records the call and sets Engine.quit.
        /// </summary>
        public static void Quit() { Engine.Say("quit"); Engine.quit = true; }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static ScreenOrientation orientation;
    }

    /// <summary>
    /// Load never gives null here, unlike Unity, which gives null when no asset is at the path.
    /// </summary>
    public static class Resources
    {
        /// <summary>A blank placeholder asset of that name.</summary>
        public static T Load<T>(string path) where T : Object, new() { return new T { name = path }; }
    }

    public static class Debug
    {
        public static void LogError(object message) { Engine.Say("error: " + message); }
    }

    public class GUILayoutOption { }

    public static class GUI
    {
        public static GUISkin skin;
        /// <summary>What the last OnGUI pass showed, in order.</summary>
        public static List<string> drawn = new List<string>();
        internal static string clicked;

        public static void Label(Rect position, string text, string style) { drawn.Add("label " + text); }

        public static bool Button(Rect position, string text, string style) { return Pressed(text); }

        /// <summary>
        /// Unlike Unity, no mouse is read. A button counts as pressed when its text matches the
        /// waiting click, which is then cleared, so only the first match in a pass returns true.
        /// </summary>
        internal static bool Pressed(string text)
        {
            drawn.Add("button " + text);
            if (clicked != text) return false;
            clicked = null;
            return true;
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static bool Button(string text, string style) { return GUI.Pressed(text); }
        public static string TextArea(string text) { GUI.drawn.Add("text " + text); return text; }
    }
}
