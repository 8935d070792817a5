// Stand-in for UnityEngine.ParticleSystem: play state over game time (playing for its duration, alive until
// its particles' lifetime ends; a loop stays alive), module structs that write through to the system (as in
// Unity), and a particle buffer that holds what SetParticles stores. No particles are simulated.
using System;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { World }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMax { get; set; }
            public MinMaxCurve(float constant) : this() { constantMax = constant; }
            /// <summary>
            /// Only the max is kept here, and no mode is stored; Unity's two-constant curve keeps
            /// the min as well.
            /// </summary>
            public MinMaxCurve(float min, float max) : this() { constantMax = max; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public MinMaxGradient(Color color) : this() { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
        }

        public struct MainModule
        {
            readonly ParticleSystem m_PS;
            internal MainModule(ParticleSystem ps) { m_PS = ps; }
            public MinMaxCurve startLifetime { get => m_PS.m_StartLifetime; set => m_PS.m_StartLifetime = value; }
            public MinMaxGradient startColor { get => m_PS.m_StartColor; set => m_PS.m_StartColor = value; }
            public int maxParticles { get => m_PS.m_MaxParticles; set => m_PS.m_MaxParticles = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => m_PS.m_Space; set => m_PS.m_Space = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_PS;
            internal EmissionModule(ParticleSystem ps) { m_PS = ps; }
            public bool enabled { get => m_PS.m_EmissionEnabled; set => m_PS.m_EmissionEnabled = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem m_PS;
            internal ShapeModule(ParticleSystem ps) { m_PS = ps; }
            public Mesh mesh { get => m_PS.m_ShapeMesh; set => m_PS.m_ShapeMesh = value; }
        }

        // Unity's defaults: a 5 s looping system that plays on awake, particles living 5 s (views may set them).
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        MinMaxCurve m_StartLifetime = 5f;
        MinMaxGradient m_StartColor = Color.white;
        int m_MaxParticles = 1000;
        bool m_EmissionEnabled = true;
        ParticleSystemSimulationSpace m_Space;
        Mesh m_ShapeMesh;
        Particle[] m_Particles = new Particle[0];
        float m_PlayTime = float.NaN, m_StopTime = float.NaN;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        float Now => Time.time;
        bool Started => !float.IsNaN(m_PlayTime);
        bool Stopped => !float.IsNaN(m_StopTime);
        public bool isPlaying => Started && !Stopped && (loop || Now - m_PlayTime < duration);

        ParticleSystem[] Tree(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public bool IsAlive(bool withChildren = true)
        {
            foreach (var ps in Tree(withChildren))
            {
                if (!ps.Started) continue;
                float end = ps.Stopped ? ps.m_StopTime : ps.loop ? float.PositiveInfinity : ps.m_PlayTime + ps.duration;
                if (ps.Now < end + ps.m_StartLifetime.constantMax) return true;
            }
            return false;
        }

        public void Play(bool withChildren = true) { foreach (var ps in Tree(withChildren)) { ps.m_PlayTime = ps.Now; ps.m_StopTime = float.NaN; } }
        public void Stop(bool withChildren = true) { foreach (var ps in Tree(withChildren)) if (ps.Started && !ps.Stopped) ps.m_StopTime = ps.Now; }
        public void Clear(bool withChildren = true) { foreach (var ps in Tree(withChildren)) ps.m_Particles = new Particle[0]; }
        /// <summary>Fast-forwards to t seconds after a start.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true) { foreach (var ps in Tree(withChildren)) { ps.m_PlayTime = ps.Now - t; ps.m_StopTime = float.NaN; } }
        /// <summary>
        /// Emits nothing here; Unity adds count particles at once.
        /// </summary>
        public void Emit(int count) { }
        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, m_Particles.Length);
            Array.Copy(m_Particles, particles, n);
            return n;
        }
        public void SetParticles(Particle[] particles, int size)
        {
            m_Particles = new Particle[Math.Min(size, particles.Length)];
            Array.Copy(particles, m_Particles, m_Particles.Length);
        }

        // Engine calls this when the object becomes active: playOnAwake starts it.
        internal void OnActivated() { if (playOnAwake) Play(false); }
    }
}
