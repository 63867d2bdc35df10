// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Bounds, Color, Mathf, Random),
// written from what this project's scripts call; it is not the engine. The formulas are Unity's
// definitions.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float i_X, float i_Y)
        {
            x = i_X;
            y = i_Y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 down { get { return new Vector2(0f, -1f); } }

        public float sqrMagnitude { get { return x * x + y * y; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }

        public Vector2 normalized
        {
            get
            {
                Vector2 result = this;
                result.Normalize();
                return result;
            }
        }

        /// <summary>
        /// A vector too short to have a direction becomes zero.
        /// </summary>
        public void Normalize()
        {
            float length = magnitude;
            this = length > 1e-5f ? this / length : zero;
        }

        public static Vector2 Lerp(Vector2 i_A, Vector2 i_B, float i_T)
        {
            return i_A + (i_B - i_A) * Mathf.Clamp01(i_T);
        }

        public static Vector2 operator +(Vector2 i_A, Vector2 i_B) { return new Vector2(i_A.x + i_B.x, i_A.y + i_B.y); }
        public static Vector2 operator -(Vector2 i_A, Vector2 i_B) { return new Vector2(i_A.x - i_B.x, i_A.y - i_B.y); }
        public static Vector2 operator *(Vector2 i_A, float i_D) { return new Vector2(i_A.x * i_D, i_A.y * i_D); }
        public static Vector2 operator *(float i_D, Vector2 i_A) { return i_A * i_D; }
        public static Vector2 operator /(Vector2 i_A, float i_D) { return new Vector2(i_A.x / i_D, i_A.y / i_D); }

        public static implicit operator Vector2(Vector3 i_V) { return new Vector2(i_V.x, i_V.y); }
        public static implicit operator Vector3(Vector2 i_V) { return new Vector3(i_V.x, i_V.y, 0f); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float i_X, float i_Y, float i_Z)
        {
            x = i_X;
            y = i_Y;
            z = i_Z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public static Vector3 Lerp(Vector3 i_A, Vector3 i_B, float i_T)
        {
            return i_A + (i_B - i_A) * Mathf.Clamp01(i_T);
        }

        public static Vector3 operator +(Vector3 i_A, Vector3 i_B) { return new Vector3(i_A.x + i_B.x, i_A.y + i_B.y, i_A.z + i_B.z); }
        public static Vector3 operator -(Vector3 i_A, Vector3 i_B) { return new Vector3(i_A.x - i_B.x, i_A.y - i_B.y, i_A.z - i_B.z); }
        public static Vector3 operator *(Vector3 i_A, float i_D) { return new Vector3(i_A.x * i_D, i_A.y * i_D, i_A.z * i_D); }
        public static Vector3 operator *(float i_D, Vector3 i_A) { return i_A * i_D; }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float i_X, float i_Y, float i_Z, float i_W)
        {
            x = i_X;
            y = i_Y;
            z = i_Z;
            w = i_W;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        internal Quaternion conjugate { get { return new Quaternion(-x, -y, -z, w); } }

        /// <summary>
        /// Degrees, applied about z, then x, then y, as Unity does.
        /// </summary>
        public static Quaternion Euler(float i_X, float i_Y, float i_Z)
        {
            return AngleAxis(i_Y, 0f, 1f, 0f) * AngleAxis(i_X, 1f, 0f, 0f) * AngleAxis(i_Z, 0f, 0f, 1f);
        }

        private static Quaternion AngleAxis(float i_Degrees, float i_X, float i_Y, float i_Z)
        {
            float half = i_Degrees * Mathf.PI / 360f;
            float sin = Mathf.Sin(half);
            return new Quaternion(i_X * sin, i_Y * sin, i_Z * sin, Mathf.Cos(half));
        }

        public static Quaternion operator *(Quaternion i_A, Quaternion i_B)
        {
            return new Quaternion(
                i_A.w * i_B.x + i_A.x * i_B.w + i_A.y * i_B.z - i_A.z * i_B.y,
                i_A.w * i_B.y + i_A.y * i_B.w + i_A.z * i_B.x - i_A.x * i_B.z,
                i_A.w * i_B.z + i_A.z * i_B.w + i_A.x * i_B.y - i_A.y * i_B.x,
                i_A.w * i_B.w - i_A.x * i_B.x - i_A.y * i_B.y - i_A.z * i_B.z);
        }
    }

    public struct Bounds
    {
        private Vector3 m_Center;
        private Vector3 m_Size;

        public Bounds(Vector3 i_Center, Vector3 i_Size)
        {
            m_Center = i_Center;
            m_Size = i_Size;
        }

        public Vector3 min { get { return m_Center - m_Size * 0.5f; } }
        public Vector3 max { get { return m_Center + m_Size * 0.5f; } }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float i_R, float i_G, float i_B, float i_A)
        {
            r = i_R;
            g = i_G;
            b = i_B;
            a = i_A;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92f, 0.016f, 1f); } }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask i_Mask) { return i_Mask.value; }
        public static implicit operator LayerMask(int i_Value) { return new LayerMask { value = i_Value }; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static readonly float Epsilon = float.Epsilon;

        public static float Abs(float i_F) { return Math.Abs(i_F); }
        public static float Sin(float i_F) { return (float)Math.Sin(i_F); }
        public static float Cos(float i_F) { return (float)Math.Cos(i_F); }
        public static float Pow(float i_F, float i_P) { return (float)Math.Pow(i_F, i_P); }
        public static float Max(float i_A, float i_B) { return i_A > i_B ? i_A : i_B; }
        public static int Max(int i_A, int i_B) { return i_A > i_B ? i_A : i_B; }
        public static int CeilToInt(float i_F) { return (int)Math.Ceiling(i_F); }
        public static float Clamp(float i_Value, float i_Min, float i_Max) { return i_Value < i_Min ? i_Min : i_Value > i_Max ? i_Max : i_Value; }
        public static float Clamp01(float i_Value) { return Clamp(i_Value, 0f, 1f); }
        public static float Lerp(float i_A, float i_B, float i_T) { return i_A + (i_B - i_A) * Clamp01(i_T); }

        public static float InverseLerp(float i_A, float i_B, float i_Value)
        {
            return i_A != i_B ? Clamp01((i_Value - i_A) / (i_B - i_A)) : 0f;
        }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        /// <summary>
        /// The same seed gives the same sequence.
        /// </summary>
        public static void InitState(int i_Seed)
        {
            // A seed gives System.Random's sequence here, not the one Unity's own generator gives
            // for the same seed, so seeded runs do not repeat the engine's numbers.
            s_Random = new System.Random(i_Seed);
        }

        /// <summary>
        /// Between 0 and 1, both included.
        /// </summary>
        public static float value { get { return s_Random.Next(0x1000001) / (float)0x1000000; } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2f * Mathf.PI;
                float radius = (float)Math.Sqrt(value);
                return new Vector2(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle));
            }
        }

        /// <summary>
        /// Both ends included.
        /// </summary>
        public static float Range(float i_Min, float i_Max)
        {
            return i_Min + (i_Max - i_Min) * value;
        }

        /// <summary>
        /// The maximum is excluded.
        /// </summary>
        public static int Range(int i_Min, int i_Max)
        {
            return i_Min < i_Max ? s_Random.Next(i_Min, i_Max) : i_Min;
        }
    }
}
