// Stand-in for the Unity engine (not Unity's code): the platform, input the host presses, screen, quality, GUI buttons and editor attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class SystemInfo
    {
        /// <summary>
        /// A writable field holding the host's OS string, which a test can overwrite; Unity's
        /// SystemInfo.operatingSystem is a read-only property.
        /// </summary>
        public static string operatingSystem = Environment.OSVersion.ToString();
    }

    /// <summary>Legacy GUI texture: a screen rectangle that answers hit tests.</summary>
    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public bool HitTest(Vector3 screenPosition) => pixelInset.Contains(new Vector2(screenPosition.x, screenPosition.y));
    }

    public static class Application
    {
        /// <summary>The stand-in runs as a Linux player unless the host sets another.</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Always true here, whereas Unity answers false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static int targetFrameRate = -1;
        public static string persistentDataPath = Environment.CurrentDirectory;
        /// <summary>The last address the game asked to open (stand-in only: nothing is opened).</summary>
        public static string openedURL;
        public static bool quit;
        public static void OpenURL(string url) { openedURL = url; Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Only sets quit and logs; the process keeps running, unlike a Unity player, which closes.
        /// </summary>
        public static void Quit() { quit = true; Debug.Log("Application.Quit"); }
    }

    public enum KeyCode { None = 0, Space = 32, Escape = 27, A = 97, D = 100, F = 102, L = 108 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Input the host sets: keys held or pressed this frame, axes, mouse and touches.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static readonly bool[] mouseButtons = new bool[3];
        public static bool multiTouchEnabled = true;

        static string Name(KeyCode key) => key.ToString().ToLowerInvariant();

        /// <summary>Stand-in only: presses a key for this frame and holds it until Release.</summary>
        public static void Press(string key) { held.Add(key); down.Add(key); }
        public static void Release(string key) { held.Remove(key); up.Add(key); }
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKey(KeyCode key) => held.Contains(Name(key));
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(Name(key));
        public static bool GetKeyUp(string name) => up.Contains(name);
        public static bool GetKeyUp(KeyCode key) => up.Contains(Name(key));
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetMouseButton(int button) => mouseButtons[button];
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        internal static void EndFrame() { down.Clear(); up.Clear(); }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        /// <summary>
        /// Ignores fullscreen and changes size at once; Unity switches resolution only when the
        /// current frame finishes.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int GetQualityLevel() => level;
        /// <summary>
        /// applyExpensiveChanges is ignored and the index is stored as given.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
    }

    public static class GUI
    {
        /// <summary>Stand-in only: the caption of the button the host presses; GUI.Button answers true for it once.</summary>
        public static string pressed;
        public static bool Button(Rect position, string text)
        {
            if (pressed != text) return false;
            pressed = null;
            return true;
        }
        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
