// Stand-in for Unity's player loop, driven by the host: Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate in Unity's order,
// coroutines, Invoke, Destroy at the end of the frame, scene loads on the next frame; work posted to the main thread's
// SynchronizationContext runs in Update.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Supplies the yield types, the coroutine record and a static loop that runs one frame per
    /// call to RunFrame. Lifecycle methods are looked up by name through reflection and called in
    /// phases, together with coroutines, invokes and delayed destroys, after Time has been advanced
    /// for the frame.
    /// </summary>
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public bool allowSceneActivation = true;
        public int priority;
        public bool isDone => done;
        /// <summary>
        /// Progress here is only ever 0 or 1, unlike Unity, which reports values in between while
        /// an operation is still loading.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public event Action<AsyncOperation> completed;
        protected internal void SetDone()
        {
            if (done) return;
            done = true;
            completed?.Invoke(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator routine;
        internal string methodName;
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool stopped, done;
    }

    // Unity's main-thread context: work that other threads post to it (WebClient's events, continuations) runs in Update.
    sealed class UnitySynchronizationContext : System.Threading.SynchronizationContext
    {
        internal static readonly System.Collections.Concurrent.ConcurrentQueue<(System.Threading.SendOrPostCallback, object)> Posted =
            new System.Collections.Concurrent.ConcurrentQueue<(System.Threading.SendOrPostCallback, object)>();
        /// <summary>
        /// Send is not overridden, so the base class runs a sent callback at once on the calling
        /// thread, unlike Unity's context, which waits for the main thread when Send is called from
        /// another thread.
        /// </summary>
        public override void Post(System.Threading.SendOrPostCallback d, object state) => Posted.Enqueue((d, state));
        internal static void Run()
        {
            while (Posted.TryDequeue(out var work))
                try { work.Item1(work.Item2); } catch (Exception e) { FrameLoop.Report(e); }
        }
    }

    public static class FrameLoop
    {
        public static int SuspendLifecycle;
        public static float FrameDeltaTime = 1f / 60f;
        public static bool QuitRequested;
        public static int ExceptionCount;
        public static event Action PhysicsStep;

        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string name, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Register(Behaviour b) => behaviours.Add(b);
        internal static void Unregister(Behaviour b) => behaviours.Remove(b);

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethodDefinition) { m = candidate; if (candidate.GetParameters().Length == 0) break; }
            return methods[(type, name)] = m;
        }

        internal static bool Call(Behaviour b, string name, object arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object result = m.Invoke(b, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (result is IEnumerator e && b is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }
        internal static bool CallMessage(MonoBehaviour mb, string name, object arg) => Call(mb, name, arg);

        public static void Report(Exception e)
        {
            ExceptionCount++;
            Debug.LogException(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine, frame = Time.frameCount };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb) { foreach (Coroutine c in coroutines) if (c.owner == (object)mb) c.stopped = true; }
        internal static void StopCoroutine(MonoBehaviour mb, IEnumerator routine) { foreach (Coroutine c in coroutines) if (c.owner == (object)mb && c.routine == routine) c.stopped = true; }
        internal static void StopCoroutine(MonoBehaviour mb, string name) { foreach (Coroutine c in coroutines) if (c.owner == (object)mb && c.methodName == name) c.stopped = true; }

        static void Step(Coroutine c)
        {
            c.wait = null;
            while (!c.stopped)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.stopped = true; break; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; break; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }

        static bool Ready(Coroutine c, string phase)
        {
            switch (c.wait)
            {
                case WaitForFixedUpdate _: return phase == "fixed";
                case WaitForEndOfFrame _: return phase == "end";
                case WaitForSeconds _: return phase == "update" && Time.time >= c.resumeAt && c.frame < Time.frameCount;
                case Coroutine other: return phase == "update" && (other.done || other.stopped);
                case AsyncOperation op: return phase == "update" && op.isDone;
                default: return phase == "update" && c.frame < Time.frameCount;
            }
        }

        static void RunCoroutines(string phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.stopped || c.done) continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.stopped = true; continue; }
                if (Ready(c, phase)) Step(c);
            }
            coroutines.RemoveAll(c => c.stopped || c.done);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat) => invokes.Add((mb, name, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(i => i.mb == (object)mb && (name == null || i.name == name));
        internal static bool IsInvoking(MonoBehaviour mb, string name) => invokes.Exists(i => i.mb == (object)mb && (name == null || i.name == name));

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (Time.time < inv.at || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.mb == null) continue;
                if (inv.repeat > 0) invokes.Add((inv.mb, inv.name, inv.at + inv.repeat, inv.repeat));
                Call(inv.mb, inv.name);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, Time.time + delay));

        static void RunMessage(string name)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b is MonoBehaviour && b.started && b.isActiveAndEnabled) Call(b, name);
        }

        static void RunStarts()
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
        }

        public static void RunFrame()
        {
            if (!(System.Threading.SynchronizationContext.Current is UnitySynchronizationContext))
                System.Threading.SynchronizationContext.SetSynchronizationContext(new UnitySynchronizationContext());
            Time.BeginFrame(FrameDeltaTime);
            SceneManagement.SceneManager.ProcessPendingLoads();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.BeginFixedStep();
                RunStarts();
                RunMessage("FixedUpdate");
                PhysicsStep?.Invoke();
                RunCoroutines("fixed");
                Time.EndFixedStep();
            }
            RunStarts();
            RunMessage("Update");
            UnitySynchronizationContext.Run();
            RunCoroutines("update");
            RunInvokes();
            RunMessage("LateUpdate");
            RunCoroutines("end");
            foreach (var d in destroys.ToArray())
                if (d.at <= Time.time) { destroys.Remove(d); if (d.obj) d.obj.DestroyNow(); }
            Input.EndFrame();
        }

        public static void SendToAll(string message, object arg = null)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b is MonoBehaviour && b.isActiveAndEnabled) Call(b, message, arg);
        }

        public static void Reset()
        {
            foreach (GameObject go in GameObject.All.ToArray()) go.DestroyNow();
            behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); UnitySynchronizationContext.Posted.Clear();
            QuitRequested = false; SuspendLifecycle = 0;
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
        }
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, fixedTime, timeSinceLevelLoad, smoothDeltaTime;
        public static float fixedDeltaTime = 0.02f, timeScale = 1f, maximumDeltaTime = 0.3333333f, fixedUnscaledTime;
        public static int frameCount;
        static float levelLoadTime, savedDelta;
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static bool inFixedTimeStep;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = Mathf.Min(dt, maximumDeltaTime) * timeScale;
            time += deltaTime;
            // Unity smooths this value over recent frames, but here it is just this frame's
            // deltaTime.
            smoothDeltaTime = deltaTime;
            timeSinceLevelLoad = time - levelLoadTime;
        }
        internal static void BeginFixedStep() { savedDelta = deltaTime; fixedTime += fixedDeltaTime; deltaTime = fixedDeltaTime; inFixedTimeStep = true; }
        internal static void EndFixedStep() { deltaTime = savedDelta; inFixedTimeStep = false; }
        internal static void LevelLoaded() { levelLoadTime = time; timeSinceLevelLoad = 0f; }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = timeSinceLevelLoad = levelLoadTime = 0f; frameCount = 0; timeScale = 1f; }
    }
}
