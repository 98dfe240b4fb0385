// Stand-in for UnityEngine.ParticleSystem and ParticleSystemRenderer (Unity engine): nothing is
// simulated or drawn. A system stores what its modules are set to (the module structs write
// through to the system, as Unity's do), keeps the particles emitted or set on it, and tracks
// playing/paused/stopped (from the start it plays if its playOnAwake is on). Emitted particles stay
// until cleared or stopped with clearing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemCullingMode { Automatic, PauseAndCatchup, Pause, AlwaysSimulate }
    public enum ParticleSystemEmissionType { Time, Distance }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
    /// <summary>
    /// Only the constant modes exist, with Unity's numbers. Unity also has Curve = 1 and TwoCurves
    /// = 2 here, and for gradients Gradient = 1, TwoGradients = 3 and RandomColor = 4.
    /// </summary>
    public enum ParticleSystemCurveMode { Constant, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color, TwoColors = 2 }
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, Circle = 10, Edge = 12, MeshRenderer = 13, SkinnedMeshRenderer = 14, Rectangle = 18 }
    public enum ParticleSystemRenderMode { Billboard, Stretch, HorizontalBillboard, VerticalBillboard, Mesh, None }

    public sealed class ParticleSystem : Component
    {
        Dictionary<string, object> valuesTable; int valuesOwner;
        Dictionary<string, object> values { get { return InstanceTables.Own(this, ref valuesTable, ref valuesOwner); } }
        readonly List<Particle> alive = new List<Particle>();
        bool? played; bool paused;
        // Until played or stopped, a system plays as its playOnAwake says.
        bool playing { get { return played ?? playOnAwake; } set { played = value; } }
        internal T Get<T>(string key, T fallback) { return values.TryGetValue(key, out object v) && v is T t ? t : fallback; }
        internal void Set(string key, object value) { values[key] = value; }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; constantMax = constant; curveMultiplier = 1f; }
            public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; }
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get { return constantMax; } set { constantMax = value; } }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }
            public float Evaluate(float time) { return Evaluate(time, 1f); }
            public float Evaluate(float time, float lerpFactor)
            {
                switch (mode)
                {
                    case ParticleSystemCurveMode.TwoConstants: return Mathf.Lerp(constantMin, constantMax, lerpFactor);
                    default: return constantMax;
                }
            }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; colorMax = color; }
            public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get { return colorMax; } set { colorMax = value; } }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public Color Evaluate(float time) { return Evaluate(time, 1f); }
            public Color Evaluate(float time, float lerpFactor)
            {
                switch (mode)
                {
                    case ParticleSystemGradientMode.TwoColors: return Color.Lerp(colorMin, colorMax, lerpFactor);
                    default: return colorMax;
                }
            }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float angularVelocity { get; set; }
            public float rotation { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
            public float lifetime { get { return remainingLifetime; } set { remainingLifetime = value; } }
            public Color32 startColor { get; set; }
            public Color32 color { get { return startColor; } set { startColor = value; } }
            public float startSize { get; set; }
            public float size { get { return startSize; } set { startSize = value; } }
            public uint randomSeed { get; set; }
            /// <summary>
            /// The system argument is ignored and startSize is returned unchanged. Unity applies
            /// the system's size-over-lifetime settings to the particle.
            /// </summary>
            public float GetCurrentSize(ParticleSystem system) { return startSize; }
        }

        public struct EmitParams
        {
            internal bool hasPosition, hasVelocity, hasColor, hasSize, hasLifetime;
            Vector3 pos, vel; Color32 col; float siz, life;
            public Vector3 position { get { return pos; } set { pos = value; hasPosition = true; } }
            public Vector3 velocity { get { return vel; } set { vel = value; hasVelocity = true; } }
            public Color32 startColor { get { return col; } set { col = value; hasColor = true; } }
            public float startSize { get { return siz; } set { siz = value; hasSize = true; } }
            public float startLifetime { get { return life; } set { life = value; hasLifetime = true; } }
        }

        public struct Burst
        {
            public Burst(float time, short count) : this() { this.time = time; minCount = maxCount = count; cycleCount = 1; }
            public Burst(float time, short minCount, short maxCount) : this() { this.time = time; this.minCount = minCount; this.maxCount = maxCount; cycleCount = 1; }
            public float time { get; set; }
            public short minCount { get; set; }
            public short maxCount { get; set; }
            public int cycleCount { get; set; }
        }

        public struct MainModule
        {
            readonly ParticleSystem ps; internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get { return ps.Get("duration", 5f); } set { ps.Set("duration", value); } }
            public bool loop { get { return ps.Get("loop", true); } set { ps.Set("loop", value); } }
            public bool prewarm { get { return ps.Get("prewarm", false); } set { ps.Set("prewarm", value); } }
            public bool playOnAwake { get { return ps.Get("playOnAwake", true); } set { ps.Set("playOnAwake", value); } }
            public MinMaxCurve startDelay { get { return ps.Get("startDelay", new MinMaxCurve(0f)); } set { ps.Set("startDelay", value); } }
            public MinMaxCurve startLifetime { get { return ps.Get("startLifetime", new MinMaxCurve(5f)); } set { ps.Set("startLifetime", value); } }
            public float startLifetimeMultiplier { get { return startLifetime.constant; } set { MinMaxCurve c = startLifetime; c.constant = value; startLifetime = c; } }
            public MinMaxCurve startSpeed { get { return ps.Get("startSpeed", new MinMaxCurve(5f)); } set { ps.Set("startSpeed", value); } }
            public MinMaxCurve startSize { get { return ps.Get("startSize", new MinMaxCurve(1f)); } set { ps.Set("startSize", value); } }
            public MinMaxCurve startRotation { get { return ps.Get("startRotation", new MinMaxCurve(0f)); } set { ps.Set("startRotation", value); } }
            public MinMaxGradient startColor { get { return ps.Get("startColor", new MinMaxGradient(Color.white)); } set { ps.Set("startColor", value); } }
            public MinMaxCurve gravityModifier { get { return ps.Get("gravityModifier", new MinMaxCurve(0f)); } set { ps.Set("gravityModifier", value); } }
            public ParticleSystemSimulationSpace simulationSpace { get { return ps.Get("simulationSpace", ParticleSystemSimulationSpace.Local); } set { ps.Set("simulationSpace", value); } }
            public float simulationSpeed { get { return ps.Get("simulationSpeed", 1f); } set { ps.Set("simulationSpeed", value); } }
            public ParticleSystemScalingMode scalingMode { get { return ps.Get("scalingMode", ParticleSystemScalingMode.Local); } set { ps.Set("scalingMode", value); } }
            public int maxParticles { get { return ps.Get("maxParticles", 1000); } set { ps.Set("maxParticles", value); } }
            public ParticleSystemCullingMode cullingMode { get { return ps.Get("cullingMode", ParticleSystemCullingMode.Automatic); } set { ps.Set("cullingMode", value); } }
            public bool useUnscaledTime { get { return ps.Get("useUnscaledTime", false); } set { ps.Set("useUnscaledTime", value); } }
            /// <summary>
            /// The value is only stored. Nothing here ever finishes, so no stop action runs, while
            /// Unity disables or destroys the GameObject, or calls OnParticleSystemStopped, once
            /// the system has stopped and its particles are gone.
            /// </summary>
            public ParticleSystemStopAction stopAction { get { return ps.Get("stopAction", ParticleSystemStopAction.None); } set { ps.Set("stopAction", value); } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps; internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.Get("emission.enabled", true); } set { ps.Set("emission.enabled", value); } }
            public MinMaxCurve rateOverTime { get { return ps.Get("emission.rateOverTime", new MinMaxCurve(10f)); } set { ps.Set("emission.rateOverTime", value); } }
            public MinMaxCurve rateOverDistance { get { return ps.Get("emission.rateOverDistance", new MinMaxCurve(0f)); } set { ps.Set("emission.rateOverDistance", value); } }
            /// <summary>The old single rate: the time rate or the distance rate, as type says.</summary>
            public MinMaxCurve rate
            {
                get { return type == ParticleSystemEmissionType.Time ? rateOverTime : rateOverDistance; }
                set { if (type == ParticleSystemEmissionType.Time) rateOverTime = value; else rateOverDistance = value; }
            }
            public ParticleSystemEmissionType type { get { return ps.Get("emission.type", ParticleSystemEmissionType.Time); } set { ps.Set("emission.type", value); } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps; internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.Get("shape.enabled", true); } set { ps.Set("shape.enabled", value); } }
            public ParticleSystemShapeType shapeType { get { return ps.Get("shape.shapeType", ParticleSystemShapeType.Cone); } set { ps.Set("shape.shapeType", value); } }
            public float radius { get { return ps.Get("shape.radius", 1f); } set { ps.Set("shape.radius", value); } }
            public float radiusThickness { get { return ps.Get("shape.radiusThickness", 1f); } set { ps.Set("shape.radiusThickness", value); } }
            public float angle { get { return ps.Get("shape.angle", 25f); } set { ps.Set("shape.angle", value); } }
            public float arc { get { return ps.Get("shape.arc", 360f); } set { ps.Set("shape.arc", value); } }
            public float length { get { return ps.Get("shape.length", 5f); } set { ps.Set("shape.length", value); } }
            public Vector3 position { get { return ps.Get("shape.position", Vector3.zero); } set { ps.Set("shape.position", value); } }
            public Vector3 rotation { get { return ps.Get("shape.rotation", Vector3.zero); } set { ps.Set("shape.rotation", value); } }
            public Vector3 scale { get { return ps.Get("shape.scale", Vector3.one); } set { ps.Set("shape.scale", value); } }
            public Mesh mesh { get { return ps.Get<Mesh>("shape.mesh", null); } set { ps.Set("shape.mesh", value); } }
            public MeshRenderer meshRenderer { get { return ps.Get<MeshRenderer>("shape.meshRenderer", null); } set { ps.Set("shape.meshRenderer", value); } }
            public float randomDirectionAmount { get { return ps.Get("shape.randomDirectionAmount", 0f); } set { ps.Set("shape.randomDirectionAmount", value); } }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem ps; internal VelocityOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.Get("vel.enabled", false); } set { ps.Set("vel.enabled", value); } }
            public MinMaxCurve x { get { return ps.Get("vel.x", new MinMaxCurve(0f)); } set { ps.Set("vel.x", value); } }
            public MinMaxCurve y { get { return ps.Get("vel.y", new MinMaxCurve(0f)); } set { ps.Set("vel.y", value); } }
            public MinMaxCurve z { get { return ps.Get("vel.z", new MinMaxCurve(0f)); } set { ps.Set("vel.z", value); } }
            public ParticleSystemSimulationSpace space { get { return ps.Get("vel.space", ParticleSystemSimulationSpace.Local); } set { ps.Set("vel.space", value); } }
        }

        /// <summary>
        /// No member of this ParticleSystem returns this module or the size module below. Unity
        /// hands them out through colorOverLifetime and sizeOverLifetime.
        /// </summary>
        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem ps; internal ColorOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.Get("col.enabled", false); } set { ps.Set("col.enabled", value); } }
            public MinMaxGradient color { get { return ps.Get("col.color", new MinMaxGradient(Color.white)); } set { ps.Set("col.color", value); } }
        }

        public struct SizeOverLifetimeModule
        {
            readonly ParticleSystem ps; internal SizeOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.Get("size.enabled", false); } set { ps.Set("size.enabled", value); } }
            public MinMaxCurve size { get { return ps.Get("size.size", new MinMaxCurve(1f)); } set { ps.Set("size.size", value); } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }

        // The old direct settings, the same values as the modules'.
        public Color startColor { get { return main.startColor.color; } set { MainModule m = main; m.startColor = value; } }
        public float startSize { get { return main.startSize.constant; } set { MainModule m = main; m.startSize = value; } }
        public float startSpeed { get { return main.startSpeed.constant; } set { MainModule m = main; m.startSpeed = value; } }
        public float startLifetime { get { return main.startLifetime.constant; } set { MainModule m = main; m.startLifetime = value; } }
        public float startDelay { get { return main.startDelay.constant; } set { MainModule m = main; m.startDelay = value; } }
        public float startRotation { get { return main.startRotation.constant; } set { MainModule m = main; m.startRotation = value; } }
        public float gravityModifier { get { return main.gravityModifier.constant; } set { MainModule m = main; m.gravityModifier = value; } }
        public int maxParticles { get { return main.maxParticles; } set { MainModule m = main; m.maxParticles = value; } }
        public bool loop { get { return main.loop; } set { MainModule m = main; m.loop = value; } }
        public bool playOnAwake { get { return main.playOnAwake; } set { MainModule m = main; m.playOnAwake = value; } }
        public float duration { get { return main.duration; } }
        public float playbackSpeed { get { return main.simulationSpeed; } set { MainModule m = main; m.simulationSpeed = value; } }
        public ParticleSystemSimulationSpace simulationSpace { get { return main.simulationSpace; } set { MainModule m = main; m.simulationSpace = value; } }
        /// <summary>
        /// This is a plain value that changes only when set, when Stop puts it back to 0, or when
        /// Simulate sets it or adds to it. Unity's time advances by itself while the system plays.
        /// </summary>
        public float time { get; set; }
        public uint randomSeed { get; set; }
        public bool useAutoRandomSeed { get; set; } = true;

        public bool isPlaying { get { return playing && !paused; } }
        public bool isStopped { get { return !playing && !paused; } }
        public int particleCount { get { return alive.Count; } }
        public bool IsAlive() { return IsAlive(true); }
        /// <summary>
        /// The withChildren argument is ignored and only this system is checked. When it is true,
        /// Unity also reports the system alive while any child system is alive.
        /// </summary>
        public bool IsAlive(bool withChildren) { return playing || alive.Count > 0; }

        ParticleSystem[] Family(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) { p.playing = true; p.paused = false; } }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) if (p.playing) p.paused = true; }
        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.playing = false; p.paused = false; p.time = 0f;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.alive.Clear();
            }
        }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.alive.Clear(); }
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
        public void Simulate(float t, bool withChildren, bool restart) { Simulate(t, withChildren, restart, true); }
        /// <summary>
        /// Only time and the paused flag change, and fixedTimeStep is ignored: no particles are
        /// emitted, aged or removed. Unity actually runs the system forward by t seconds before
        /// leaving it paused.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep) { foreach (ParticleSystem p in Family(withChildren)) { p.time = restart ? t : p.time + t; p.paused = true; } }

        public void Emit(int count)
        {
            MainModule m = main;
            // A particle starts at the system's world position in World space and at the origin
            // otherwise, and moves along world forward at startSpeed's constant. Two-value
            // settings give their max, and startRotation, the shape module and per-particle random
            // seeds are not applied. Unity places and aims particles by the shape module, picks
            // random values between two constants or colors, and gives each particle its own seed.
            for (int i = 0; i < count && alive.Count < m.maxParticles; i++)
                alive.Add(new Particle
                {
                    position = m.simulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero,
                    velocity = Vector3.forward * m.startSpeed.constant,
                    startColor = m.startColor.color, startSize = m.startSize.constant,
                    startLifetime = m.startLifetime.constant, remainingLifetime = m.startLifetime.constant
                });
        }
        public void Emit(EmitParams emitParams, int count)
        {
            int first = alive.Count;
            Emit(count);
            for (int i = first; i < alive.Count; i++)
            {
                Particle p = alive[i];
                if (emitParams.hasPosition) p.position = emitParams.position;
                if (emitParams.hasVelocity) p.velocity = emitParams.velocity;
                if (emitParams.hasColor) p.startColor = emitParams.startColor;
                if (emitParams.hasSize) p.startSize = emitParams.startSize;
                if (emitParams.hasLifetime) { p.startLifetime = emitParams.startLifetime; p.remainingLifetime = emitParams.startLifetime; }
                alive[i] = p;
            }
        }
        public int GetParticles(Particle[] particles)
        {
            if (particles == null) return 0;
            int n = Math.Min(particles.Length, alive.Count);
            alive.CopyTo(0, particles, 0, n);
            return n;
        }
        public void SetParticles(Particle[] particles) { SetParticles(particles, particles.Length); }
        public void SetParticles(Particle[] particles, int size)
        {
            alive.Clear();
            for (int i = 0; i < size && i < particles.Length; i++) if (particles[i].remainingLifetime > 0f) alive.Add(particles[i]);
        }
    }
    public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public Mesh mesh { get; set; }
        public float lengthScale { get; set; } = 2f;
    }

    /// <summary>What OnParticleCollision reports; nothing collides here, so none are reported.</summary>
    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; set; }
        public Vector3 normal { get; set; }
        public Vector3 velocity { get; set; }
    }
    public static class ParticlePhysicsExtensions
    {
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, ParticleCollisionEvent[] collisionEvents) { return 0; }
    }
}
