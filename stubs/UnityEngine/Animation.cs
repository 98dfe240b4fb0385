// Stand-in for Unity's animation (Unity engine): Animator, Animation, AnimationClip,
// AnimatorStateInfo and RuntimeAnimatorController. Nothing is animated: parameters are stored,
// Play stores the state, and a state's normalized time runs with the simulated clock over its
// clip's length (a missing clip is a blank placeholder one second long).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal int hash; internal float norm, len; internal bool looping;
        public float normalizedTime { get { return norm; } }
        public float length { get { return len; } }
        public float speed { get; internal set; }
        public bool loop { get { return looping; } }
    }
    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    /// <summary>Time played since a start, at a speed that may change on the way.</summary>
    sealed class PlayClock
    {
        float baseTime, startedAt, rate = 1f;
        public void Start(float at) { baseTime = at; startedAt = Time.time; }
        public PlayClock Copy() { return (PlayClock)MemberwiseClone(); }
        public float Elapsed { get { return baseTime + (Time.time - startedAt) * rate; } }
        public float Rate { get { return rate; } set { baseTime = Elapsed; startedAt = Time.time; rate = value; } }
    }

    public class Animator : Behaviour
    {
        Dictionary<int, object> parameterTable; Dictionary<int, int> stateTable; Dictionary<int, PlayClock> clockTable; int parameterOwner, stateOwner, clockOwner; // see InstanceTables
        Dictionary<int, object> parameters { get { return InstanceTables.Own(this, ref parameterTable, ref parameterOwner); } }
        Dictionary<int, int> layerStates { get { return InstanceTables.Own(this, ref stateTable, ref stateOwner); } }
        Dictionary<int, PlayClock> layerClocks
        {
            get
            {
                if (clockOwner == GetInstanceID()) return clockTable;
                var own = new Dictionary<int, PlayClock>();
                if (clockTable != null) foreach (var kv in clockTable) own[kv.Key] = kv.Value.Copy();
                clockOwner = GetInstanceID();
                return clockTable = own;
            }
        }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get { return clockRate; } set { clockRate = value; foreach (PlayClock c in layerClocks.Values) c.Rate = value; } }
        float clockRate = 1f;
        public bool isInitialized { get { return gameObject.activeInHierarchy; } }

        public static int StringToHash(string name)
        {
            int h = 0;
            foreach (char c in name ?? "") h = h * 31 + c;
            return h;
        }

        T GetParam<T>(int id) { return parameters.TryGetValue(id, out object v) && v is T t ? t : default(T); }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return GetParam<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return GetParam<bool>(id); }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        /// <summary>
        /// dampTime and deltaTime are ignored and the value is set at once, while Unity moves the
        /// parameter toward it over the damp time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetParam<float>(StringToHash(name)); }
        public float GetFloat(int id) { return GetParam<float>(id); }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return GetParam<int>(StringToHash(name)); }
        public int GetInteger(int id) { return GetParam<int>(id); }
        /// <summary>
        /// The trigger stays true until ResetTrigger, since no transition consumes it as one does
        /// in Unity.
        /// </summary>
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(string name) { parameters[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { parameters[id] = false; }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        /// <summary>
        /// A layer below zero is taken as layer 0 here.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int l = layer < 0 ? 0 : layer;
            layerStates[l] = stateNameHash;
            var clock = new PlayClock();
            clock.Start(float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * ClipLength);
            clock.Rate = clockRate;
            layerClocks[l] = clock;
        }
        /// <summary>
        /// Switches state at once; transitionDuration is ignored, while Unity blends over it.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
        /// <summary>
        /// An empty body: Unity advances the animator by deltaTime, but here a state's time follows
        /// only the clock that Play started.
        /// </summary>
        public void Update(float deltaTime) { }

        AnimationClip Clip
        {
            get
            {
                AnimationClip[] clips = runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : null;
                return clips != null && clips.Length > 0 && clips[0] != null ? clips[0] : null;
            }
        }
        /// <summary>
        /// Every state takes the length of the controller's first clip, while in Unity each state's
        /// length comes from its own motion.
        /// </summary>
        float ClipLength { get { AnimationClip c = Clip; return c != null && c.length > 0f ? c.length : 1f; } }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float len = ClipLength;
            float t = layerClocks.TryGetValue(layerIndex, out PlayClock c) ? c.Elapsed : 0f;
            return new AnimatorStateInfo { hash = layerStates.TryGetValue(layerIndex, out int h) ? h : 0, norm = t / len, len = len, speed = clockRate };
        }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = Clip ?? new AnimationClip { name = "placeholder" }, weight = 1f } };
        }
    }

    public sealed class AnimationState
    {
        PlayClock clock = new PlayClock();
        internal bool playing;
        internal AnimationState Copy() { var c = (AnimationState)MemberwiseClone(); c.clock = clock.Copy(); return c; }
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float length { get { return clip != null ? clip.length : 1f; } }
        public float speed { get { return clock.Rate; } set { clock.Rate = value; } }
        public float time { get { return clock.Elapsed; } set { clock.Start(value); } }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
        public WrapMode wrapMode { get; set; }
        public bool enabled { get { return playing; } set { playing = value; } }
        public float weight { get; set; } = 1f;
    }

    /// <summary>The legacy animation component: a state plays from Play until Stop or, unless it
    /// loops, until its clip's length has run.</summary>
    public sealed class Animation : Behaviour, System.Collections.IEnumerable
    {
        Dictionary<string, AnimationState> stateTable; int stateOwner;
        Dictionary<string, AnimationState> states
        {
            get
            {
                if (stateOwner == GetInstanceID()) return stateTable;
                var own = new Dictionary<string, AnimationState>();
                if (stateTable != null) foreach (var kv in stateTable) own[kv.Key] = kv.Value.Copy();
                stateOwner = GetInstanceID();
                return stateTable = own;
            }
        }
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public System.Collections.IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }

        AnimationState State(string name)
        {
            if (name == null) return null;
            if (!states.TryGetValue(name, out AnimationState s))
                states[name] = s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : new AnimationClip { name = name }, wrapMode = wrapMode };
            return s;
        }
        public AnimationState this[string name] { get { return State(name); } }
        public void AddClip(AnimationClip c, string newName) { states[newName] = new AnimationState { name = newName, clip = c, wrapMode = c.wrapMode }; }

        bool Running(AnimationState s)
        {
            WrapMode m = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
            return s.playing && (m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever || s.time < s.length);
        }
        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (Running(s)) return true; return false; } }
        /// <summary>
        /// Without a clip this plays a state named "default" and returns true, whereas Unity
        /// returns false when there is no default clip.
        /// </summary>
        public bool Play() { return clip != null ? Play(clip.name) : Play("default"); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// mode is ignored and every other state stops; an unknown name gets a new state and true,
        /// where Unity returns false.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            foreach (AnimationState o in states.Values) o.playing = false;
            AnimationState s = State(animation);
            s.playing = true; s.time = 0f;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { foreach (AnimationState s in states.Values) { s.playing = false; s.time = 0f; } }
        public void Stop(string name) { if (states.TryGetValue(name, out AnimationState s)) { s.playing = false; s.time = 0f; } }
        /// <summary>
        /// An empty body: Unity applies the current animation state to the object.
        /// </summary>
        public void Sample() { }
    }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
}
