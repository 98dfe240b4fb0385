// Stand-in for DOTween (DG.Tweening, Demigiant): tweens, their settings and callbacks, and the
// DOTween entry, driven by the Unity stand-in's frame loop (FrameLoop.TweenUpdate, Time.deltaTime).
// All eases run linear. A tween starts moving on the frame after it is made, reads its start value
// then, and stops (is killed) when its target is destroyed.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear }
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        const float Eps = 1e-4f;
        internal object target;
        internal float duration, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.Linear;
        internal bool active = true, playing = true, started, complete;
        internal readonly int createdFrame = UnityEngine.Time.frameCount;
        internal TweenCallback onStart, onUpdate, onComplete;

        internal abstract void Startup();
        internal abstract void Apply(float t);

        float LoopT(float t) { return loopType == LoopType.Yoyo && completedLoops % 2 == 1 ? 1f - t : t; }

        /// <summary>Moves the tween on by dt seconds (loop by loop), firing callbacks as they fall due.</summary>
        internal void Advance(float dt, UpdateMode mode)
        {
            if (!active || complete) return;
            if (!started) { started = true; Startup(); onStart?.Invoke(); if (!active) return; }
            position += dt;
            while (active)
            {
                if (position < duration - Eps) { Apply(LoopT(position / duration)); if (mode == UpdateMode.Update) onUpdate?.Invoke(); return; }
                position = duration > 0f ? Math.Max(0f, position - duration) : 0f;
                Apply(LoopT(1f));
                completedLoops++;
                if (mode == UpdateMode.Update) onUpdate?.Invoke();
                if (loops >= 0 && completedLoops >= loops) { complete = true; onComplete?.Invoke(); if (active) Kill(false); return; }
                if (duration <= 0f || mode == UpdateMode.Goto) return;
            }
        }

        internal void Kill(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst) Complete();
            if (!active) return;
            active = false;
            TweenManager.Remove(this);
        }
        /// <summary>Jumps to the end (an endless tween to the end of its current loop) and fires OnComplete.</summary>
        internal void Complete()
        {
            if (!active || complete) return;
            if (loops < 0) { Advance(duration - position, UpdateMode.Goto); return; }
            while (active && !complete) Advance(duration * loops, UpdateMode.Goto);
        }
    }

    public abstract class Tweener : Tween { }

    /// <summary>Settings and callbacks set on a tween as it is made.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        /// <summary>Whether a live tween has this target (and, if asked, is playing).</summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween t in TweenManager.ForTarget(targetOrId)) if (!alsoCheckIfIsPlaying || t.playing) return true;
            return false;
        }
        /// <summary>Kills the tweens of this target at once (completing them first if asked); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> list = TweenManager.ForTarget(targetOrId);
            foreach (Tween t in list) t.Kill(complete);
            return list.Count;
        }
    }
}

namespace DG.Tweening.Core.Enums
{
    /// <summary>How a tween is moved: a normal frame update, or a jump (Complete) that fires no OnUpdate.</summary>
    public enum UpdateMode { Update, Goto }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct FloatOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
    public struct PathOptions { }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween of one value read by a getter and written by a setter.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T1 startValue;
        internal T2 endValue;
        internal Func<T1, T2, float, T1> evaluate;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> evaluate)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.evaluate = evaluate;
            TweenManager.Add(this);
        }
        internal override void Startup() { startValue = getter(); }
        internal override void Apply(float t) { setter(evaluate(startValue, endValue, t)); }
    }

    /// <summary>Keeps the live tweens and moves them once a frame.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenManager() { UnityEngine.FrameLoop.TweenUpdate += Update; }

        internal static void Add(Tween t) { tweens.Add(t); }
        internal static void Remove(Tween t) { tweens.Remove(t); }
        internal static List<Tween> ForTarget(object target)
        {
            var list = new List<Tween>();
            foreach (Tween t in tweens) if (t.active && Equals(t.target, target) && target != null) list.Add(t);
            return list;
        }
        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.target is UnityEngine.Object o && !o) { t.Kill(false); continue; }
                if (!t.playing || t.createdFrame == UnityEngine.Time.frameCount) continue;
                try { t.Advance(UnityEngine.Time.deltaTime, UpdateMode.Update); }
                catch (Exception ex) { UnityEngine.Debug.LogException(ex); t.Kill(false); }
            }
        }
    }
}
