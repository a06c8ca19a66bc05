// Stand-in for Unity's ParticleSystem (value holders): modules write through to their system; nothing is simulated.
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }

    public class ParticleSystem : Component
    {
        internal bool emissionEnabled = true;
        internal bool velocityEnabled;
        internal MinMaxCurve velocityX, velocityY;
        internal ParticleSystemSimulationSpace velocitySpace;
        internal float simulatedTime;

        public bool isPlaying { get; private set; }
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public EmissionModule emission => new EmissionModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);
        /// <summary>
        /// Play only sets the flag: no particles are emitted and no time advances.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// This only adds to the simulated time and leaves isPlaying as it is; Unity's Simulate
        /// also pauses the system afterwards.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { simulatedTime = restart ? t : simulatedTime + t; }

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;
            internal EmissionModule(ParticleSystem system) { _system = system; }
            public bool enabled { get => _system.emissionEnabled; set => _system.emissionEnabled = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem _system;
            internal VelocityOverLifetimeModule(ParticleSystem system) { _system = system; }
            public bool enabled { get => _system.velocityEnabled; set => _system.velocityEnabled = value; }
            public MinMaxCurve x { get => _system.velocityX; set => _system.velocityX = value; }
            public MinMaxCurve y { get => _system.velocityY; set => _system.velocityY = value; }
            public ParticleSystemSimulationSpace space { get => _system.velocitySpace; set => _system.velocitySpace = value; }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float multiplier, AnimationCurve curve) { curveMultiplier = multiplier; curveMax = curve; }
            public float curveMultiplier { get; set; }
            public AnimationCurve curveMax { get; set; }
        }
    }
}
