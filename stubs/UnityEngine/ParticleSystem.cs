// Stand-in for the engine: a particle system (no particles; alive for its duration after Play).

namespace UnityEngine
{
    /// <summary>
    /// Alive for its duration of scaled time after Play, until stopped or cleared.
    /// </summary>
    public class ParticleSystem : Component
    {
        private float durationSeconds = 1;
        private bool playing;
        private float startTime;

        /// <summary>
        /// The main settings; a copy still changes this system, as in the engine.
        /// </summary>
        public MainModule main
        {
            get { return new MainModule(this); }
        }

        /// <summary>
        /// Seconds since Play.
        /// </summary>
        public float time
        {
            set { startTime = Time.time - value; }
        }

        public void Play(bool withChildren = true)
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Clear()
        {
        }

        public bool IsAlive()
        {
            return playing && Time.time - startTime < durationSeconds;
        }

        /// <summary>
        /// The main settings of a particle system.
        /// </summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                set { system.durationSeconds = value; }
            }

            /// <summary>Accepted; no particle is drawn.</summary>
            public MinMaxGradient startColor
            {
                set { }
            }
        }

        /// <summary>
        /// A start colour picked between two colours.
        /// </summary>
        public struct MinMaxGradient
        {
            public MinMaxGradient(Color min, Color max)
            {
            }
        }
    }
}
