// Stand-in for the rest of the Unity engine that the game's scripts use: values, time, input, GUI,
// settings, logging, the application, animation, audio, cameras, scenes and events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the Unity values and engine services the game's scripts call, printing or keeping
    /// in memory what the engine would render, play, save or open.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float InverseLerp(float a, float b, float value) { return a == b ? 0 : Math.Clamp((value - a) / (b - a), 0, 1); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Always equal to time here, unlike Unity, where unscaledTime ignores Time.timeScale.
        /// </summary>
        public static float unscaledTime { get { return time; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        JoystickButton0 = 330, JoystickButton1 = 331
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0; }

        /// <summary>
        /// Stand-in: the key is down in the next frame.
        /// </summary>
        public static void Press(KeyCode key) { down.Add(key); }

        /// <summary>
        /// Stand-in: the axis stays at this value until it is set again.
        /// </summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame() { down.Clear(); }
    }

    public class GUIStyle { public int fontSize; }

    public class GUISkin { public GUIStyle button = new GUIStyle(), label = new GUIStyle(); }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();

        /// <summary>
        /// What the last OnGUI drew: labels as they are, buttons in brackets.
        /// </summary>
        public static readonly List<string> drawn = new List<string>();

        /// <summary>
        /// Stand-in: the label of the button clicked in the next frame.
        /// </summary>
        public static string clicked;

        public static bool Button(Rect position, string text)
        {
            drawn.Add("[" + text + "]");
            return text == clicked;
        }

        public static void Label(Rect position, string text) { drawn.Add(text); }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable fixed values here, unlike Unity, where width and height are read-only and
        /// follow the actual window.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        /// <summary>
        /// Does nothing here, unlike Unity, which writes the preferences to disk; values last only
        /// for the process.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static void LoadLevel(int index) { EngineLoop.LoadScene(index); }
        /// <summary>
        /// Only prints the address, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[Application] open " + url); }

        public static void Quit()
        {
            Console.WriteLine("[Application] quit");
            EngineLoop.SendAll("OnApplicationQuit");
            EngineLoop.quit = true;
        }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>
        /// Linear between the keys, clamped outside them.
        /// </summary>
        public float Evaluate(float time)
        {
            // Unity's curves use each key's tangents, so its values between keys differ from this
            // straight-line interpolation.
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            return keys[keys.Length - 1].value;
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Always marks playing and returns true, unlike Unity, which returns false when there is
        /// no default clip.
        /// </summary>
        public bool Play() { return isPlaying = true; }
        /// <summary>
        /// Empty here; Unity rewinds all the animations to their start.
        /// </summary>
        public void Rewind() { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;

        public void Play() { Console.WriteLine("[AudioSource] play " + clip.name); }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public float depth, orthographicSize = 5;

        /// <summary>
        /// Orthographic: the screen's height spans twice orthographicSize, centred on the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Every camera maps this way here; Unity uses this orthographic mapping only for
            // orthographic cameras and a perspective projection otherwise.
            float unit = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
        }
    }

    public class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();

        /// <summary>
        /// Stand-in: adds a scene to the build, as a method that builds it; the index is the order added.
        /// </summary>
        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        public static void LoadScene(int sceneBuildIndex) { EngineLoop.LoadScene(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { EngineLoop.LoadScene(scenes.FindIndex(s => s.Key == sceneName)); }
    }
}

namespace UnityEngine.Events
{
    public abstract class UnityEvent<T0>
    {
        readonly List<KeyValuePair<Object, string>> calls = new List<KeyValuePair<Object, string>>();

        /// <summary>
        /// Stand-in: a listener as a scene sets it up, a target object and the name of its method.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName) { calls.Add(new KeyValuePair<Object, string>(target, methodName)); }

        public int GetPersistentEventCount() { return calls.Count; }
        public string GetPersistentMethodName(int index) { return calls[index].Value; }

        /// <summary>
        /// Passes the argument to a method that takes one; other parameters get their defaults.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            foreach (KeyValuePair<Object, string> call in calls)
            {
                MethodInfo method = call.Key.GetType().GetMethod(call.Value);
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = parameters.Length == 1 && parameters[0].ParameterType == typeof(T0)
                    ? new object[] { arg0 } : parameters.Select(p => p.DefaultValue).ToArray();
                method.Invoke(call.Key, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// The game's scripts only name this namespace in a using directive.
    /// </summary>
    public class Placeholder { }
}
