// Stands in for the Unity engine: its value types and static services (time, random, input, files, prefs).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Any index other than 0 or 1 gives z; Unity's Vector3 indexer throws for an index past 2.
        /// </summary>
        public float this[int index] { get { return index == 0 ? x : index == 1 ? y : z; } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Random
    {
        private static System.Random source = new System.Random();

        public static void InitState(int seed)
        {
            source = new System.Random(seed);
        }

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : source.Next(min, max);
        }

        /// <summary>
        /// NextDouble stays below 1, so max is never returned; Unity's float Random.Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }
    }

    public static class Application
    {
        /// <summary>
        /// A writable field starting at "."; in Unity this property is read-only and set by the
        /// platform.
        /// </summary>
        public static string persistentDataPath = ".";
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    /// <summary>
    /// The host sets the mouse for a frame; the button presses and the axes last that one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static int ButtonDown = -1;
        public static int ButtonUp = -1;
        public static float MouseX;
        public static float MouseY;

        public static bool GetMouseButtonDown(int button)
        {
            return ButtonDown == button;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return ButtonUp == button;
        }

        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse X" ? MouseX : axisName == "Mouse Y" ? MouseY : 0;
        }

        internal static void EndFrame()
        {
            ButtonDown = -1;
            ButtonUp = -1;
            MouseX = 0;
            MouseY = 0;
        }
    }
}
