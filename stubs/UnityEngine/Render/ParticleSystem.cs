// Stand-in for the Unity engine: ParticleSystem, its modules (structs that write through to the system),
// MinMaxCurve and the particle enums. Nothing is drawn; the system keeps its settings and whether it plays.
using System;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local, World, Custom }

    public enum ParticleSystemShapeType { Sphere, Hemisphere, Cone, Box }

    public class ParticleSystem : Component, IEngineAdvance
    {
        // Settings (copied by Instantiate). Unity's defaults.
        internal float duration = 5f;
        internal bool loop = true;
        internal bool playOnAwake = true;
        internal MinMaxCurve startLifetime = 5f;
        internal MinMaxCurve startSpeed = 5f;
        internal MinMaxCurve startSize = 1f;
        internal MinMaxCurve startRotation = 0f;
        internal MinMaxCurve gravityModifier = 0f;
        internal float simulationSpeed = 1f;
        internal ParticleSystemSimulationSpace simulationSpace = ParticleSystemSimulationSpace.Local;
        internal MinMaxCurve rateOverTime = 10f;
        internal ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
        internal Vector3 shapeScale = new Vector3(1f, 1f, 1f);
        internal bool rotationEnabled;
        internal MinMaxCurve rotationX = 0f;
        internal MinMaxCurve rotationY = 0f;
        internal MinMaxCurve rotationZ = 0.7853982f; // 45 degrees a second, in radians
        internal bool sizeEnabled;
        internal bool sizeSeparateAxes;
        internal uint seed;

        // Per-run state.
        [NonSerialized] private bool playing;
        [NonSerialized] private float elapsed;
        [NonSerialized] private int seenFrame = -2;

        public bool isPlaying { get { Wake(); return playing; } }
        public uint randomSeed { get { return seed; } set { seed = value; } }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public RotationOverLifetimeModule rotationOverLifetime { get { return new RotationOverLifetimeModule(this); } }
        public SizeOverLifetimeModule sizeOverLifetime { get { return new SizeOverLifetimeModule(this); } }

        /// <summary>A ParticleSystem always comes with its ParticleSystemRenderer.</summary>
        internal override void OnAdded()
        {
            if (GetComponent<ParticleSystemRenderer>() == null) gameObject.AddComponent<ParticleSystemRenderer>();
        }

        /// <summary>Plays the system and those of its children; Stop likewise.</summary>
        public void Play()
        {
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>())
            {
                ps.Wake();
                if (ps.playing) continue;
                ps.playing = true;
                ps.elapsed = 0f;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>())
            {
                ps.Wake();
                ps.playing = false;
            }
        }

        /// <summary>When its object is first seen active, or active again after being inactive, the system
        /// starts afresh: playing if playOnAwake, else stopped.</summary>
        private void Wake()
        {
            if (!gameObject.activeInHierarchy) return;
            if (seenFrame < EngineLoop.frameCount - 1)
            {
                playing = playOnAwake;
                elapsed = 0f;
            }
            seenFrame = EngineLoop.frameCount;
        }

        void IEngineAdvance.Advance()
        {
            Wake();
            if (!playing || loop) return;
            elapsed += Time.deltaTime * simulationSpeed;
            // With no particles here, a system that does not loop stops once duration plus the
            // constant startLifetime has passed in simulation time. With the defaults that is 5 +
            // 5 = 10 seconds at simulationSpeed 1, and the 1e-5 tolerance allows for float error
            // in the sum of deltas. In Unity, isPlaying instead stays true until the last emitted
            // particle has died.
            if (elapsed >= duration + startLifetime.constant - 1e-5f) playing = false;
        }

        /// <summary>A value of a module; only the constant form is used.</summary>
        public struct MinMaxCurve
        {
            internal float constant;

            internal MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration { get { return system.duration; } set { system.duration = value; } }
            public bool loop { get { return system.loop; } set { system.loop = value; } }
            public bool playOnAwake { get { return system.playOnAwake; } set { system.playOnAwake = value; } }
            public MinMaxCurve startSpeed { get { return system.startSpeed; } set { system.startSpeed = value; } }
            public MinMaxCurve startSize { get { return system.startSize; } set { system.startSize = value; } }
            public MinMaxCurve startRotation { get { return system.startRotation; } set { system.startRotation = value; } }
            public MinMaxCurve gravityModifier { get { return system.gravityModifier; } set { system.gravityModifier = value; } }
            public float simulationSpeed { get { return system.simulationSpeed; } set { system.simulationSpeed = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return system.simulationSpace; } set { system.simulationSpace = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve rateOverTime { get { return system.rateOverTime; } set { system.rateOverTime = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }

            public ParticleSystemShapeType shapeType { get { return system.shapeType; } set { system.shapeType = value; } }
            public Vector3 scale { get { return system.shapeScale; } set { system.shapeScale = value; } }
        }

        public struct RotationOverLifetimeModule
        {
            private readonly ParticleSystem system;
            internal RotationOverLifetimeModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get { return system.rotationEnabled; } set { system.rotationEnabled = value; } }
            public MinMaxCurve x { get { return system.rotationX; } set { system.rotationX = value; } }
            public MinMaxCurve y { get { return system.rotationY; } set { system.rotationY = value; } }
            public MinMaxCurve z { get { return system.rotationZ; } set { system.rotationZ = value; } }
        }

        public struct SizeOverLifetimeModule
        {
            private readonly ParticleSystem system;
            internal SizeOverLifetimeModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get { return system.sizeEnabled; } set { system.sizeEnabled = value; } }
            public bool separateAxes { get { return system.sizeSeparateAxes; } set { system.sizeSeparateAxes = value; } }
        }
    }
}
