// Stand-in for UnityEngine.AnimationCurve and Keyframe: keys with tangents, evaluated as Hermite segments, clamped at the ends.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public class AnimationCurve
    {
        readonly List<Keyframe> k = new List<Keyframe>();
        public AnimationCurve(params Keyframe[] keys) { foreach (Keyframe key in keys) AddKey(key); }
        public int length => k.Count;
        public Keyframe this[int index] => k[index];
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            int i = k.FindIndex(x => x.time >= key.time);
            if (i >= 0 && k[i].time == key.time) return -1;
            if (i < 0) i = k.Count;
            k.Insert(i, key);
            return i;
        }
        public float Evaluate(float time)
        {
            if (k.Count == 0) return 0;
            // Times outside the keys always give the end keys' values here; Unity instead follows
            // the curve's preWrapMode and postWrapMode, which can loop or ping-pong.
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Count - 1].time) return k[k.Count - 1].value;
            int i = k.FindIndex(x => x.time > time);
            Keyframe a = k[i - 1], b = k[i];
            float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
    }
}
