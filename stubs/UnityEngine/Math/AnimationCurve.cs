// Stand-in for UnityEngine.AnimationCurve: Hermite curve through keys, clamped outside them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationCurve
    {
        List<Keyframe> k;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => k.ToArray();
            set => k = value.OrderBy(f => f.time).ToList();
        }

        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float s = (v1 - v0) / (t1 - t0);
            return new AnimationCurve(new Keyframe(t0, v0, s, s), new Keyframe(t1, v1, s, s));
        }

        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) =>
            new AnimationCurve(new Keyframe(t0, v0, 0, 0), new Keyframe(t1, v1, 0, 0));

        // Inserts a key with a smooth tangent (mean of the neighbour slopes, flat at the ends); -1 if a key has that time.
        public int AddKey(float time, float value)
        {
            if (k.Any(f => f.time == time))
                return -1;
            int i = k.Count(f => f.time < time);
            float s = 0;
            if (i > 0 && i < k.Count)
                s = ((value - k[i - 1].value) / (time - k[i - 1].time) + (k[i].value - value) / (k[i].time - time)) / 2;
            k.Insert(i, new Keyframe(time, value, s, s));
            return i;
        }

        /// <summary>
        /// Outside the keys the end values always hold; this stub has no preWrapMode or
        /// postWrapMode, unlike Unity, where curves can loop or ping-pong.
        /// </summary>
        public float Evaluate(float t)
        {
            if (k.Count == 0)
                return 0;
            if (t <= k[0].time)
                return k[0].value;
            int i = k.FindIndex(f => f.time > t);
            if (i < 0)
                return k[k.Count - 1].value;
            Keyframe a = k[i - 1], b = k[i];
            float m0 = a.outTangent, m1 = b.inTangent;
            if (float.IsInfinity(m0) || float.IsInfinity(m1))
                return a.value;
            float d = b.time - a.time, s = (t - a.time) / d, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * d * m0 + (3 * s2 - 2 * s3) * b.value + (s3 - s2) * d * m1;
        }
    }
}
