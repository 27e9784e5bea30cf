// Stand-in for the Unity engine's player loop: frames (Start, Update, coroutines, LateUpdate, end of frame, deferred Destroy),
// coroutines with their yield instructions, and Time. The host drives it with EngineLoop.Frame() / Run().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static bool InFrame { get; private set; }
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        internal static readonly List<Action> frameHooks = new List<Action>();
        internal static void DestroyLater(Object o, float t) => pendingDestroy.Add((o, Time.time + t));

        // Runs one frame of every live, active object.
        public static void Frame()
        {
            Time.BeginFrame();
            InFrame = true;
            try
            {
                List<MonoBehaviour> all = Behaviours();
                foreach (MonoBehaviour b in all)
                    if (!b.started && Alive(b)) { b.started = true; b.Call("Start"); }
                foreach (MonoBehaviour b in all) if (Alive(b) && b.started) b.Call("Update");
                foreach (MonoBehaviour b in all) if (Alive(b)) b.RunInvokes();
                foreach (Action hook in frameHooks.ToList()) hook();
                StepCoroutines(all, false);
                foreach (MonoBehaviour b in all) if (Alive(b) && b.started) b.Call("LateUpdate");
                StepCoroutines(Behaviours(), true);
            }
            finally { InFrame = false; }
            foreach (var d in pendingDestroy.Where(d => d.at <= Time.time).ToList()) { pendingDestroy.Remove(d); Object.DestroyImmediate(d.obj); }
        }

        static bool Alive(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;
        static List<MonoBehaviour> Behaviours() => GameObject.live.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        static void StepCoroutines(List<MonoBehaviour> all, bool endOfFrame)
        {
            foreach (MonoBehaviour b in all)
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                    foreach (Coroutine c in b.routines.ToList()) c.Tick(endOfFrame);
                else b.routines.Clear();
        }

        // Runs frames at the target frame rate until Application.Quit or until stop says so.
        public static void Run(Func<bool> stop = null)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!Application.quitting && (stop == null || !stop()))
            {
                long start = sw.ElapsedMilliseconds;
                Frame();
                int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
                int wait = (int)(1000 / rate - (sw.ElapsedMilliseconds - start));
                if (wait > 0) Thread.Sleep(wait);
            }
        }
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
        // Each frame advances game time by one frame's length at the target frame rate, so tests are repeatable.
        internal static void BeginFrame()
        {
            // With targetFrameRate at 0 or below, each frame counts as a thirtieth of a second.
            // Unity then uses the platform's default rate and measures real frame time.
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
            deltaTime = timeScale / rate;
            time += deltaTime;
            frameCount++;
        }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public partial class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        public virtual float progress { get; internal set; }
        /// <summary>
        /// Handlers added after Complete are never called here. Unity calls a handler at once when
        /// it is added to an operation that has already completed.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { progress = 1; isDone = true; completed?.Invoke(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly MonoBehaviour owner;
        object waitingOn;
        float resumeAt;
        int yieldedFrame = -1;
        internal IEnumerator Root { get; }
        internal string MethodName { get; }
        public bool Done { get; private set; }
        internal Coroutine(IEnumerator routine, MonoBehaviour owner, string methodName)
        {
            Root = routine; this.owner = owner; MethodName = methodName;
            if (routine != null) stack.Push(routine); else Done = true;
        }
        internal void Stop() { Done = true; stack.Clear(); owner.routines.Remove(this); }

        internal void Tick(bool endOfFrame)
        {
            if (Done) return;
            if (waitingOn is WaitForEndOfFrame != endOfFrame) return;
            if (waitingOn == null && yieldedFrame == Time.frameCount) return;
            if (waitingOn is WaitForSeconds && Time.time < resumeAt) return;
            if (waitingOn is Coroutine c && !c.Done) return;
            if (waitingOn is AsyncOperation op && !op.isDone) return;
            if (waitingOn is CustomYieldInstruction y && y.keepWaiting) return;
            Step();
        }

        // Runs the routine until it yields something to wait for, or ends.
        internal void Step()
        {
            waitingOn = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (Done) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                if (y is CustomYieldInstruction cy && !cy.keepWaiting) continue;
                if (y is Coroutine co && co.Done) continue;
                if (y is AsyncOperation ao && ao.isDone) continue;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                waitingOn = y is YieldInstruction || y is CustomYieldInstruction ? y : null;
                // WaitForFixedUpdate is treated like a null yield and resumes next frame, as there
                // is no fixed step here. Unity resumes it after the next FixedUpdate.
                if (y is WaitForFixedUpdate) waitingOn = null;
                yieldedFrame = Time.frameCount;
                return;
            }
            Done = true;
            owner.routines.Remove(this);
        }
    }
}
