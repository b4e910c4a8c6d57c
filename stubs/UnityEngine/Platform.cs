// Stand-in for the Unity engine (not Unity's code): time, screen, log, application, saved prefs,
// input and the inspector attributes. The host (the example, a test) sets the input, the screen
// size and the reachability; OpenURL records and prints the address.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        /// <summary>Every line logged since the last reset, as the console shows it.</summary>
        public static readonly List<string> log = new List<string>();

        static void Write(string line)
        {
            log.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }

        public static void LogError(object message) { Write("Error: " + message); }

        public static void LogException(Exception e) { Write("Exception: " + e); }

        /// <summary>
        /// Nothing is drawn here; Unity draws the line in the scene view for the given time.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static readonly List<string> openedURLs = new List<string>();

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        internal static void Reset()
        {
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            openedURLs.Clear();
        }
    }

    /// <summary>Saved settings, kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public enum KeyCode { Space, LeftControl }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>Input as the host sets it: touches, held keys and the mouse. Button presses last one frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool mousePressed, mouseReleased;

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        /// <summary>
        /// Only button 0 ever reports a press or release here; Unity tracks the other mouse buttons
        /// too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mousePressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseReleased; }

        internal static void EndFrame() { mousePressed = mouseReleased = false; }

        internal static void Reset()
        {
            touches = new Touch[0];
            held.Clear();
            mousePosition = Vector3.zero;
            EndFrame();
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public enum RenderMode { ScreenSpaceOverlay, WorldSpace }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    /// <summary>
    /// The limits are dropped in this stub; Unity's RangeAttribute keeps min and max for the
    /// inspector.
    /// </summary>
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public class HideInInspector : Attribute { }

    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Only one required type can be given here; Unity's RequireComponent also has constructors
        /// taking two or three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
