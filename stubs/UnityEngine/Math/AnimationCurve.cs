// Stand-in for Unity's UnityEngine.AnimationCurve (math): sorted keys, cubic Hermite Evaluate with wrap modes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationCurve
    {
        private readonly List<Keyframe> list = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public Keyframe[] keys
        {
            get => list.ToArray();
            set
            {
                list.Clear();
                if (value == null) return;
                // Stable sort by time.
                for (int i = 0; i < value.Length; i++)
                {
                    int at = list.Count;
                    while (at > 0 && list[at - 1].time > value[i].time) at--;
                    list.Insert(at, value[i]);
                }
            }
        }

        public int AddKey(Keyframe key)
        {
            int at = 0;
            while (at < list.Count && list[at].time < key.time) at++;
            if (at < list.Count && list[at].time == key.time) return -1;
            list.Insert(at, key);
            return at;
        }

        public float Evaluate(float time)
        {
            int n = list.Count;
            if (n == 0) return 0f;
            if (n == 1) return list[0].value;

            float first = list[0].time, last = list[n - 1].time, length = last - first;
            if (length <= 0f) return list[0].value;

            if (time < first || time > last)
            {
                WrapMode mode = time < first ? preWrapMode : postWrapMode;
                if (mode == WrapMode.Loop)
                {
                    float r = (time - first) % length;
                    if (r < 0f) r += length;
                    time = first + r;
                }
                else if (mode == WrapMode.PingPong)
                {
                    float r = (time - first) % (2f * length);
                    if (r < 0f) r += 2f * length;
                    time = first + (r <= length ? r : 2f * length - r);
                }
                else
                {
                    return time < first ? list[0].value : list[n - 1].value;
                }
            }

            int i = 0;
            while (i < n - 2 && time > list[i + 1].time) i++;
            Keyframe k0 = list[i], k1 = list[i + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;

            // This is a plain cubic Hermite between the two keys, and tangentMode is never read.
            // Unity also has weighted tangents, which this stub's Keyframe cannot hold.
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }
    }
}
