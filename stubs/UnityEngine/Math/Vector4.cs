// Part of the Unity engine stand-in: UnityEngine.Vector4.
using System.Globalization;

namespace UnityEngine
{
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }

        // Equal when no component differs by more than a hundred-thousandth, so float rounding does not tell them apart.
        public static bool operator ==(Vector4 lhs, Vector4 rhs)
        {
            return Mathf.Abs(lhs.x - rhs.x) <= 1e-5f && Mathf.Abs(lhs.y - rhs.y) <= 1e-5f && Mathf.Abs(lhs.z - rhs.z) <= 1e-5f && Mathf.Abs(lhs.w - rhs.w) <= 1e-5f;
        }
        public static bool operator !=(Vector4 lhs, Vector4 rhs) { return !(lhs == rhs); }

        // As in Unity: Vector3 -> Vector4 sets w to 0; Vector2 -> Vector4 sets z and w to 0.
        public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0f); }
        public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }

        public override bool Equals(object other)
        {
            if (!(other is Vector4)) return false;
            Vector4 v = (Vector4)other;
            return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z) && w.Equals(v.w);
        }
        public override int GetHashCode() { return System.HashCode.Combine(x, y, z, w); }
        public override string ToString() { return ToString("F1"); }
        public string ToString(string format)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "(" + x.ToString(format, c) + ", " + y.ToString(format, c) + ", " + z.ToString(format, c) + ", " + w.ToString(format, c) + ")";
        }
    }
}
