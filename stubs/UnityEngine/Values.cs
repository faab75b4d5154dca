// Stand-in for the Unity engine: values, math, time, input, application, debug, yield instructions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0f) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity { get { return new Quaternion { w = 1f }; } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) { t = Math.Clamp(t, 0f, 1f); return a + (b - a) * t; }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static int Clamp(int value, int min, int max) { return Math.Clamp(value, min, max); }
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed sixtieth of a second on every frame, unlike Unity, which measures the real time
        /// of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get { return (float)Host.time; } }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27
    }

    /// <summary>What the host set for the current frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string typed = string.Empty;
        internal static bool mouseDown, mouseHeld;
        internal static Vector3 mousePos;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || typed.Length > 0 || mouseDown; } }
        public static string inputString { get { return typed; } }
        /// <summary>
        /// Only button 0 ever reports in this stub; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && (mouseDown || mouseHeld); }
        public static Vector3 mousePosition { get { return mousePos; } }
    }

    public enum TouchScreenKeyboardType
    {
        Default
    }

    /// <summary>An on-screen keyboard. Only one that Open returned is shown and typed into.</summary>
    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard s_Shown;
        internal bool m_Active, m_Done;
        internal string m_Text;

        /// <summary>
        /// Only the text is kept, and the keyboard type and other options are ignored, unlike
        /// Unity, which uses them to set up the keyboard it shows.
        /// </summary>
        public TouchScreenKeyboard(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            m_Text = text;
        }

        public static TouchScreenKeyboard Open(string text)
        {
            s_Shown = new TouchScreenKeyboard(text, TouchScreenKeyboardType.Default, true, false, false, false, string.Empty);
            s_Shown.m_Active = true;
            return s_Shown;
        }

        public bool active { get { return m_Active; } set { m_Active = value; } }
        public bool done { get { return m_Done; } }
        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    public static class Application
    {
        public static string dataPath { get; internal set; }
        internal static bool constructing;
        static string persistentPath;

        /// <summary>As in the engine, a component's constructor or field initialiser may not read it.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (constructing)
                    throw new InvalidOperationException("get_persistentDataPath is not allowed to be called from a MonoBehaviour constructor (or instance field initializer)");
                return persistentPath;
            }
            internal set { persistentPath = value; }
        }
        public static int targetFrameRate { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal object wait;
        internal int yieldFrame;
        internal double resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class WaitWhile
    {
        internal readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }
}
