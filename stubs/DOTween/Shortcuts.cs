// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions, Demigiant): tweens on
// Transform and Material as src/ calls them, and DOKill/DOPause/DOPlay on a target's tweens.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360 }

    public static class ShortcutExtensions
    {
        static TweenerCore<T1, T2, TO> Make<T1, T2, TO>(object target, DOGetter<T1> getter, DOSetter<T1> setter, T2 end, float duration, Func<T1, T2, float, T1> evaluate) where TO : struct
        {
            return new TweenerCore<T1, T2, TO>(getter, setter, end, duration, evaluate) { target = target };
        }
        static Vector3 Lerp(Vector3 a, Vector3 b, float t, bool snapping)
        {
            Vector3 v = Vector3.LerpUnclamped(a, b, t);
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }
        static float Lerp(float a, float b, float t, bool snapping) { float v = Mathf.LerpUnclamped(a, b, t); return snapping ? Mathf.Round(v) : v; }

        // ---- Transform ----------------------------------------------------------------------------
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make<Vector3, Vector3, VectorOptions>(target, () => target.position, v => target.position = v, endValue, duration, (a, b, t) => Lerp(a, b, t, snapping));
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make<Vector3, Vector3, VectorOptions>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, (a, b, t) => Lerp(a, b, t, snapping));
        }
        public static TweenerCore<float, float, FloatOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make<float, float, FloatOptions>(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration, (a, b, t) => Lerp(a, b, t, snapping));
        }
        public static TweenerCore<float, float, FloatOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make<float, float, FloatOptions>(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, (a, b, t) => Lerp(a, b, t, snapping));
        }
        public static TweenerCore<float, float, FloatOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make<float, float, FloatOptions>(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, (a, b, t) => Lerp(a, b, t, snapping));
        }
        /// <summary>Fast turns the shortest way to the end rotation; FastBeyond360 turns each Euler angle by the difference as given.</summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Make<Quaternion, Vector3, QuaternionOptions>(target, () => target.rotation, q => target.rotation = q, endValue, duration, (a, b, t) => Turn(a, b, t, mode));
        }
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Make<Quaternion, Vector3, QuaternionOptions>(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, (a, b, t) => Turn(a, b, t, mode));
        }
        static Quaternion Turn(Quaternion start, Vector3 end, float t, RotateMode mode)
        {
            if (t >= 1f && mode == RotateMode.Fast) return Quaternion.Euler(end);
            if (mode == RotateMode.Fast) return Quaternion.SlerpUnclamped(start, Quaternion.Euler(end), t);
            return Quaternion.Euler(Vector3.LerpUnclamped(start.eulerAngles, end, t));
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make<Vector3, Vector3, VectorOptions>(target, () => target.localScale, v => target.localScale = v, endValue, duration, (a, b, t) => Vector3.LerpUnclamped(a, b, t));
        }
        /// <summary>Moves through the waypoints from the current position, at an even speed along straight segments (PathType and PathMode as given do not change that).</summary>
        public static TweenerCore<Vector3, Vector3[], PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // The resolution and gizmoColor arguments are ignored too; in DOTween, resolution sets
            // how finely a curved (CatmullRom) path is divided, and gizmoColor colours the path
            // gizmo shown while the tween runs.
            return Make<Vector3, Vector3[], PathOptions>(target, () => target.position, v => target.position = v, path, duration, AlongPath);
        }
        static Vector3 AlongPath(Vector3 start, Vector3[] points, float t)
        {
            if (points == null || points.Length == 0) return start;
            float total = 0f;
            Vector3 prev = start;
            foreach (Vector3 p in points) { total += Vector3.Distance(prev, p); prev = p; }
            if (t >= 1f || total <= 0f) return t >= 1f ? points[points.Length - 1] : start;
            float left = total * Mathf.Max(0f, t);
            prev = start;
            foreach (Vector3 p in points)
            {
                float d = Vector3.Distance(prev, p);
                if (left <= d && d > 0f) return Vector3.Lerp(prev, p, left / d);
                left -= d; prev = p;
            }
            return points[points.Length - 1];
        }

        // ---- Material -----------------------------------------------------------------------------
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration)
        {
            return Make<Color, Color, ColorOptions>(target, () => target.color, c => target.color = c, endValue, duration, (a, b, t) => Color.LerpUnclamped(a, b, t));
        }

        // ---- control of a target's tweens ------------------------------------------------------------
        /// <summary>Kills this target's tweens at once (completing them first if asked); returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOPause(this Component target) { return Each(target, t => { bool was = t.playing; t.playing = false; return was; }); }
        public static int DOPlay(this Component target) { return Each(target, t => { bool was = t.playing; t.playing = true; return !was; }); }
        static int Each(object target, Func<Tween, bool> act)
        {
            int n = 0;
            foreach (Tween t in TweenManager.ForTarget(target)) if (act(t)) n++;
            return n;
        }
    }
}
