// Stand-in for the Unity engine's ParticleSystem: the emission module keeps its rate, Play/Stop whether it plays; no particle
// is simulated or drawn.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private MinMaxCurve _rateOverTime = new MinMaxCurve(10f);

        internal ParticleSystem() { }

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }

        /// <summary>The emission settings; the module writes through to this particle system, as Unity's modules do.</summary>
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system) { _system = system; }

            /// <summary>Particles emitted per second.</summary>
            public MinMaxCurve rateOverTime
            {
                get => _system._rateOverTime;
                set => _system._rateOverTime = value;
            }
        }

        /// <summary>A value that may vary over a particle's life; here always a constant.</summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }

            public float constant { get; set; }
        }
    }
}
