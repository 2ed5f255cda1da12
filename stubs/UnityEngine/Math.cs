// Stand-in for the Unity engine, which cannot run here: vectors, rotations and random numbers,
// with only the members that the game's scripts call.
using System;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        internal float this[int axis] { get { return axis == 0 ? x : axis == 1 ? y : z; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }

        /// <summary>
        /// Length 1 in the same direction; a zero vector stays zero.
        /// </summary>
        public Vector3 normalized {
            get {
                float length = Distance(this, new Vector3());
                return length > 1e-5f ? this * (1 / length) : new Vector3();
            }
        }

        public void Normalize() {
            this = normalized;
        }

        public static float Distance(Vector3 a, Vector3 b) {
            Vector3 d = a - b;
            return Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        /// <summary>
        /// Moves at most maxDistanceDelta toward target, never past it.
        /// </summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b) {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public override string ToString() {
            return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    /// <summary>
    /// Euler angles in degrees, applied z first, then x, then y.
    /// </summary>
    public struct Quaternion {
        float x, y, z, w;

        Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>
        /// Each angle between 0 and 360.
        /// </summary>
        public Vector3 eulerAngles {
            get {
                double pitch = Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))));
                double yaw = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                double roll = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
            }
        }

        /// <summary>
        /// Turns the z axis to the forward direction, keeping the world's up.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward) {
            Vector3 f = forward.normalized;
            return Euler(new Vector3(-Degrees(Math.Asin(f.y)), Degrees(Math.Atan2(f.x, f.z)), 0));
        }

        internal static Quaternion Euler(Vector3 angles) {
            return Mul(Mul(Turn(0, 1, 0, angles.y), Turn(1, 0, 0, angles.x)), Turn(0, 0, 1, angles.z));
        }

        static Quaternion Turn(float ax, float ay, float az, float degrees) {
            double half = degrees * Math.PI / 360;
            float s = (float) Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float) Math.Cos(half));
        }

        static float Degrees(double radians) {
            float degrees = (float) (radians * 180 / Math.PI) % 360;
            return degrees < 0 ? degrees + 360 : degrees;
        }

        internal static Quaternion Mul(Quaternion a, Quaternion b) {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        internal static Quaternion Inverse(Quaternion q) {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        internal static Vector3 Rotate(Quaternion q, Vector3 v) {
            Vector3 axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(axis, v) * 2;
            return v + t * q.w + Vector3.Cross(axis, t);
        }
    }

    public static class Mathf {
        public static float Sqrt(float f) {
            return (float) Math.Sqrt(f);
        }
    }

    public static class Random {
        static System.Random generator = new System.Random();

        /// <summary>
        /// This stub never returns max, since NextDouble stays below 1. Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) {
            return min + (float) generator.NextDouble() * (max - min);
        }

        /// <summary>
        /// max is excluded.
        /// </summary>
        public static int Range(int min, int max) {
            return generator.Next(min, max);
        }
    }
}
