// Stand-in for Unity's maths types: Vector3, Color, Mathf, Random and AnimationCurve.
using System;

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

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public Vector3 normalized
        {
            get { return magnitude > 1e-5f ? this / magnitude : zero; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return a * d;
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return a + (b - a) * t;
        }

        // Turns the direction and moves the length from a to b.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            float angle = (float)Math.Acos(Mathf.Clamp(Dot(a.normalized, b.normalized), -1, 1));
            if (a.magnitude < 1e-5f || b.magnitude < 1e-5f || angle < 1e-4f || angle > Mathf.PI - 1e-4f)
            {
                return Lerp(a, b, t);
            }
            Vector3 direction = (a.normalized * (float)Math.Sin((1 - t) * angle) + b.normalized * (float)Math.Sin(t * angle)) / (float)Math.Sin(angle);
            return direction * Mathf.Lerp(a.magnitude, b.magnitude, t);
        }

        public override string ToString()
        {
            return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black
        {
            get { return new Color(0, 0, 0); }
        }

        public static Color white
        {
            get { return new Color(1, 1, 1); }
        }

        public override string ToString()
        {
            return string.Format("RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }

        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }

        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static float Clamp(float value, float min, float max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0, 1);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }
    }

    public static class Random
    {
        private static readonly System.Random ms_random = new System.Random();

        /// <summary>The maximum is left out.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? ms_random.Next(min, max) : min;
        }

        /// <summary>Both ends are in.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(ms_random.Next() / (double)(int.MaxValue - 1));
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Linear between its keys, clamped at the ends.</summary>
    public class AnimationCurve
    {
        private readonly Keyframe[] m_keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            m_keys = keys;
        }

        /// <summary>
        /// Unity evaluates a curve with a Hermite spline through each key's tangents, and a
        /// Keyframe built from only a time and a value gets flat tangents. So between two keys
        /// Unity eases in and out, where this stub moves in a straight line. At a quarter of the
        /// way from 0 to 1, for example, this gives 0.25 and Unity about 0.16.
        /// </summary>
        public float Evaluate(float time)
        {
            if (m_keys.Length == 0)
            {
                return 0;
            }
            if (time <= m_keys[0].time)
            {
                return m_keys[0].value;
            }
            for (int i = 1; i < m_keys.Length; ++i)
            {
                if (time <= m_keys[i].time)
                {
                    Keyframe from = m_keys[i - 1];
                    Keyframe to = m_keys[i];
                    return Mathf.Lerp(from.value, to.value, (time - from.time) / (to.time - from.time));
                }
            }
            return m_keys[m_keys.Length - 1].value;
        }
    }
}
