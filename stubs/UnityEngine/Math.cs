// Stand-in for Unity's math types (Unity is not available here): vectors, a rotation about z,
// colours, rectangles, 4x4 matrices, Mathf and Random.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Vector3.Lerp in this stub does not clamp t, so t outside 0 to 1 extrapolates past a or b;
    /// Unity's Vector3.Lerp clamps t to that range, and only LerpUnclamped behaves as this one
    /// does.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }

        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 v && this == v; }

        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
    }

    /// <summary>A rotation; only the turn about z moves anything in this stand-in.</summary>
    public struct Quaternion
    {
        private Vector3 euler;

        public static Quaternion identity { get { return new Quaternion(); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { euler = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        }

        private static float Wrap(float a)
        {
            a %= 360f;
            return a < 0 ? a + 360f : a;
        }

        public Vector3 eulerAngles { get { return euler; } }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // The x and y angles are ignored here, so only the turn about z is applied, while
            // Unity rotates the vector by the full rotation.
            double r = q.euler.z * Math.PI / 180.0;
            float c = (float)Math.Cos(r);
            float s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red { get { return new Color(1, 0, 0); } }

        public static Color black { get { return new Color(0, 0, 0); } }

        public static Color white { get { return new Color(1, 1, 1); } }

        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Matrix4x4
    {
        private float[] m;

        private float[] M { get { return m ?? (m = new float[16]); } }

        public float this[int row, int column]
        {
            get { return M[row * 4 + column]; }
            set { M[row * 4 + column] = value; }
        }

        /// <summary>Translation and scale (the rotation is always the identity here).</summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Matrix4x4 r = new Matrix4x4();
            r[0, 0] = s.x;
            r[1, 1] = s.y;
            r[2, 2] = s.z;
            r[0, 3] = pos.x;
            r[1, 3] = pos.y;
            r[2, 3] = pos.z;
            r[3, 3] = 1;
            return r;
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 r = new Matrix4x4();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    float sum = 0;
                    for (int k = 0; k < 4; k++) sum += a[i, k] * b[k, j];
                    r[i, j] = sum;
                }
            }
            return r;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }

        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>Makes the sequence repeatable, as Random.InitState does.</summary>
        public static void InitState(int seed) { generator = new System.Random(seed); }

        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

        /// <summary>
        /// NextDouble is below 1, so this stub never returns max itself, while Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
    }
}
