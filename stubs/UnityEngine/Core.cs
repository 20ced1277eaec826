// Stand-in for Unity's Time, Input, PlayerPrefs, Debug, SystemInfo, Random, Mathf and the
// inspector attributes. Input is set by the host: each press or release is seen for one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float fixedTime;
        public static float timeScale = 1f;
        public static int frameCount;

        internal static void Reset()
        {
            deltaTime = fixedTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static bool _down;
        private static bool _up;

        public static Vector3 mousePosition;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];

        public static bool GetMouseButtonDown(int button) => button == 0 && _down;
        public static bool GetMouseButtonUp(int button) => button == 0 && _up;

        /// <summary> The host presses button 0 at a screen position. </summary>
        public static void Press(Vector3 position)
        {
            mousePosition = position;
            _down = true;
        }

        /// <summary> The host releases button 0 at a screen position. </summary>
        public static void Release(Vector3 position)
        {
            mousePosition = position;
            _up = true;
        }

        internal static void EndFrame()
        {
            _down = _up = false;
        }

        internal static void Reset()
        {
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary> Kept in memory for the process. </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => _values[key] = value;
        public static string GetString(string key, string defaultValue = "") => _values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => _values[key] = value;
        public static void DeleteAll() => _values.Clear();
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = Guid.NewGuid().ToString("N");
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed) => _random = new System.Random(seed);

        /// <summary> Both ends included. </summary>
        public static float Range(float min, float max) => min + (max - min) * (_random.Next(0, (1 << 24) + 1) / (float)(1 << 24));

        /// <summary> The maximum excluded; min itself when the range is empty. </summary>
        public static int Range(int min, int max) => max <= min ? min : _random.Next(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = _random.NextDouble() * 2 * Math.PI;
                double radius = Math.Sqrt(_random.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }
}
