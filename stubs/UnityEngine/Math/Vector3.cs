// Stand-in for UnityEngine.Vector3: Unity's 3-D vector math (== is approximate, Lerp/Slerp clamp t).
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public float sqrMagnitude => x * x + y * y + z * z;
        public Vector3 normalized => Normalize(this);
        public void Normalize() { this = Normalize(this); }

        public static Vector3 Normalize(Vector3 v)
        {
            float m = v.magnitude;
            return m > 1E-05f ? v / m : zero;
        }
        public static float Magnitude(Vector3 v) => v.magnitude;
        public static float SqrMagnitude(Vector3 v) => v.sqrMagnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        /// <summary>
        /// A zero n divides by zero, giving NaN components; Unity returns Vector3.zero when n's
        /// squared length is below a tiny epsilon.
        /// </summary>
        public static Vector3 Project(Vector3 v, Vector3 n) => n * Dot(v, n) / Dot(n, n);
        /// <summary>
        /// A zero vector normalizes to zero here, so Angle(zero, right) is Acos(0) = 90 degrees;
        /// Unity returns 0 when either length is near zero.
        /// </summary>
        public static float Angle(Vector3 from, Vector3 to) => (float)Math.Acos(Mathf.Clamp(Dot(from.normalized, to.normalized), -1, 1)) * Mathf.Rad2Deg;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDelta || m == 0 ? target : current + d / m * maxDelta;
        }

        // Directions turn along the great circle, lengths are lerped.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            float la = a.magnitude, lb = b.magnitude;
            if (la < 1E-05f || lb < 1E-05f)
                return Lerp(a, b, t);
            Vector3 na = a / la, nb = b / lb;
            float d = Mathf.Clamp(Dot(na, nb), -1, 1);
            if (d > 0.9999f)
                return Lerp(na, nb, t).normalized * Mathf.Lerp(la, lb, t);
            Vector3 p = nb - na * d;
            if (p.sqrMagnitude < 1E-10f)
                p = Cross(na, Math.Abs(na.x) < 0.9f ? right : up);
            float ang = (float)Math.Acos(d) * t;
            return (na * (float)Math.Cos(ang) + p.normalized * (float)Math.Sin(ang)) * Mathf.Lerp(la, lb, t);
        }

        /// <summary>
        /// As in Mathf.SmoothDamp, there are no maxSpeed or deltaTime parameters and the speed is
        /// unbounded, unlike Unity.
        /// </summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
        {
            float dt = Time.deltaTime;
            smoothTime = Math.Max(0.0001f, smoothTime);
            float o = 2f / smoothTime, k = o * dt, e = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            Vector3 change = current - target, tmp = (velocity + o * change) * dt;
            velocity = (velocity - o * tmp) * e;
            Vector3 r = target + (change + tmp) * e;
            if (Dot(target - current, r - target) > 0)
            {
                r = target;
                velocity = (r - target) / dt;
            }
            return r;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override string ToString() => Fmt("({0:F1}, {1:F1}, {2:F1})", x, y, z);
        internal static string Fmt(string f, params object[] a) => string.Format(System.Globalization.CultureInfo.InvariantCulture, f, a);
    }
}
