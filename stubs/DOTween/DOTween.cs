// Stand-in for DOTween (DG.Tweening): PathType/PathMode, TweenCallback, DOGetter/DOSetter, and Transform.DOPath with SetEase,
// SetLookAt and DOKill. Tweens advance by Time.deltaTime in each engine frame (a hook in EngineLoop).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public enum PathType { Linear, CatmullRom, CubicBezier }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum Ease { Unset, Linear, OutQuad }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool killed;
        internal abstract void Apply(float t);
        internal void Step(float dt)
        {
            elapsed += dt;
            float p = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            Apply(ease == Ease.Linear ? p : -p * (p - 2));
            if (p >= 1) killed = true;
        }
    }
    public class Tweener : Tween
    {
        internal Action<float> apply;
        internal override void Apply(float t) => apply(t);
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTween() => EngineLoop.frameHooks.Add(Update);
        internal static void Add(Tween t) => tweens.Add(t);
        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && t.target is UnityEngine.Object o && !o) t.killed = true;
                if (!t.killed) t.Step(Time.deltaTime);
                if (t.killed) tweens.Remove(t);
            }
        }
        public static int Kill(object target)
        {
            int n = 0;
            foreach (Tween t in tweens) if (!t.killed && t.target == target) { t.killed = true; n++; }
            return n;
        }
    }

    // A path through the waypoints, sampled into a length table so the tween moves at constant speed.
    sealed class PathTrack
    {
        readonly List<Vector3> pts = new List<Vector3>();
        readonly List<float> lengths = new List<float>();
        internal PathTrack(Vector3 start, Vector3[] waypoints, PathType type, int resolution)
        {
            var wp = new List<Vector3> { start };
            wp.AddRange(waypoints);
            int steps = type == PathType.Linear ? 1 : Math.Max(resolution, 1);
            pts.Add(start);
            for (int i = 0; i < wp.Count - 1; i++)
                for (int s = 1; s <= steps; s++)
                {
                    float u = (float)s / steps;
                    if (type == PathType.Linear) pts.Add(Vector3.Lerp(wp[i], wp[i + 1], u));
                    else
                    {
                        Vector3 p0 = i > 0 ? wp[i - 1] : wp[i] * 2 - wp[i + 1], p3 = i + 2 < wp.Count ? wp[i + 2] : wp[i + 1] * 2 - wp[i];
                        pts.Add(CatmullRom(p0, wp[i], wp[i + 1], p3, u));
                    }
                }
            float total = 0;
            lengths.Add(0);
            for (int i = 1; i < pts.Count; i++) lengths.Add(total += Vector3.Distance(pts[i - 1], pts[i]));
        }
        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) =>
            0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
        internal Vector3 At(float perc)
        {
            float d = Mathf.Clamp01(perc) * lengths[lengths.Count - 1];
            int i = lengths.BinarySearch(d);
            if (i >= 0) return pts[i];
            i = ~i;
            if (i >= pts.Count) return pts[pts.Count - 1];
            return Vector3.Lerp(pts[i - 1], pts[i], (d - lengths[i - 1]) / (lengths[i] - lengths[i - 1]));
        }
    }

    public class PathTweener : Tweener
    {
        internal PathTrack track;
        internal PathMode mode;
        internal float lookAhead = -1;
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// gizmoColor is ignored in this stub; in DOTween it colours the path gizmo drawn in the
        /// editor's scene view.
        /// </summary>
        public static PathTweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var t = new PathTweener { target = target, duration = duration, mode = pathMode, track = new PathTrack(target.position, path, pathType, resolution) };
            t.apply = p =>
            {
                target.position = t.track.At(p);
                if (t.lookAhead < 0 || t.mode == PathMode.Ignore) return;
                Vector3 dir = t.track.At(p + t.lookAhead) - target.position;
                if (dir.sqrMagnitude < 1e-10f) return;
                if (t.mode == PathMode.Full3D) target.LookAt(target.position + dir);
                else if (t.mode == PathMode.TopDown2D) target.rotation = Quaternion.Euler(0, Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg, 0);
                else target.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
            };
            DOTween.Add(t);
            return t;
        }
        /// <summary>
        /// complete is ignored in this stub, so tweens stop where they are; in DOTween, complete
        /// set to true first sends each tween to its end state before killing it.
        /// </summary>
        public static int DOKill(this Transform target, bool complete = false) => DOTween.Kill(target);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static PathTweener SetLookAt(this PathTweener t, float lookAhead) { t.lookAhead = Mathf.Clamp(lookAhead, 0.0001f, 0.9999f); return t; }
    }
}
