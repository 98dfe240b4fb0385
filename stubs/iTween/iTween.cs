// Stand-in for iTween (the global iTween class, Pixelplacement): each tween is an iTween component on
// the tweened GameObject, removed when the tween ends or is stopped, moved once a frame by the Unity
// stand-in's frame loop (FrameLoop.TweenUpdate, Time.deltaTime). All ease types run linear. Keys of
// a Hash are read without regard to case; a tween starts moving on the frame after it is made and
// reads its start values then; at its end "oncomplete" is sent with SendMessage to
// "oncompletetarget" (or the tweened object) with "oncompleteparams". A newer tween of the same kind
// on an object replaces the older one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutQuint }

    const float Eps = 1e-4f;
    static readonly List<iTween> running = new List<iTween>();
    static iTween() { FrameLoop.TweenUpdate += UpdateAll; }

    string kind;
    Dictionary<string, object> args;
    float time = 1f, delay, elapsed;
    int createdFrame;
    bool started, stopped;
    Func<float, object> evaluate;   // set when the tween starts: the value at t (0..1); applies it too

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, "scale", Hash("scale", scale, "time", time)); }
    public static void ColorTo(GameObject target, Color color, float time) { Launch(target, "color", Hash("color", color, "time", time)); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

    /// <summary>Stops every running tween at once.</summary>
    public static void Stop() { foreach (iTween t in running.ToArray()) t.Halt(); }
    /// <summary>Stops the tweens on this object at once.</summary>
    public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.Halt(); }

    static void Launch(GameObject target, string kind, Hashtable table)
    {
        if (target == null || table == null) return;
        var args = new Dictionary<string, object>();
        foreach (DictionaryEntry e in table) args[e.Key.ToString().ToLowerInvariant()] = e.Value;
        // A call identical to a tween of the same kind still running (a script calling it every frame from
        // Update) is dropped and the running tween goes on, as iTween's conflict check does.
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.kind == kind && kind != "value" && !old.stopped && old.args.Count == args.Count && args.All(a => old.args.TryGetValue(a.Key, out object v) && Equals(v, a.Value))) return;
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.kind == kind && !old.stopped && (kind != "value" || Equals(old.Arg("onupdate"), args.TryGetValue("onupdate", out object u) ? u : null))) old.Halt();
        iTween t = target.AddComponent<iTween>();
        t.kind = kind; t.args = args; t.createdFrame = Time.frameCount;
        if (args.ContainsKey("time")) t.time = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("delay")) t.delay = Convert.ToSingle(args["delay"]);
        running.Add(t);
    }

    object Arg(string key) { return args != null && args.TryGetValue(key, out object v) ? v : null; }
    bool Has(string key) { return args.ContainsKey(key); }
    float F(string key) { return Convert.ToSingle(args[key]); }

    void Halt()
    {
        stopped = true;
        running.Remove(this);
        Destroy(this);
    }

    static void UpdateAll()
    {
        foreach (iTween t in running.ToArray())
        {
            if (!t) { running.Remove(t); continue; }
            if (t.stopped || t.createdFrame == Time.frameCount || !t.isActiveAndEnabled) continue;
            try { t.Step(Time.deltaTime); }
            catch (Exception ex) { Debug.LogException(ex); t.Halt(); }
        }
    }

    void Step(float dt)
    {
        elapsed += dt;
        if (elapsed < delay - Eps) return;
        if (!started) { started = true; Begin(); if (stopped) return; }
        float t = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
        if (elapsed - delay >= time - Eps) t = 1f;
        object value = evaluate(t);
        if (Arg("onupdate") is string onUpdate) Send(Arg("onupdatetarget") as GameObject ?? gameObject, onUpdate, Arg("onupdateparams") ?? value);
        if (t < 1f || stopped) return;
        Halt();
        if (Arg("oncomplete") is string onComplete) Send(Arg("oncompletetarget") as GameObject ?? gameObject, onComplete, Arg("oncompleteparams"));
    }

    static void Send(GameObject target, string method, object value)
    {
        if (target) target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Reads the start values and the end values from the arguments; "speed" turns a distance into a time.</summary>
    void Begin()
    {
        Transform tr = transform;
        bool local = Arg("islocal") is bool b && b;
        switch (kind)
        {
            case "move":
            {
                Vector3 from = local ? tr.localPosition : tr.position;
                Vector3 to = Arg("position") is Transform pt ? (local ? pt.localPosition : pt.position) : Arg("position") is Vector3 pv ? pv : from;
                to = Axes(to);
                Speed(Vector3.Distance(from, to));
                evaluate = t => { Vector3 v = t >= 1f ? to : Vector3.LerpUnclamped(from, to, t); if (local) tr.localPosition = v; else tr.position = v; return v; };
                break;
            }
            case "rotate":
            {
                Vector3 from = local ? tr.localEulerAngles : tr.eulerAngles;
                Vector3 to = Arg("rotation") is Transform rt ? (local ? rt.localEulerAngles : rt.eulerAngles) : Arg("rotation") is Vector3 rv ? rv : from;
                to = Axes(to);
                evaluate = t =>
                {
                    Vector3 v = t >= 1f ? to : new Vector3(Mathf.LerpAngle(from.x, to.x, t), Mathf.LerpAngle(from.y, to.y, t), Mathf.LerpAngle(from.z, to.z, t));
                    if (local) tr.localEulerAngles = v; else tr.eulerAngles = v;
                    return v;
                };
                break;
            }
            case "scale":
            {
                Vector3 from = tr.localScale;
                Vector3 to = Axes(Arg("scale") is Transform st ? st.localScale : Arg("scale") is Vector3 sv ? sv : from);
                Speed(Vector3.Distance(from, to));
                evaluate = t => tr.localScale = t >= 1f ? to : Vector3.LerpUnclamped(from, to, t);
                break;
            }
            case "color":
            {
                Renderer[] renderers = GetComponentsInChildren<Renderer>();
                var starts = new Color[renderers.Length];
                for (int i = 0; i < renderers.Length; i++) starts[i] = renderers[i].material.color;
                Color to = Arg("color") is Color c ? c : Color.white;
                evaluate = t =>
                {
                    for (int i = 0; i < renderers.Length; i++) if (renderers[i]) renderers[i].material.color = t >= 1f ? to : Color.LerpUnclamped(starts[i], to, t);
                    return to;
                };
                break;
            }
            default:
                evaluate = ValueBetween(Arg("from"), Arg("to"));
                break;
        }
    }

    Vector3 Axes(Vector3 v)
    {
        if (Has("x")) v.x = F("x");
        if (Has("y")) v.y = F("y");
        if (Has("z")) v.z = F("z");
        return v;
    }
    void Speed(float distance) { if (Has("speed") && F("speed") > 0f) time = distance / F("speed"); }

    /// <summary>ValueTo: a float, int, Vector2, Vector3 or Color moving from "from" to "to", sent to "onupdate" each frame.</summary>
    Func<float, object> ValueBetween(object from, object to)
    {
        switch (from)
        {
            case Color a when to is Color b:
                Speed(((Vector4)b - (Vector4)a).magnitude);
                return t => t >= 1f ? b : Color.LerpUnclamped(a, b, t);
            case Vector3 a when to is Vector3 b:
                Speed(Vector3.Distance(a, b));
                return t => t >= 1f ? b : Vector3.LerpUnclamped(a, b, t);
            case Vector2 a when to is Vector2 b:
                Speed(Vector2.Distance(a, b));
                return t => t >= 1f ? b : Vector2.LerpUnclamped(a, b, t);
            case int a when to is int b:
                Speed(Math.Abs(b - a));
                return t => t >= 1f ? b : Mathf.RoundToInt(Mathf.LerpUnclamped(a, b, t));
            default:
                if (from == null || to == null) { Debug.LogError("iTween Error: ValueTo needs \"from\" and \"to\" of one type"); return t => null; }
                float fa = Convert.ToSingle(from), fb = Convert.ToSingle(to);
                Speed(Math.Abs(fb - fa));
                return t => t >= 1f ? fb : Mathf.LerpUnclamped(fa, fb, t);
        }
    }

    void OnDestroy() { stopped = true; running.Remove(this); }
}
