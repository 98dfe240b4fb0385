// Stand-in for Unity's player loop (Unity engine). FrameLoop.Step() runs one frame the way Unity
// does: Start before a script's first Update, Update, coroutines, Invoke/InvokeRepeating, tweens,
// LateUpdate, end-of-frame coroutines, then destroys and scene loads. Time is simulated: a fixed
// step per frame, so runs are repeatable. An exception thrown by a script's message is logged and
// the loop goes on, as in Unity. Application.Quit ends FrameLoop.Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        public const float FrameStep = 1f / 60f;
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static float fixedAccumulator;

        /// <summary>Raised once a frame after Update and coroutines, before LateUpdate: tweens run here.</summary>
        public static event Action TweenUpdate;
        /// <summary>True once Application.Quit has been called.</summary>
        public static bool QuitRequested { get; internal set; }

        sealed class InvokeEntry { public MonoBehaviour target; public string method; public float due; public float repeat; }

        /// <summary>Runs frames until Application.Quit or the count is reached (a negative count never stops).</summary>
        public static void Run(int frames)
        {
            for (int i = 0; (frames < 0 || i < frames) && !QuitRequested; i++) Step();
        }
        public static void RunSeconds(float seconds) { Run(Mathf.CeilToInt(seconds / FrameStep)); }

        public static void Step()
        {
            Time.Advance(FrameStep);
            foreach (Behaviour b in Snapshot())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start", null, false); }
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (Behaviour b in Snapshot()) if (b.started && b.isActiveAndEnabled) Call(b, "FixedUpdate", null, false);
            }
            foreach (Behaviour b in Snapshot()) if (b.started && b.isActiveAndEnabled) Call(b, "Update", null, false);
            RunTimers();
            RunInvokes();
            ResumeCoroutines(false);
            TweenUpdate?.Invoke();
            foreach (Behaviour b in Snapshot()) if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate", null, false);
            ResumeCoroutines(true);
            FlushDestroys();
            SceneManagement.SceneManager.ProcessPending();
            FlushDestroys();
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>Destroys every object and pending call, so a test starts from an empty scene.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.AllLive()) if (go.transform.parent == null) go.DestroyNow();
            coroutines.Clear(); invokes.Clear(); timers.Clear(); destroyQueue.Clear(); behaviours.Clear();
            QuitRequested = false;
        }

        /// <summary>Sends OnApplicationQuit to every live script, as Unity does when the player quits.</summary>
        public static void SendApplicationQuit()
        {
            foreach (Behaviour b in Snapshot()) if (!b.destroyed) Call(b, "OnApplicationQuit", null, false);
        }

        static Behaviour[] Snapshot() { return behaviours.ToArray(); }
        internal static void Track(Behaviour b) { if (!behaviours.Contains(b)) behaviours.Add(b); }

        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }
        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) if (o) o.DestroyNow();
            }
        }
        internal static void AddTimer(float delay, Action action) { timers.Add(new KeyValuePair<float, Action>(Time.time + delay, action)); }
        static void RunTimers()
        {
            foreach (var t in timers.ToArray())
                if (t.Key <= Time.time) { timers.Remove(t); t.Value(); }
        }

        // ---- messages -------------------------------------------------------------------------

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "::" + name + "/" + argCount;
            if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == argCount) { m = mi; break; }
            return methodCache[key] = m;
        }

        /// <summary>Calls a message on a script; returns whether the script has it.</summary>
        internal static bool Call(Behaviour target, string name, object arg, bool withArg)
        {
            MethodInfo m = withArg ? (FindMethod(target.GetType(), name, 1) ?? FindMethod(target.GetType(), name, 0)) : FindMethod(target.GetType(), name, 0);
            if (m == null) return false;
            object result = Run(target, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
            if (result is IEnumerator e && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e);
            return true;
        }
        internal static object Invoke(MonoBehaviour target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg == null ? 0 : 1) ?? FindMethod(target.GetType(), name, 0);
            if (m == null) { Debug.LogError("Method " + name + " not found on " + target.GetType().Name); return null; }
            return Run(target, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }
        static object Run(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
            return null;
        }

        // ---- Invoke ---------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, due = Time.time + Math.Max(0f, time), repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method) { invokes.RemoveAll(e => e.target == (object)target && (method == null || e.method == method)); }
        internal static bool IsInvoking(MonoBehaviour target, string method) { return invokes.Exists(e => e.target == (object)target && (method == null || e.method == method)); }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.due > Time.time + 1e-5f || !invokes.Contains(e)) continue;
                if (e.target.destroyed) { invokes.Remove(e); continue; }
                if (e.repeat > 0f) e.due += e.repeat; else invokes.Remove(e);
                if (e.target.isActiveAndEnabled || e.repeat <= 0f) Invoke(e.target, e.method, null);
            }
        }

        // ---- coroutines -----------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Owner == (object)owner && match(c)) { c.Done = true; coroutines.Remove(c); }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Done || c.StartedFrame == Time.frameCount && !endOfFrame && !(c.Wait is WaitForEndOfFrame)) continue;
                if ((c.Wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (!Ready(c.Wait)) continue;
                Advance(c);
            }
        }
        static bool Ready(object wait)
        {
            switch (wait)
            {
                case null: return true;
                case WaitForSeconds w: return Time.time + 1e-5f >= w.until;
                case WaitForSecondsRealtime r: return r.keepWaiting == false;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case Coroutine co: return co.Done;
                case AsyncOperation op: return op.isDone;
                case IEnumerator _: return true;
                default: return true;
            }
        }
        static void Advance(Coroutine c)
        {
            if (c.Owner.destroyed) { c.Done = true; coroutines.Remove(c); return; }
            c.StartedFrame = Time.frameCount;
            IEnumerator top = c.Stack.Peek();
            bool moved;
            try { moved = top.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); moved = false; c.Stack.Clear(); }
            if (!moved)
            {
                if (c.Stack.Count > 0) c.Stack.Pop();
                if (c.Stack.Count == 0) { c.Done = true; coroutines.Remove(c); return; }
                c.Wait = null;
                Advance(c);
                return;
            }
            object y = top.Current;
            if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
            if (y is IEnumerator nested) { c.Stack.Push(nested); c.Wait = null; Advance(c); return; }
            c.Wait = y;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal bool Done;
        internal int StartedFrame;
        internal string MethodName;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner; Routine = routine; Stack.Push(routine);
            MethodName = routine.GetType().Name.TrimStart('<').Split('>')[0];
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds; internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        /// <summary>
        /// Because realtimeSinceStartup is simulated here, the wait counts frames and not
        /// wall-clock seconds as in Unity: 0.5 seconds at FrameStep 1/60 ends after 30 frames.
        /// </summary>
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        float value; int readFrame, reads;
        /// <summary>A script that polls progress in a loop within one frame waits on the loading thread, as in Unity: the load moves on a step.</summary>
        public float progress
        {
            get { if (readFrame != Time.frameCount) { readFrame = Time.frameCount; reads = 0; } else if (++reads > 1000 && LoadStep != null) { reads = 0; LoadStep(); } return value; }
            internal set { this.value = value; }
        }
        internal Action LoadStep;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { progress = 1f; isDone = true; completed?.Invoke(this); }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Moves with the simulated frames in Advance rather than with the wall clock as in Unity,
        /// exactly FrameStep per frame whatever timeScale is.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step; unscaledTime += step; realtimeSinceStartup += step;
            deltaTime = step * timeScale; time += deltaTime;
        }
    }
}
