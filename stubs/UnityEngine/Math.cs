// Stand-in for the Unity engine (see README.md): vectors, rotations, Mathf, Random and Time;
// System.Numerics does the sums.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => N.Vector3.Distance(N.Vector3.Zero, this);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;
        internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        readonly N.Quaternion q;

        Quaternion(N.Quaternion q) => this.q = q;

        internal static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        // Unity's order: z, then x, then y, in degrees.
        internal static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(Axis(N.Vector3.UnitY, y) * Axis(N.Vector3.UnitX, x) * Axis(N.Vector3.UnitZ, z));

        static N.Quaternion Axis(N.Vector3 axis, float degrees) => N.Quaternion.CreateFromAxisAngle(axis, degrees * MathF.PI / 180);

        internal static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            var f = N.Vector3.Normalize(forward);
            var r = N.Vector3.Normalize(N.Vector3.Cross(upwards, f));
            var u = N.Vector3.Cross(f, r);
            return new Quaternion(N.Quaternion.CreateFromRotationMatrix(
                new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, Mathf.Clamp01(t)));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion r, Vector3 v) => N.Vector3.Transform(v, r.q);
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f) => Math.Abs(f);

        public static int Max(int a, int b) => Math.Max(a, b);

        internal static float Clamp01(float f) => Math.Clamp(f, 0, 1);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 seconds in this stub, whereas Unity's deltaTime is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }
}
